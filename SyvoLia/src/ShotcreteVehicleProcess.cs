/*
 * Runs a shotcrete rig that can spray only together with a concrete slave vehicle at a development
 * face. CheckWork offers work only when a slave is already on the activity or one can be reserved.
 * Work then travels, prepares, queues on the location's wait list or locks vehicles, sizes the
 * spray from the drilled length still uncovered and the first slave's litres, performs the
 * activity and releases the concrete vehicle at the head of the queue. CalculateWorkTime derives a
 * time from the shotcrete quantity for the uncovered length.
 */
using System;
using System.Collections.Generic;

using SimCore;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization;



namespace SyvoLia.Baseclasses
{
    public class ShotcreteVehicleProcess : MineVehicleProcess, ISerializable, IShotcreteVehicle
    {
        public ShotcreteVehicleProcess(bool createSimThread, MineVehicle veh)
            : base(createSimThread, veh)
        {
            // Created once per process. Work takes vehicle locks through this list and calls
            // UnlockAllVehicles on the same path.
            VehicleLocks = new LockedVehicleAndCapacityInfoList();
        }

        /// <summary>
        /// Returns only 0 or -1 and never the base time. Work is offered only when the base check
        /// passes, the activity is in phase 1 and no master vehicle is on it. Then either a slave
        /// is already working there, or a path from the current location exists and the truck
        /// manager returns a non-null slave list. Example: the base gives 120, phase 1, no masters
        /// and one slave working, so 0 is returned.
        /// </summary>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force,
            bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            double workTimeNeeded = base.CheckWork(locInfo, actType, force,
                       checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            if (workTimeNeeded >= 0 && locInfo.Activity.CurrentPhase==1 )
            {
                int masterwork = locInfo.Activity.MasterVehiclesWorking;
                if (masterwork == 0)
                {
                    int slavework = locInfo.Activity.SlaveVehiclesWorking;

                    if (slavework == 0)
                    {
                        if (Simulator.Instance.Layout.DoesPathExistBetweenLocations(CurrentLocation, locInfo.Loc))
                        {
                            List<VehicleStateInfo> aList = Simulator.Instance.TruckManager.RequestAndReserveSlaveVehicle(locInfo.Activity.TheActivity.Type, locInfo, false);
                            if (aList != null)
                            {
                                return 0;
                            }
                        }
                        
                    }
                    else
                        return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// No location is worked without a slave, which matches the slave requirement in CheckWork.
        /// </summary>
        public override bool CanWorkIndependent(MineLocation loc)
        {
            return false;
        }



        /// <summary>
        /// A rig waiting in the location's queue is stopped outright even when the caller asked to
        /// stop only if the work location is rock. Every other request is passed on unchanged.
        /// </summary>
        public override void StopActivity(bool ReleaseLocationLock, StopActivityMethodEnum stopType)
        {
            if (stopType == StopActivityMethodEnum.IfWorkLocationIsRock
                && SubState == VehicleSubStateEnum.WaitingInQueue)
            {
                stopType = StopActivityMethodEnum.ForceStop;
            }
            base.StopActivity(ReleaseLocationLock, stopType);
        }


        protected override void Work()
        {
            // Manually begin the activity that is going to be done. We need to do 
            // something before it is "performed", eg clean it from all pattern vehicles 
            // if there has been a cleaning activity before.
            WorkLocation.Loc.BeginActivity(true, ID, null);

            TravelToWorkLocation();
            // If a break is due after travelling, the spraying block is skipped and only the
            // activity-done and queue handling at the end run.
            if (!this.ShallBreak(false))
            {
                MobilizeEnum mobilizeState =
                    PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
                if (mobilizeState != MobilizeEnum.Aborted && !WorkLocation.Loc.Invalid
                    && HasStillWork() && PreparationTimeLeft == 0)
                {
                    // With an empty wait list the rig waits in the queue itself and shows the
                    // waiting sub-state meanwhile. Otherwise it locks vehicles for this activity
                    // and, if that succeeds, lets the wait list dispatch its head.
                    if (WorkLocation.Loc.WaitList.Current == 0)
                    {
                        double travtim4oper = Simulator.Instance.CurrentSimulationTime;
                        ChangeSubState(VehicleSubStateEnum.WaitingInQueue);
                        WorkLocation.Loc.WaitList.Wait(this);
                        ChangeSubState(VehicleSubStateEnum.ExecutingWork);
                    }
                    else
                    {
                        if (VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity,
                            0) != null)
                        {
                            WorkLocation.Loc.WaitList.Order();
                        }
                    }

                    // The location may have become invalid, or a break may be due, while the rig
                    // waited, so both are checked again before spraying.
                    if (!WorkLocation.Loc.Invalid && !ShallBreak(false))
                    {
                        ActivityStatus status = WorkLocation.Loc.CurrentActivityStatus;
                        double lengthNotWorkedAt = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(workLocation.Activity);
                        // Example: 500 per meter over 4 m of uncovered drilled length gives 2000.
                        double shotcreteNeeded = ((DevelopmentLocation)WorkLocation.Loc).ThisSection.CementAmountPerMeterForCurrentCement * lengthNotWorkedAt;

                        //<-------      dispenser    --------->
                        // Find any dispatched dispenser
                        List<MineVehicleProcess> concreteVehicles = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ObjectTypeEnum.Slave);

                        // Spraying happens only when a slave vehicle is assigned at this work
                        // location. With none, the rig goes straight to unlocking.
                        if (concreteVehicles != null) //yes master is pre-assigned
                        {
                            // An ongoing activity resumes with the cycle's time left. A fresh one
                            // takes the precalculated time and, under the shift rule, may not be
                            // interrupted.
                            double workTimeNeeded = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;

                            if (!WorkLocation.Loc.CurrentActivityOngoing)
                            {
                                workTimeNeeded = GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                                if (TheVehicle.WorkRules != null
                                    && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == Int32.MaxValue
                                    && workTimeNeeded > TimeUntilShiftEnd)
                                {
                                    WorkLocation.Loc.AllowInteruption = false;
                                }
                            }

                            // Cases when the dispenser has less litres than needed, if master can complete order independent
                            IConcreteVehicle dispenser = (IConcreteVehicle)concreteVehicles[0];

                            // check enough shotcrete in truck to do entire blast
                            bool bOvershoot = false; // True if order time-share is less than crit min
                            // When a limited dispenser holds too little, the length is cut to what
                            // its litres cover, and a fresh activity's time is scaled by the same
                            // share. Example: 1000 litres at 500 per meter over 4 m gives 2 m and
                            // halves the time. If the cut would leave no more than MinLengthLimit
                            // uncovered, the full length is sprayed.
                            if (!dispenser.UnlimitedCapacity  //dispenser has limited capacity
                                                    && dispenser.CurrentLitres < shotcreteNeeded)//insufficent shotcrete on truck
                            {
                                double comLength = (double)dispenser.CurrentLitres / ((DevelopmentLocation)WorkLocation.Loc).ThisSection.CementAmountPerMeterForCurrentCement;//cut the length
                                if (comLength + MineLocation.MinLengthLimit < lengthNotWorkedAt) //handle tiny left overs
                                {
                                    if (!WorkLocation.Loc.CurrentActivityOngoing)
                                        workTimeNeeded *= comLength / lengthNotWorkedAt;

                                    lengthNotWorkedAt = comLength;
                                    bOvershoot = true;// True if order time-share is less than crit min
                                }

                            }
                            // Information is raised by the planned length first and corrected
                            // below if the activity stops early.
                            status.Information += lengthNotWorkedAt;
                            if (workTimeNeeded > 0)
                            {
                                // A cut spray passes -1 as the second time. A zero time calls
                                // Hold(0) instead of performing the activity.
                                WorkLocation.Loc.PerformActivity(this, workTimeNeeded, bOvershoot ? -1 : workTimeNeeded, Guid.Empty, false);
                            }
                            else
                            {
                                base.Hold(0);
                            }
                            // Time left means the activity stopped early, so the unsprayed share
                            // is taken back from Information. Example: 60 planned, 15 left and 2 m
                            // planned leave 0.5 m, so Information nets +1.5. Statistics count only
                            // sprays that ran to the end.
                            if (WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                            {
                                lengthNotWorkedAt -= ((workTimeNeeded - WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity) / workTimeNeeded * lengthNotWorkedAt);
                                status.Information -= Math.Round(lengthNotWorkedAt, 2);
                            }
                            //otherwise work all
                            else
                            {
                                TheVehicle.StatisticTotalWorkTimeAtFaces += workTimeNeeded;
                                TheVehicle.StatisticTotalSetups += 1;
                            }

                            if (!workLocation.Loc.Invalid)
                            {
                                // Both branches act the same way. They differ only in the message
                                // printed when the queue head is not a concrete vehicle.
                                if (HasStillWork() && ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(workLocation.Activity) > 0)
                                {
                                    // Either way the concrete vehicle parked in the queue, if it
                                    // heads the queue, is released to continue.
                                    if (WorkLocation.Loc.WaitList.Current > 0 &&
                                        ((MineVehicleProcess)WorkLocation.Loc.WaitList.First()).TheVehicle.Type == MineVehicle.VehicleTypeEnum.Concrete)
                                    {
                                        WorkLocation.Loc.WaitList.Order(false);
                                    }
                                    else
                                        Console.WriteLine("Inget att frisläppa!");
                                }
                                else //done shotcrete
                                {
                                    if (WorkLocation.Loc.WaitList.Current > 0 &&
                                        ((MineVehicleProcess)WorkLocation.Loc.WaitList.First()).TheVehicle.Type == MineVehicle.VehicleTypeEnum.Concrete)
                                    {
                                        WorkLocation.Loc.WaitList.Order(false);
                                    }
                                    else
                                        Scheduler.PrintMessage("Inget 2 att frisläppa");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Failed preconditions still dispatch the wait list, as the spraying path
                    // does.
                    WorkLocation.Loc.WaitList.Order(false);
                }
                // Reached on every path that passed the break check, so locks taken above do not
                // outlive this call.
                VehicleLocks.UnlockAllVehicles();
            }
            // Same as in "BasicVehicleProcess"
            if (!ShallPerformActivitySwitchTime())
            {
                WorkLocation.Loc.ActivityDone(this, true, ID, LastActivityDone.ActivityStatus);
            }
            // Vehicles still queued are dispatched once more after the activity is reported,
            // including when the break check skipped the work.
            if (workLocation.Loc.WaitList.Current > 0)
            {
                workLocation.Loc.WaitList.Order();
            }
		}
        /// <summary>
        /// Calculates the work time that would be needed to perform the given activity in the 
        /// given work location. The vehicle controlling the simulation must be of the type 
        /// "Shotcrete".
        /// </summary>
        /// <param name="locInfo">Information about the work location.</param>
        /// <param name="extraInfo">Extra information about the work; always null.</param>
        /// <returns>
        /// Work time needed to spray the shotcrete for the length not worked at.
        /// </returns>
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double lengthNotWorkedAt = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
            double shotcreteNeeded = ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement * lengthNotWorkedAt;

            // The time is based on the shotcrete quantity divided by 1000 rather than on the
            // length. For example, 2000 needed becomes 2.0, passed with the activity's time basis.
            double workTime = CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes,shotcreteNeeded/1000.0 ,false,locInfo.Activity.TheActivity.ActivityTimeBasis);

            return workTime;
        }
    }
}
