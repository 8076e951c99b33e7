using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;
using Troschuetz.Random;
using System.Diagnostics;

namespace SyvoLia.Baseclasses
{
  public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
  {
    /// <summary>
    /// BigError and MicroError match the two availability processes, mechanical and micro, that can
    /// each mark the vehicle broken.
    /// </summary>
    public enum ErrorTypeEnum { None, BigError, MicroError };    
    public enum PreparationStateEnum { Undone, UndoneAndPlanned, Ongoing, Done, None };
    public enum StopActivityMethodEnum { OnlyIfPossible, ForceStop, ForceAndFindNewWork, DefaultStop, Normal, IfWorkLocationIsRock };
    public enum WorkPhaseEnum { None, TowardsWorkLoc, AtWorkLoc, FromWorkLoc, Dumping, LoadingPhase, Unknown };
    /// <summary>
    /// Pairs an activity status with the work-cycle round it was done in, so the same activity in a
    /// later round counts as new work.
    /// </summary>
    public class ActivityWorkInfo
    {
      public ActivityStatus ActivityStatus;
      /// <summary>
      /// -1 means no round recorded yet; real rounds are compared against the location's
      /// CurrentWorkCyclesDone.
      /// </summary>
      public int DoneAtRound = -1;      
      public ActivityWorkInfo(ActivityStatus actStat, int doneAtRound)
      {
        this.ActivityStatus = actStat;
        this.DoneAtRound = doneAtRound;
      }
    }
    /// <summary>
    /// TimeAtList takes the simulation time at construction, so it records when the reservation was
    /// queued.
    /// </summary>
    class ReservationInfo
    {
      public int LocationID;
      public Activity ReservedActivity;
      public int Round;
      public bool WorkNow = true;
      public double TimeAtList = -1;
      public ReservationInfo(int locID, Activity act, int currentRound, bool workNow)
      {
        this.LocationID = locID;
        this.ReservedActivity = act;
        this.Round = currentRound;
        this.WorkNow = workNow;
        this.TimeAtList = Simulator.Instance.CurrentSimulationTime;
      }
    }
    /// <summary>
    /// Records the last travel phase and the distance, time and speeds of that phase, so travel can
    /// be resumed or reported part-way through.
    /// </summary>
    public class TravelInfo
    {
      public enum PhaseEnum { None, Acc, Dec, ConstantSpeed };
      /// <summary>
      /// Last travelled phase during travel. 
      /// Acc = Acceleration phase, Dec = Deceleration phase and ConstantSpeed = Constant.
      /// </summary>
      public PhaseEnum Phase = PhaseEnum.Acc;
      public double TimeRecorded, DistanceRecorded;
      public double StartSpeed, EndSpeed;
      public bool Acceleration;
      /// <summary>
      /// Time and distance of each of the three travel phases, which appear to match acceleration,
      /// constant speed and deceleration.
      /// </summary>
      internal double tPhase1, tPhase2, tPhase3;
      internal double dPhase1, dPhase2, dPhase3;
      public void SetInfo(PhaseEnum phase, double distance, double time, double startSpeed, double endSpeed, bool acceleration)
      {
        Phase = phase;
        DistanceRecorded = distance;
        TimeRecorded = time;
        Acceleration = acceleration;
        StartSpeed = startSpeed;
        EndSpeed = endSpeed;
      }
    }
    /// <summary>
    /// Masks for a BitVector32; the second is built from the first so the two flags use separate
    /// bits.
    /// </summary>
    protected static readonly int OldStateExist = BitVector32.CreateMask();
    protected static readonly int Time2RepairExist = BitVector32.CreateMask(OldStateExist);
    /// <summary>
    /// Mechanical repair is checked before micro repair, so when both are broken the mechanical
    /// repair time is reported. Returns 0 when the vehicle is not broken.
    /// </summary>
    public double TimeUntilRepaired
    {
      get
      {
        if (IsBroken)
        {
          if (mechanicalAvailabilityProcess != null && mechanicalAvailabilityProcess.IsBroken)
          {
            return mechanicalAvailabilityProcess.TimeUntilRepaired;
          }
          if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken)
          {
            return microAvailabilityProcess.TimeUntilRepaired;
          }
        }
        return 0d;
      }
    }
    /// <summary>
    /// Any vehicle that is not active gives up its location. An active vehicle heading for a break,
    /// a long pause or idle keeps the lock only if it can do the next phase here.
    /// </summary>
    public virtual bool ShallReleaseLocation
    {
      get
      {
        ObjectStateEnum ose;
        if (this.state == ObjectStateEnum.ActiveState)
        {
          ose = GetNextState(false);
          if (ose == ObjectStateEnum.None ||
              ose == ObjectStateEnum.ReadyState ||
              this.IsOrShallBeOnBreak ||
              ose == ObjectStateEnum.LongPauseState)
          {
            // Vehicle shall go for break. This means that if no other vehicle
            // need this location, it shall still be locked for this vehicle to 
            // avoid that any other vehicle comes in between and do work.
            // When it goes for break, it will give away the lock. If this vehicle 
            // comes back from break and no other vehicle intervened, it can perform
            // the current work and the next work.
            if (this.CanVehiclePerformActivity(this.workLocation.Loc.Area, this.workLocation.Activity.TheActivity, this.TheVehicle.MasterVehicle, this.workLocation.Activity.CurrentPhase + 1, this.workLocation.Production))
            {
              return false;
            }
          }
          return true;
        }
        return true;
      }
    }
   
    public BaseLocation CurrentLocation
    {
      get
      {
        return currentLocation;
      }
    }

    /// <summary>
    /// Returns null both when the lock list is empty and when no lock of type Reserved exists.
    /// </summary>
    public WorkLocationInfo FirstReservedLocation
    {
      get
      {
        if (LockList.Count == 0)
        {
          return null;
        }

        LockInfo li = LockList.GetLocks(LockInfo.LockTypeEnum.Reserved);
        if (li != null)
        {
          return li.LocInfo;
        }
        return null;
      }
    }
    public virtual WorkLocationInfo WorkLocation
    {
      get { return workLocation; }
      // Clears this vehicle as the location's last master vehicle when it leaves the location or
      // drops work. Only a Dumper registers itself as the new last master vehicle.
      set
      {
        if (value == null && workLocation != null)
        {
          if (workLocation.Loc.LastMasterVehicleWorkingAtLoc != null && workLocation.Loc.LastMasterVehicleWorkingAtLoc == this)
          {
            workLocation.Loc.LastMasterVehicleWorkingAtLoc = null;
          }
        }
        else if (value != null)
        {
          if (workLocation != null && workLocation.Loc != value.Loc)
          {
            if (workLocation.Loc.LastMasterVehicleWorkingAtLoc == this)
            {
              workLocation.Loc.LastMasterVehicleWorkingAtLoc = null;
            }
          }
          if ((value.Loc.LastMasterVehicleWorkingAtLoc != this) &&
             TheVehicle.MasterVehicle == ObjectTypeEnum.Dumper)
          {
            value.Loc.LastMasterVehicleWorkingAtLoc = this;
          }
        }

        if (value != null)
        {
          // Set ReservationPending flag to false if value was changed
          ReservationPending = false;
          this.WorkAssignedWhenIdle = true;
          value.Loc.MarkAsValid();
          // No lock is taken while a boulder must be fixed at the location now.
          if (value.Loc.BoulderStatus == null || !value.Loc.BoulderStatus.ShallFixBoulderNow)
          {
            // A travelling vehicle gets only a Reserved lock and its current travel is aborted. A
            // standing vehicle takes a Work lock directly.
            if (IsTravelling)
            {
              AbortTravel();
              LockList.AddLock(this, value, LockInfo.LockTypeEnum.Reserved, LockInfo.LockSubTypeEnum.Any, false);
            }
            else
            {
              LockList.AddLock(this, value, LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
            }
          }
          // A new work location drops finish-current-work, the preparation state and the last
          // activity done, so preparation is judged again for the new work.
          if (!value.IsEqual(workLocation))
          {
            FinishCurrentWork = false;
            // If old value is not equal new value -> work location changed. Do not do the old preparation
            // work. New one may be and maybe not. Preperation time will be recalculated in MineTruckProcess.CalculateTimeUntilReady()
            PreparationState = PreparationStateEnum.Undone;
            lastActivityDone = null;
          }
          else if (workLocation != null)
          {
            // Same location, but preparation is redone if the cycle round or the activity changed
            // since the last activity done here.
            if (LastActivityDone == null ||
              (workLocation.Loc.CurrentWorkCyclesDone != (int)LastActivityDone.DoneAtRound
              || (LastActivityDone != null && (workLocation.Activity == null ? workLocation.Loc.CurrentActivityStatus : workLocation.Activity) != LastActivityDone.ActivityStatus)))
            {
              PreparationState = PreparationStateEnum.Undone;
            }
          }
          LongPauseLength = false;          
        }
        else if (workLocation != null)
        {
          // New work location is null but old was not null -> no more work -> just release all locations
          if (ResourcePoolRequirements != null && !ResourceShortage)
          {
            // Returns all resources
            ResourcePoolRequirements.ReleaseResources(this, false, false);
          }
          FinishCurrentWork = false;
          LockList.RemoveLock(null, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.VehicleLength, true);
        }
        // The field is assigned only after the old location has been cleaned up, because the
        // checks above compare against the old value.
        this.workLocation = value;
        
        if (value != null)
        {
          Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
        }
        // Time of the last work-location change, recorded even when the value is null.
        this.tttWorkLoca = Simulator.Instance.CurrentSimulationTime;
      }
    }
    /// <summary>
    /// This cast throws if the vehicle does not implement ILoaderVehicle, so only loaders may call
    /// this.
    /// </summary>
    protected bool CheckAndPrepareToStartLoading(ActivityStatus actStat)
    {
      ILoaderVehicle thisAsLoader = (ILoaderVehicle)this;
      if (!WorkLocation.Loc.Invalid)
      {
        LocationStateEnum lse = WorkLocation.Loc.State;
        // A location that is NotAvailable reorders its wait list and puts the vehicle out of
        // order.
        if (lse == LocationStateEnum.NotAvailable)
        {
          // If this happens the block is to big to handle
          WorkLocation.Loc.WaitList.Order();
          ChangeState(ObjectStateEnum.OutOfOrderState);
          return false;
        }
        RockInfo ri = WorkLocation.Loc.GetRockAtLoc(-1);
        if (ri != null && ri.Amount > 0)
        {
          if (WorkLocation.Loc.TransportDestination == null)
          {
            // If this happens, work has not been properly assigned to the location
            // Put at the end of waitlist and wait.
            WorkLocation.Loc.WaitList.Order();
            return false;
          }
          if (actStat.SlaveVehiclesNeeded > 0)
          {
            // Lock transport alternative for loading vehicle. 
            // It will be used if a transport vehicle looks it up.
            // See GetTransporterAndTransportAlternative() in SimCore.Helper
            thisAsLoader.LoadingTransportStatus.TransportAlternative = actStat.CurrentTransportAlternative;
            if (WorkLocation.Loc.LoadUntilEmptyMode == LoadAmountModeEnum.Load2Capacity)
            {
              // If load can be multiplied, just do one round and then it remains.
              // Cater must go to another location (eg. converyor is assigned to another. 
              // The WorkLocation below is the next one. If it is null there is no alternative.
              FinishCurrentWork = true;
            }
          }
          // Loading starts only with rock present and a transport alternative of 0 or more. A
          // negative value means no alternative is set.
          if (thisAsLoader.LoadingTransportStatus.TransportAlternative >= 0)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the location's remaining activity time only when the vehicle is active there and its
    /// last activity is the location's current one; otherwise 0.
    /// </summary>
    public virtual double GetEstimatedTimeUntilCurrentWorkIsCompleted()
    {
      if (WorkLocation != null && this.state == ObjectStateEnum.ActiveState)
      {
        double timeLeft = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
        if (this.state == ObjectStateEnum.ActiveState && lastActivityDone != null && WorkLocation.Loc.CurrentActivityStatus == LastActivityDone.ActivityStatus)
        {
          return timeLeft;
        }
        else if (WorkLocation.Loc.CurrentActivityStatus.VehiclesWorking == 0 && LastActivityDone != null && LastActivityDone.ActivityStatus == WorkLocation.Loc.CurrentActivityStatus)
        {
          // If loc is waiting for any vehicle ->
          return timeLeft;
        }
      }
      return 0;
    }

    /// <summary>
    /// The switch time is needed only when the current activity has no time left and either has
    /// started or does not need several vehicles. It then applies when this was the last phase or
    /// the vehicle cannot do the next one.
    /// </summary>
    internal bool ShallPerformActivitySwitchTime()
    {
      if (this.lastActivityDone != null && this.WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity == 0 &&
        (this.lastActivityDone.ActivityStatus.TimeStarted >= 0 ||
        this.lastActivityDone.ActivityStatus.GetVehiclesNeededAsEnum(1) != ActivityStatus.AmountEnum.Several))
      {
        if (this.lastActivityDone.ActivityStatus.IsInWorkMode &&
          Simulator.Instance.Settings.EnableActivitySwitchTimes && Simulator.Instance.Settings.ActivitySwitchTimeForVehicles != null)
        {
          if (this.lastActivityDone.ActivityStatus.CurrentPhase == this.lastActivityDone.ActivityStatus.TheActivity.Phases ||
              !this.CanVehiclePerformActivity(this.workLocation.Loc.Area, this.lastActivityDone.ActivityStatus.TheActivity,
              this.TheVehicle.MasterVehicle, this.lastActivityDone.ActivityStatus.CurrentPhase + 1, this.workLocation.Loc.Cycle.ActivityListType == ActivityCycle.ActivityListTypeEnum.PhaseRestricted))
          {
            // The abort place in the code continues depending on where we are in the overall activity transition logic.
            DoActivitySwitchTime = true;
            return true;
          }
        }
      }
      return false;
    }

    internal bool CanWorkAutonomous
    {
      get
      {
        return TheVehicle.IsAutonomousEnabled && AutomationEnabled;
      }
    }
    /// <summary>
    /// Only sets a flag; the travel itself stops where the pending flag is checked later.
    /// </summary>
    private void AbortTravel()
    {
      abortTravelPending = true;
    }

    private MineSection LastSectionTravelledOn
    {
      get
      {
        return lastSectionTravelledOn;
      }
      set
      {
        // The name is only updated when a new non-null section is set, so setting null keeps the
        // last name.
        if (value != lastSectionTravelledOn)
        {
          lastSectionTravelledOn = value;
          if (value != null)
          {
            LastTravelledSectionName = value.OriginalName;
          }
        }
      }
    }
    public bool IsTravelling
    {
      get
      {
        return subState == VehicleSubStateEnum.ForwardState || subState == VehicleSubStateEnum.BackwardsState;
      }
    }
    public MineLocation BoulderLocation 
    {
      get
      {
        return boulderLocation;
      }
      set
      {
        if (value != boulderLocation)
        {
          // Clearing the boulder location records the time it was cleared.
          if (value == null)
          {
            this.tttBoulder = Simulator.Instance.CurrentSimulationTime;
          }
          boulderLocation = value;
        }
      }
    }
    /// <summary>
    /// This property shall tell if this vehicle could perform work if a location was added to it's
    /// list queue. Only conditions that truly vehicle depentant may exist here.
    /// </summary>
    /// <returns></returns>
    public bool IsFree
    {
      get
      {
        // A vehicle that would otherwise be free still counts as busy when a break or a long pause
        // is queued in its next states.
        if (!this.VehicleLocked &&
          (this.state == ObjectStateEnum.ReadyState ||
          this.state == ObjectStateEnum.None ||
          (this.IsVehicleSpecificFreeTime && state == ObjectStateEnum.MonitoringState)) &&
          !this.WorkAssignedWhenIdle &&
          this.LockList.NoLockOrOnlyLockForSpecificVehicleExist)
        {
          // If there is nothing in the next state list after arriving location
          if (this.NextState.Contains(ObjectStateEnum.EstimatedBreakState) ||
            this.NextState.Contains(ObjectStateEnum.BreakState))
          {
            // Vehicle is on break for forgotten break warning. Should be considered as not free.
            return false;
          }
          if (this.NextState.Contains(ObjectStateEnum.LongPauseState))
          {
            // Vehicle shall go for a long pause
            return false;
          }
          return true;
        }
        return false;
      }
    }
    /// <summary>
    /// Destination location if travelling, null otherwise. This could be a block of a number of sections to next location.
    /// Use NextLocation to have the next LogicalLocation on the route
    /// </summary>
    public BaseLocation Destination
    {
      get
      {
        return this.destination;
      }
    }
    /// <summary>
    /// The "destination" if travelling, null otherwise. This a LogicalLocation and is on the route to the final destination.
    /// Use Destination to access the final destination.
    /// </summary>
    public BaseLocation NextLocation
    {
      get
      {
        return this.nextLocation;
      }
    }
    public AvailabilityProcess MechanicalAvailabilityProcess
    {
      get
      {
        return mechanicalAvailabilityProcess;
      }
      set
      {
        // Availability can only be changed before the run starts. Replacing it with null stops the
        // old process.
        if (Simulator.Instance.IsInRunMode)
        {
          throw new Exception("Cannot set vehicle availability! Simulation has already started!");
        }
        if (value != mechanicalAvailabilityProcess)
        {
          if (value == null && mechanicalAvailabilityProcess != null)
          {
            // Has to stop corresponding process
            mechanicalAvailabilityProcess.terminate();
          }
          mechanicalAvailabilityProcess = value;
          if (value != null)
          {
            mechanicalAvailabilityProcess.NameProcess = string.Format("MTBF-{0}", TheVehicle.Name);
          }
        }
        // Update callback to handle both availability types.
        // Also on new value, make sure that it's using correct callback.
        if (value != null)
        {
          value.AvailabilityEventCallback = new MTBFProcess.AvailabilityEventDelegate(this.MechanicalAvailabilityTriggered);
        }
      }
    }
    public AvailabilityProcess MicroAvailabilityProcess
    {
      get
      {
        return microAvailabilityProcess;
      }
      set
      {
        if (Simulator.Instance.IsInRunMode)
        {
          throw new Exception("Cannot set vehicle micro availability! Simulation has already started!");
        }
        if (value != microAvailabilityProcess)
        {
          if (value == null && microAvailabilityProcess != null)
          {
            // Has to stop corresponding process
            microAvailabilityProcess.terminate();
          }
          microAvailabilityProcess = value;
          if (value != null)
          {
            microAvailabilityProcess.NameProcess = string.Format("MTBF-{0}", TheVehicle.Name);
          }
        }
        // Update callback to handle both availability types.
        // Also on new value, make sure that it's using correct callback.
        if (value != null)
        {
          value.AvailabilityEventCallback = new MTBFProcess.AvailabilityEventDelegate(this.MicroAvailabilityTriggered);
        }
      }
    }
    public PMScheduleMultiProcess PMscheduleProcess
    {
      get
      {
        return pmScheduleProcess;
      }
      set
      {
        // The old schedule is stopped only when it is cleared to null, not when it is replaced by
        // another one.
        if (value == null && pmScheduleProcess != null)
        {
          // Has to stop corresponding process
          pmScheduleProcess.Terminate();
        }
        pmScheduleProcess = value;
        if (value != null)
        {
          value.NewPMCallback = new PreventiveMaintenanceScheduleProcess.NewPMDelegate(this.HandleNewPM);
          value.NewPMActivatedCallback = new PMScheduleMultiProcess.NewPMActivatedDelegate(this.NewPMScheduleActivated);
        }
      }
    }
    public bool IsCurrentlyWorking
    {
      get
      {
        if (NotWorking)
        {
          return false;
        }
        if (WorkAssignedWhenIdle || state == ObjectStateEnum.Work)
        {
          return true;
        }
        return false;
      }
    }
    public bool CanContinueToWorkNow
    {
      get
      {
        if (NotWorking)
        {
          return false;
        }
        ObjectStateEnum ose = GetNextState(false);
        if (state == ObjectStateEnum.ActiveState || IsFree)
        {
          if (ose == ObjectStateEnum.ReadyState ||
            ose == ObjectStateEnum.None ||
            ose == ObjectStateEnum.ActiveState)
          {
            return true;
          }
        }
        return false;
      }
    }
    public ActivityWorkInfo LastActivityDone
    {
      get 
      { 
        return lastActivityDone; 
      }
    }
    private bool IsBroken
    {
      get
      {
        if ((mechanicalAvailabilityProcess != null && mechanicalAvailabilityProcess.IsBroken) ||
           (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken))
        {
          return true;
        }
        return false;
      }
    }
    /// <summary>
    /// Mechanical breakdowns take priority; a micro breakdown counts only if the micro process says
    /// it is repaired on its own shift schedule.
    /// </summary>
    private bool IsRepairDoneUsingOwnShiftSchedule
    {
      get
      {
        if (mechanicalAvailabilityProcess != null && mechanicalAvailabilityProcess.IsBroken)
        {
          return mechanicalAvailabilityProcess.IsRepairDoneUsingOwnShiftSchedule;
        }
        if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken && microAvailabilityProcess.IsRepairDoneUsingOwnShiftSchedule)
        {
          return true;
        }
        return false;
      }
    }    
    #region IResourceUser Members
    public double ResourcePriority
    {
      get
      {
        return 0;
      }
    }
    public bool IsWaitingForResource
    {
      get
      {
        return State == ObjectStateEnum.ResourceWaitingState;
      }
    }
    internal int NumberOfVehiclesTailing
    {
      get
      {
        return numberOfVehiclesTailing;
      }
      set
      {
        // Starts the timer when the first vehicle begins tailing and resets it to 0 when none are
        // left.
        if (numberOfVehiclesTailing == 0 && value == 1)
        {
          this.ttt = Simulator.Instance.CurrentSimulationTime;
        }
        else if (value == 0)
        {
          this.ttt = 0;
        }
        numberOfVehiclesTailing = value;
      }
    }
    #endregion
    #region IModelTransportUser Members
    public double LastCheckedTime
    {
      get
      {
        return lastCheckedTime;
      }
      set
      {
        this.lastCheckedTime = value;
      }
    }
    #endregion

    /// <summary>
    /// -1 means not computed yet, 0 means already on break, and -2 means no more breaks today,
    /// returned as double.MaxValue. Otherwise the result is the stored offset minus the time since
    /// the last shift event.
    /// </summary>
    public double TimeUntilNextBreak
    {
      get
      {
        if (TimeUntilNextBreakFromLastEvent == -1)
        {
          this.SetNextBreakTimesFromLastEvent();
        }
        double currTime;
        if (TimeUntilNextBreakFromLastEvent == 0)
        {
          // Already on break
          return 0;
        }
        else if (TimeUntilNextBreakFromLastEvent == -2)
        {
          // No more breaks today
          return double.MaxValue;
        }
        // A missing last event counts as time 0.
        currTime = Simulator.Instance.CurrentSimulationTime - (this.CurrentShiftStatus.LastEvent == null ? 0:this.CurrentShiftStatus.LastEvent.EventTime);
        return TimeUntilNextBreakFromLastEvent - currTime;
      }
    }
    public double TimeUntilShiftEnd
    {
      get
      {
        if (TimeWhenNextShiftEndFromLastEvent == -1)
        {
          this.SetNextBreakTimesFromLastEvent();
        }
        double currTime;
        if (TimeWhenNextShiftEndFromLastEvent == 0)
        {
          // Already on break
          return 0;
        }
        else if (TimeWhenNextShiftEndFromLastEvent == -2)
        {
          // No more breaks today
          return double.MaxValue;
        }
        currTime = Simulator.Instance.CurrentSimulationTime - (this.CurrentShiftStatus.LastEvent == null ? 0 : this.CurrentShiftStatus.LastEvent.EventTime);
        return TimeWhenNextShiftEndFromLastEvent - currTime;
      }
    }
    
    /// <summary>
    /// Unlike the properties above, this one reads LastEvent without a null check, so a shift event
    /// must already exist.
    /// </summary>
    public double TimeUntilNextEarlyBreak
    {
      get
      {
        if (TimeUntilNextBreakFromLastEvent == -1)
        {
          this.SetNextBreakTimesFromLastEvent();
        }

        double currTime;
        if (TimeUntilNextEarlyBreakFromLastEvent == 0)
        {
          // Already on break
          return 0;
        }
        else if (TimeUntilNextEarlyBreakFromLastEvent == -2)
        {
          // No more breaks today
          return double.MaxValue;
        }
        currTime = Simulator.Instance.CurrentSimulationTime - this.CurrentShiftStatus.LastEvent.EventTime;
        return TimeUntilNextEarlyBreakFromLastEvent - currTime;
      }
    }
    public double TimeUntilNextEarlyShiftEnd
    {
      get
      {
        if (TimeUntilNextBreakFromLastEvent == -1)
        {
          this.SetNextBreakTimesFromLastEvent();
        }
        double currTime;
        if (TimeWhenNextEarlyShiftEndFromLastEvent == 0)
        {
          // Already on break
          return 0;
        }
        else if (TimeWhenNextEarlyShiftEndFromLastEvent == -2)
        {
          // No more breaks today
          return double.MaxValue;
        }
        currTime = Simulator.Instance.CurrentSimulationTime - this.CurrentShiftStatus.LastEvent.EventTime;
        return TimeWhenNextEarlyShiftEndFromLastEvent - currTime;
      }
    }
    public ObjectStateEnum State
    {
      get
      {
        return state;
      }
    }
    /// <summary>
    /// This tells if this is or will be unavailable (not broken). TTR is not an issue here and
    /// not handled by this property. If the next state is Broken it will return falas. Need to check TTR
    /// in cases like that
    /// </summary>
    /// <returns></returns>
    public bool IsOrShallBeUnavailable
    {
      get
      {
        if (this.State == ObjectStateEnum.MicroBreakState ||
          this.State == ObjectStateEnum.MicroReparationState ||
          this.State == ObjectStateEnum.LongPauseState ||
          this.State == ObjectStateEnum.ShiftEndState)
        {
          return true;
        }
        ObjectStateEnum nextStat = this.GetNextState(false);
        if (nextStat == ObjectStateEnum.MicroBreakState ||
          nextStat == ObjectStateEnum.MicroReparationState ||
          nextStat == ObjectStateEnum.LongPauseState ||
          nextStat == ObjectStateEnum.ShiftEndState)
        {
          return true;
        }
        return false;
      }
    }
    /// <summary>
    /// This tells if this is or will be on break. Does not check if break is planned or forcedbreak.
    /// </summary>
    /// <returns></returns>
    public bool IsOrShallBeOnBreak
    {
      get
      {
        if (this.State == ObjectStateEnum.BreakState || this.State == ObjectStateEnum.EstimatedBreakState)
        {
          return true;
        }
        ObjectStateEnum nextStat = this.GetNextState(false);
        if (nextStat == ObjectStateEnum.BreakState || nextStat == ObjectStateEnum.EstimatedBreakState)
        {
          return true;
        }
        return false;
      }
    }
    /// <summary>
    /// Name of vehicle
    /// </summary>
    public string Name
    {
      get
      {
        return TheVehicle.Name;
      }
    }
    public VehicleSubStateEnum SubState
    {
      get { return subState; }
    }
    protected virtual bool IsVehicleSpecificFreeTime
    {
      get
      {
        return true;
      }
    }
    protected virtual bool ShallPerformVehicleSpecificWork
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Preparation is needed when taking over a different activity, when preparation time is left,
    /// or when work was aborted during travel.
    /// </summary>
    protected bool ShallDoPreparationLogic
    {
      get
      {
        // If this object is selected to perform activity switch it doesn't matter
        // if it is the same activity or not. Time must always be paid when someone takes over.
        return this.workLocation.Activity != this.workLocation.Loc.CurrentActivityStatus ||
          this.PreparationTimeLeft > 0 || this.WorkAbortedDuringTravel;
      }
    }
    protected ObjectStateEnum state
    {
      get { return m_state; }
      set
      {
        this.m_state = value;
      }
    }
    /// <summary>
    /// Queues an Update 3D event with the distance travelled so far, then hands back the collected
    /// events and starts a new list, so each event is returned only once.
    /// </summary>
    public List<SimEvent> GetUpdateEvents()
    {
      if (nextLocation != null && nextLocation != currentLocation)
      {
        double dist = GetCurrentDistanceFromStartLoc();
        if (dist > 0)
        {
          BaseLocation endLoc = null, startLoc = null;
          startLoc = GetLocationIDfor3DEvent(true, currentLocation, nextLocation);
          endLoc = GetLocationIDfor3DEvent(false, currentLocation, nextLocation);
          MineSection sect = endLoc.FindSection(startLoc, false, false);
          if (sect != null)
          {
            // Development locations report as section then start, other locations as end location
            // then section.
            if (currentLocation is DevelopmentLocation)
            {
              Add3DEvent(SimEvent.SimEventEnum.Update, dist, sect.ID, startLoc.ID);
            }
            else
            {
              Add3DEvent(SimEvent.SimEventEnum.Update, dist, endLoc.ID, sect.ID);
            }
          }
        }
      }
      List<SimEvent> events = SimEvents;
      SimEvents = new List<SimEvent>();
      return events;
    }

    #region I3DObject Members
    public Guid ID
    {
      get 
      {
        return TheVehicle.ID;
      }
    }
    #endregion
  }
  public class StateList : List<ObjectStateEnum>
  {
    /// <summary>
    /// Matches by linear search over the enum values.
    /// </summary>
    public new bool Contains(ObjectStateEnum vs)
    {
      int i = 0;
      while (i < this.Count && this[i] != vs)
      {
        ++i;
      }
      if (i >= this.Count)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// The last element is the next state; an empty list gives None.
    /// </summary>
    public ObjectStateEnum GetNextState()
    {
      if (this.Count == 0)
      {
        return ObjectStateEnum.None;
      }
      return this[Count - 1];
    }
  }
  public class WorkInfo
  {
    public double MetersLeftToDo;
    public bool Started = false;
    public double TimeLeft = 0;
    public WorkInfo(double metersLeftToDo)
    {
      MetersLeftToDo = metersLeftToDo;
    }
  }
}
