/*
 * Drives breakdowns and repairs for one vehicle by wrapping an MTBFProcess and choosing the
 * failure statistics it runs with. Settings either give one availability percentage or a list of
 * stages, each ending at an operating-time limit. When the inner process reports that a stage's
 * limit is used up, it is replaced by a new one for the next stage, and after the last stage the
 * process goes inactive. Failures arrive through MtbfCallback and are forwarded once to
 * AvailabilityEventCallback, which the owner must set. Repair is timed either by the inner process
 * holding the repairer, or, with a repair shift, by a global pause-and-continue timer that runs
 * only in productive shift time while the repairer waits in an order list.
 */
using System;
using SimCore;
using Troschuetz.Random;
using SyvoLia.Baseclasses;
using SyvoLia;

namespace SyvoLia.Baseclasses
{
	[Serializable]
    public class AvailabilityProcess
    {
        private const int EasyMtbfSeconds = 108000;

		#region PRIVATE MEMBERS
        /// <summary>
        /// True once Init has found failure data for the starting stage; Continue does nothing
        /// while it is false, and it turns false again after the last stage's limit is reached.
        /// </summary>
        private bool IsActive = false;
        /// <summary>
        /// Tracks whether the shift-based repair timer is registered with the global
        /// pause-and-continue process, so later calls resume it instead of adding it again; cleared
        /// when that timer finishes.
        /// </summary>
        private bool IsRepairTimeObjectAdded= false;
		/// <summary>
		/// Created only when repair follows a shift; the repairer waits here in Start2Repair until
		/// StopRepair orders the list.
		/// </summary>
		private COrderList WaitForRepairList = null;
		private MTBFProcess Mtbf;
		/// <summary>
		/// Index into the stage list; set to NumberOfMTBF once every stage is used up.
		/// </summary>
		private int CurrentAdvancedAvailabilityIndex = 0;
		private MTBFProcess.AvailabilityEventDelegate availabilityEventCallback = null;
		/// <summary>
		/// Set on the first Failed event and kept until reset or until Continue finds no repair
		/// time left; it also gates the shift callback's pause and resume.
		/// </summary>
		private bool FailureOccurred = false;
		/// <summary>
		/// Operating time at which the current stage began, taken from the previous stage's limit;
		/// Continue subtracts it from the current stage limit.
		/// </summary>
		private double currentOperatingTimeInSeconds = 0;
        /// <summary>
        /// True from Start2Repair until repair ends; the shift callback resumes the repair timer
        /// only while it is set.
        /// </summary>
        private bool StartedToRepair = false;
		private SyvoLia.Baseclasses.Availability AvailabilityInfo;
		private MineVehicleProcess VehicleOwner;
        /// <summary>
        /// Repair time still owed at start; handed to the first MTBFProcess and then zeroed so
        /// later stages start healthy.
        /// </summary>
        private double StartWithTimeToRepair = 0;

        /// <summary>
        /// False whenever the latest shift event was anything but Productive; Start2Repair starts
        /// the repair timer at once only while true.
        /// </summary>
        private bool IsRepairShiftWorking = true;
        private RepairStartedDelegate RepairStartedCallback=null;
        private MtbfStatus CurrentMtbfStatus;

        /// <summary>
        /// Key of the repair timer in the global pause-and-continue process; created on first use
        /// and reused for every later repair.
        /// </summary>
        private Guid ID = Guid.Empty;
		#endregion
        public string NameProcess = "";
		#region PUBLIC METHODS
		/// <summary>
		/// Init runs here, so a positive timeLeftToRepair already creates the inner process before
		/// AvailabilityEventCallback can be set.
		/// </summary>
		public AvailabilityProcess(MineVehicleProcess veh, SyvoLia.Baseclasses.Availability av, double timeLeftToRepair, int startOperationalTimeInSeconds)
        {
			AvailabilityInfo = av;
			VehicleOwner = veh;
            StartWithTimeToRepair = timeLeftToRepair;
			Init(startOperationalTimeInSeconds);
		}

        public double ttt = -1;
        /// <summary>
        /// Simulation time of the current failure, or -1; cleared when a shift-timed repair
        /// finishes.
        /// </summary>
        public double TimeWhenBroken = -1;

        /// <summary>
        /// Creates the inner process lazily, so after a stage change the next call builds a fresh
        /// one from the new stage's data. Its stage limit is the stage's LimitSeconds minus the
        /// operating time already used; a stage ending at 3000 s entered at 1000 s gets 2000 s.
        /// Only positive limits are passed on, leaving the inner default of -1 otherwise.
        /// </summary>
        public void Continue()
        {
            if (IsActive)
            {
				if (Mtbf == null)
                {
                    Mtbf = new MTBFProcess(VehicleOwner, CurrentMtbfStatus,new MTBFProcess.AvailabilityEventDelegate(MtbfCallback),StartWithTimeToRepair);
					Mtbf.MtbfStatusData.TestMode = AvailabilityInfo.TestMode;
                    StartWithTimeToRepair = 0;
                    if (!AvailabilityInfo.UseEasyAvailability)
                    {
						SyvoLia.Baseclasses.AvailabilityData data = AvailabilityInfo[CurrentAdvancedAvailabilityIndex];
						if (data != null)
                        {
							if (data.LimitSeconds > 0)
                            {
                                Mtbf.MaximumLimitSeconds = (data.LimitSeconds - currentOperatingTimeInSeconds);
							}
						}
					}

                    // Clears a terminated state before activating the process and ordering its
                    // first period.
                    if (Mtbf.Terminated)
                    {
                        Mtbf.UnTerminate();
                    }

                    Mtbf.Activate();
                    Mtbf.NewMTBFPeriod();
                }

                // With a failure pending and repair time left, the event goes to MtbfCallback
                // again; with no repair time left the flag is cleared and a new period is ordered.
                if (FailureOccurred)
                {
                    if (Mtbf.Time2Repair > 0)
                    {
                        MtbfCallback(MTBFProcess.AvailabilityEventStates.Failed);
                    }
                    else
                    {
                        Mtbf.NewMTBFPeriod();
                        FailureOccurred = false;
                    }
                }
                Mtbf.Continue();
            }
        }

        /// <summary>
        /// Takes the inner process's resource down so the failure clock stops until Continue brings
        /// it up.
        /// </summary>
        public void Pause()
        {
            if (Mtbf != null)
            {
                Mtbf.Halt();
            }
        }

        /// <summary>
        /// Returns false when the availability settings report any non-empty error text, which is
        /// passed out in Error.
        /// </summary>
        public bool Verify(out string Error)
        {
            Error = "";
            AvailabilityInfo.Verify(out Error);

            if (Error != "")
            {
                return false;
            }

            return true;
        }
       
        public void terminate()
        {
            if (Mtbf != null)
            {
                Mtbf.terminate();
            }
        }

        /// <summary>
        /// Resets the inner process, rewinds to the first stage, clears the failure flags and then
        /// terminates the inner process.
        /// </summary>
        public void reset()
        {
            if (Mtbf != null)
            {
                Mtbf.Reset();
            }

            CurrentAdvancedAvailabilityIndex = 0;
            FailureOccurred = false;
            StartedToRepair = false;

            terminate();
        }

        /// <summary>
        /// With a repair shift, p is parked in WaitForRepairList and the repair time runs as a
        /// separate timer; the timer starts here only if the shift is working, otherwise the next
        /// Productive event starts it. Without a shift, the inner process holds p for the remaining
        /// repair time. Either way StartedToRepair is cleared if no repair time is left afterwards.
        /// </summary>
        public void Start2Repair(CProcess p, RepairStartedDelegate repairStartedCallback)
        {
            if (Mtbf != null)
            {
                StartedToRepair = true;

                if (AvailabilityInfo.UseShiftForRepair)
                {
                    RepairStartedCallback = repairStartedCallback;

                    if (IsRepairShiftWorking)
                    {
                        StartOrContinueRepairWaitTime();
                    }

                    // p stays here until StopRepair orders the list; the callback is kept only for
                    // the length of that wait.
                    WaitForRepairList.Wait(p);

                    RepairStartedCallback = null;
                }
                else
                {
                    Mtbf.Start2Repair(p);

                }

                if (Mtbf.Time2Repair == 0)
                {
                    StartedToRepair = false;
                }
            }
        }

        /// <summary>
        /// Releases the repairer waiting on a shift-timed repair, or has the inner process end or
        /// interrupt a direct repair.
        /// </summary>
        public void StopRepair()
        {
            if (Mtbf != null)
            {
                if (AvailabilityInfo.UseShiftForRepair)
                {
                    WaitForRepairList.Order();
                }
                else
                {
                    Mtbf.Stop2Repair();
                }
            }
        }

        /// <summary>
        /// Ends the failure at once, releasing the inner process from its repair wait with no time
        /// left.
        /// </summary>
        public void RepairInstantly()
        {
            if (Mtbf != null)
            {
                StartedToRepair = false;
                Mtbf.RepairNow();
            }
        }

        /// <summary>
        /// Acts only while broken. An amount that drives the remaining time to zero or below ends
        /// the repair: 300 s left plus -400 s gives -100 s and repairs instantly.
        /// </summary>
        public void AddExtraRepairTime(double timeInSeconds)
        {
            if (IsBroken)
            {
                Mtbf.AddExtraRepairTime(timeInSeconds);

                if (Mtbf.Time2Repair <= 0)
                {
                    RepairInstantly();
                }
            }
        }
		#endregion

		#region PRIVATE METHODS
		/// <summary>
		/// Chooses the starting failure data. Easy mode builds it from one percentage. Advanced
		/// mode skips every stage whose positive limit the start time has reached; with limits 1000
		/// and 3000 and a start at 1500 the loop stops at index 1. If it runs past the list or
		/// stops at a stage whose limit is 0, the index is set past the end and no status is built,
		/// so the process stays inactive.
		/// </summary>
		private void Init(int startOperationalTimeInSeconds)
        {
			if (AvailabilityInfo.IsActiveWithAvailability)
            {
				if (AvailabilityInfo.UseEasyAvailability)
                {
					CurrentMtbfStatus = new MtbfStatus(AvailabilityInfo.MtbfSecondsForEasyAvailability, AvailabilityInfo.EasyAvailability);

                    if (AvailabilityInfo.UseShiftForRepair)
                    {
                        // Registers for shift events so repair timing can pause and resume with
                        // the shift.
                        Shift shift = Simulator.Instance.Shifts.FindShift(AvailabilityInfo.ShiftGuid);
                        Simulator.Instance.ShiftProcess.AddShift(shift, new ShiftCallbackDelegate(ShiftScheduleCallback), Guid.Empty);

                        if (WaitForRepairList == null)
                        {
                            WaitForRepairList = new COrderList();
                        }
                    }
				}
                else
                {
                    int i = 0;
                    for (i = 0;
                        i < AvailabilityInfo.NumberOfMTBF &&
                        (AvailabilityInfo.AvailabilityList[i].LimitSeconds > 0 &&
                        AvailabilityInfo.AvailabilityList[i].LimitSeconds <= startOperationalTimeInSeconds);
				        i++)
                    { }

					if (i >= AvailabilityInfo.NumberOfMTBF || (AvailabilityInfo.AvailabilityList[i].LimitSeconds == 0))
                    {
						CurrentAdvancedAvailabilityIndex = AvailabilityInfo.NumberOfMTBF;
					}
                    else
                    {
						CurrentAdvancedAvailabilityIndex = i;

						SyvoLia.Baseclasses.AvailabilityData data = AvailabilityInfo[CurrentAdvancedAvailabilityIndex];
                        if (data!=null && data.DoesHaveAvailability==true)
                        {
							CurrentMtbfStatus = new MtbfStatus(data);

                            if (AvailabilityInfo.UseShiftForRepair)
                            {
								Shift shift = Simulator.Instance.Shifts.FindShift(AvailabilityInfo.ShiftGuid);
                                Simulator.Instance.ShiftProcess.AddShift(shift, new ShiftCallbackDelegate(ShiftScheduleCallback), Guid.Empty);

                                if (WaitForRepairList == null)
                                {
                                    WaitForRepairList = new COrderList();
                                }
                            }
                        }
                    }
                }

				// Stays inactive without a status. A leftover repair time makes Continue create
				// the inner process, which starts in repair with that time, and Pause then halts
				// its clock.
				if (CurrentMtbfStatus != null)
                {
					IsActive = true;

                    if (StartWithTimeToRepair > 0)
                    {
                        FailureOccurred = true;
                        StartedToRepair = false;

                        Continue();
                        Pause();
                    }
				}
			}
		}

        /// <summary>
        /// Tells the waiting repairer that work has begun, then either registers the repair timer
        /// for Time4Repair seconds with WaitToRepairDone as its end callback, or resumes the paused
        /// timer.
        /// </summary>
        private void StartOrContinueRepairWaitTime()
        {
            if (ID == Guid.Empty)
            {
                ID = Guid.NewGuid();
            }

            if (RepairStartedCallback != null)
            {
                RepairStartedCallback();
            }

            if (!IsRepairTimeObjectAdded)
            {
                Simulator.Instance.GlobalPauseAndContinueProcess.AddObject(ID, 0, Time4Repair, new WaitPauseAndContinueProcess.CallbackDelegate(WaitToRepairDone));
                IsRepairTimeObjectAdded = true;
            }
            else
            {
                Simulator.Instance.GlobalPauseAndContinueProcess.Continue(ID, 0);
            }
        }

        /// <summary>
        /// Ends a shift-timed repair: clears the inner failure, lets the timer be registered anew
        /// next time, and reports Repaired to the owner, whose callback must be set.
        /// </summary>
        private void WaitToRepairDone(System.Int16 id)
        {
            Mtbf.RepairNow();
            IsRepairTimeObjectAdded = false;
            TimeWhenBroken = -1;
            availabilityEventCallback(MTBFProcess.AvailabilityEventStates.Repaired);
        }

        /// <summary>
        /// Any event other than Productive marks the repair shift as not working. Productive
        /// resumes a started repair's timer; a scheduled stop or unscheduled time pauses a
        /// registered timer while repair time remains.
        /// </summary>
        private void ShiftScheduleCallback(ShiftTimeTypeEnum timeType)
        {
            IsRepairShiftWorking = false;

            switch (timeType)
            {
                case ShiftTimeTypeEnum.Productive:
                    {
                        IsRepairShiftWorking = true;

                        if (FailureOccurred && StartedToRepair && Time4Repair > 0)
                        {
                            StartOrContinueRepairWaitTime();
                        }
                    }
                    break;
                case ShiftTimeTypeEnum.ScheduleStop:
                case ShiftTimeTypeEnum.Unscheduled:
                    {
                        if (FailureOccurred && IsRepairTimeObjectAdded && Time4Repair > 0)
                        {
                            Simulator.Instance.GlobalPauseAndContinueProcess.PauseNow(ID, 0);
                        }
                    }
                    break;
            }
        }

		/// <summary>
		/// NewAvailabilityData moves to the next stage: the finished stage's limit becomes the
		/// operating time used, the old process is dropped so Continue builds one for the new
		/// stage, and past the last stage the process goes inactive. Failed is forwarded once per
		/// failure; Repaired is ignored.
		/// </summary>
		private void MtbfCallback(MTBFProcess.AvailabilityEventStates availabilityEvent)
        {
            switch (availabilityEvent)
            {
				case MTBFProcess.AvailabilityEventStates.NewAvailabilityData:
                    {
                        try
                        {
                            currentOperatingTimeInSeconds = AvailabilityInfo[CurrentAdvancedAvailabilityIndex].LimitSeconds;
                            CurrentAdvancedAvailabilityIndex += 1;
                            MTBFProcess oldmtbf = Mtbf;
                            Mtbf = null;

                            if (CurrentAdvancedAvailabilityIndex >= AvailabilityInfo.NumberOfMTBF)
                            {
                                IsActive = false;
                            }
                            else
                            {
                                CurrentMtbfStatus.SetNewAvailability(AvailabilityInfo[CurrentAdvancedAvailabilityIndex]);
                            }
                            Continue();

                            // This callback runs from inside the old process's Body, which is
                            // terminated only after the replacement is running.
                            oldmtbf.terminate();
                        }
                        catch (Exception e)
                        {
                            // Any error during the stage change is only written to the console.
                            System.Console.WriteLine(e.Message);
                        }
                    }
                    break;
              
                case MTBFProcess.AvailabilityEventStates.Failed:
                    {
                       // Later Failed events are dropped until FailureOccurred is cleared.
                       if (FailureOccurred == false)
                        {
                            ttt = Simulator.Instance.CurrentSimulationTime;
                            FailureOccurred = true;
                            TimeWhenBroken = Simulator.Instance.CurrentSimulationTime;

                            availabilityEventCallback(MTBFProcess.AvailabilityEventStates.Failed);
                        }
                    }
                    break;
                case MTBFProcess.AvailabilityEventStates.Repaired:
                    {
                    }
                    break;
            }
        }
		#endregion

        #region PROPERTIES
        public MTBFProcess.AvailabilityEventDelegate AvailabilityEventCallback
        {
            get
            {
                return availabilityEventCallback;
            }
            set
            {
                availabilityEventCallback = value;
            }
        }

        /// <summary>
        /// Remaining repair time, or 0 without an inner process.
        /// </summary>
        public double Time4Repair
        {
            get
            {
                if (Mtbf != null)
                {
                    return Mtbf.Time2Repair;
                }
                return 0;
            }
        }

        /// <summary>
        /// Moves the inner stage limit to match the given operating time: with a stage ending at
        /// 3000 s, 2500 s leaves 500 s and 3500 s leaves 0. Stages without a positive limit only
        /// store the value.
        /// </summary>
        public double CurrentOperatingTimeInSeconds
        {
            set
            {
                SyvoLia.Baseclasses.AvailabilityData data = AvailabilityInfo[CurrentAdvancedAvailabilityIndex];
                if (data!=null && data.LimitSeconds > 0)
                {
                    if (Mtbf != null)
                    {
                        if (value > data.LimitSeconds)
                        {
                            Mtbf.MaximumLimitSeconds = 0;
                        }
                        else
                        {
                            Mtbf.MaximumLimitSeconds = data.LimitSeconds - value;
                        }
                    }
                }
                currentOperatingTimeInSeconds = value;

            }
        }

        /// <summary>
        /// -1 means there is no inner process.
        /// </summary>
        public double TimeUntilMaximumLimitInSeconds
        {
            get
            {
                if (Mtbf != null)
                {
                    return Mtbf.MaximumLimitSeconds;
                }
                return -1;
            }
        }

        public bool IsBroken
        {
            get
            {
                return (Mtbf != null && Mtbf.Broken);
            }
        }

        /// <summary>
        /// Last drawn time between failures; reads the inner process without a null check, so it
        /// needs Continue to have created it.
        /// </summary>
        public double CurrentMtbfTime
        {
            get
            {
                return Mtbf.CurrentMtbfTime;
            }
        }

        public bool IsRepairDoneUsingOwnShiftSchedule
        {
            get
            {
                return AvailabilityInfo.UseShiftForRepair;
            }
        }

        /// <summary>
        /// Guid.Empty unless repair follows a shift.
        /// </summary>
        public Guid RepairShiftGuid
        {
            get
            {
                if (AvailabilityInfo == null || AvailabilityInfo.UseShiftForRepair == false)
                {
                    return Guid.Empty;
                }
                else
                    return AvailabilityInfo.ShiftGuid;
            }
        }

        /// <summary>
        /// Remaining repair time, already reduced by time spent while a direct repair holds its
        /// repairer; 0 when not broken.
        /// </summary>
        public double TimeUntilRepaired
        {
            get
            {
                if (IsBroken)
                {
                    return Mtbf.TimeUntilRepaired;
                }
                else
                    return 0;
            }
        }
        
        public delegate void RepairStartedDelegate();
        

        #endregion
	}
}
