using System;
using System.Collections.Generic;
using System.Linq;

using SimCore;
using SyvoLia.Baseclasses;




namespace SyvoLia.Baseclasses {
	/// <summary>
	/// Tracks one pool unit's availability, shift and break state, and times spent per state.
	/// Negative time fields mean "nothing pending"; -1.0 is the usual marker.
	/// </summary>
	public class ResourceStatus {




		#region Class methods
		
		/// <summary>
		/// Units at 100% availability never break down, so no repair-time distribution is needed
		/// for them.
		/// </summary>
		private void Initialize() {
			if (TheResource.Availability < 100)
				GenerateAvailabilityData();
		}

		/// <summary>
		/// Releases the resource back to the pool, and possible sets an availability event. If the resource is unavailable
		/// then calls the shift event handler.
		/// </summary>
		/// <param name="useLater">Should the activity be resumed later?</param>
		/// <returns></returns>
		public bool ReleaseResource(bool useLater) {
			// Closes the in-use period in the statistics first, so later state changes start from
			// Available.
			ChangeState(ObjectStateEnum.Available);
			if (useLater)
				ReservedForID = UsedByID;
			else
				ReservedForID = Guid.Empty;
			UsedByID = Guid.Empty;

			// A breakdown arrived while in use. It was deferred, so it is served now and any
			// reservation is dropped.
			if (NotAvailabilityStarted >= 0.0) {
				ReservedForID = Guid.Empty;
				double unavailableTime = Simulator.Instance.CurrentSimulationTime - NotAvailabilityStarted;
				// Scales the overrun by the downtime ratio. Example: 90% availability and 900 s
				// overrun gives 10 * 900 / 90 = 100 s of extra downtime, plus a fresh repair draw.
				double burdenOfOverruns = (100 - TheResource.Availability) * unavailableTime / TheResource.Availability;
				burdenOfOverruns += Simulator.GlobalDistribution.Lognormal(MttrLognormal, MttrDevLognormal);
				ChangeState(ObjectStateEnum.Unavailable);
				NotAvailabilityStarted = -1.0;
				timeUntilShiftEventFromLastEvent = -1.0;
				burdenOfOverruns = SetNextEventTime(burdenOfOverruns, TimeEventEnum.NotAvailable);
				// True means a new next-event time exists, so the caller reactivates the pool
				// process.
				if (burdenOfOverruns >= 0.0)
					return true;
			} else if (BreakStart >= 0.0) {
				ReservedForID = Guid.Empty;
				// A break or shift change happened while in use. It is replayed now that the unit
				// is free.
				return ShiftEvent(LastShiftBreakEvent, false, -1);
			} else if (timeUntilShiftEventFromLastEvent >= 0.0) {
				ReservedForID = Guid.Empty;
				return ShiftEvent(LastShiftBreakEvent, false, -1);
			}

			return false;
		}

		/// <summary>
		/// Updates the states of the resource and stores the stats to a resource-based list 
		/// named TheResource.StatisticResourceList. The object status info is cleared prior to 
		/// updating.
		/// </summary>
		public void CollectStatistics() {
			// Re-entering the current state books the time since the last change, so the snapshot
			// is up to date.
			ChangeState(State);
			if (TheResource.StatisticResourceList == null)
				TheResource.StatisticResourceList = new List<double[]>();
			// A copy is stored because the array is zeroed right after.
			TheResource.StatisticResourceList.Add((double[])Cloner.Clone(Statistics));
			for (int i = 0; i < Statistics.Length; i += 1)
				Statistics[i] = 0.0;
		}

		/// <summary>
		/// Marks the resource as used by and reserved for the given ids.
		/// </summary>
		public void ReserveResource(Guid userID, Guid reservationID) {
			UsedByID = userID;
			ReservedForID = reservationID;
			// An empty user id only reserves. The state stays as it is, so reserved time is not
			// counted as use.
			if (userID != Guid.Empty)
				ChangeState(ObjectStateEnum.InUse);
		}
		
		public void Reset() {
			UsedByID = Guid.Empty;

			timeUntilAvailableEventFromLastEvent = -1.0;
			timeUntilShiftEventFromLastEvent = -1.0;

			LastTimeEvent = 0.0;
			NextEventTimeType = TimeEventEnum.ShiftEnd;

			BreakStart = -1.0;
			LastShiftTimeType = ShiftTimeTypeEnum.None;
			LastShiftEvent = ShiftTimeTypeEnum.None;
			LastShiftBreakEvent = ShiftTimeTypeEnum.None;
			ResourceAvailable = false;

			// One slot per state. ChangeState indexes it by the enum value, so the enum must stay
			// zero-based and contiguous.
			Statistics = new double[Enum.GetValues(typeof(ObjectStateEnum)).Length];
			LastStatisticsTime = 0.0;
			State = ObjectStateEnum.Available;
		}

		internal void Start(ShiftCallbackDelegate callback) {
			if (TheResource.ShiftMode == ResourceInfoData.ShiftModeEnum.ResourceShifts) {
				Shift sh = Simulator.Instance.Shifts.FindShift(TheResource.ShiftGuid);
				CurrentShiftStatus = Simulator.Instance.ShiftProcess.AddShift(sh, callback, Guid.Empty);
			}
		}

		/// <summary>
		/// Applies a shift, break or maintenance transition. It returns true when the pool must
		/// recompute its wait; a negative nextWakeupTime always forces true. Calls with
		/// normalShiftEvent false replay a transition that was deferred while the unit was busy or
		/// down.
		/// </summary>
		internal bool ShiftEvent(ShiftTimeTypeEnum shiftType, bool normalShiftEvent, double nextWakeupTime) {
			// Very bad code here... got extremely complicated...
			if (LastShiftEvent == shiftType && normalShiftEvent)
				return false;
			double usedTime = -1.0;
			if (normalShiftEvent) {
				LastShiftEvent = shiftType;
				if (shiftType != ShiftTimeTypeEnum.ShiftEnd)
					LastShiftBreakEvent = shiftType;
			}
			// While broken down, only the break start is recorded, so the break can be redone when
			// the unit becomes available again.
			if (!ResourceAvailable) {
				switch (shiftType) {
					case ShiftTimeTypeEnum.ShiftEnd:
						BreakStart = -1.0;
						break;
					case ShiftTimeTypeEnum.PlannedMaintenance:
					case ShiftTimeTypeEnum.Break:
						BreakStart = Simulator.Instance.CurrentSimulationTime;
						break;
				}
				return false;
			}
			switch (shiftType) {
				case ShiftTimeTypeEnum.ShiftEnd:
					// End of a break or an end of a shift/unavailability
					if (BreakStart >= 0.0) {
						// End of a break
						if (timeUntilShiftEventFromLastEvent < 0.0)
							timeUntilShiftEventFromLastEvent = Simulator.Instance.CurrentSimulationTime - BreakStart;
						BreakStart = -1.0;
						usedTime = SetNextEventTime(-1.0, TimeEventEnum.ShiftEnd);
					} else if (timeUntilShiftEventFromLastEvent > 0.0) {
						if (!normalShiftEvent) {
							timeUntilShiftEventFromLastEvent -= Simulator.Instance.CurrentSimulationTime - LastTimeEvent;
							// Rounded to two decimals, so floating-point residue from repeated
							// subtraction still counts as the shift being reached.
							if (Math.Round(timeUntilShiftEventFromLastEvent, 2) == 0.0) {
								LastShiftTimeType = shiftType;
								timeUntilShiftEventFromLastEvent = -1.0;
							}
						}
						usedTime = SetNextEventTime(-1.0, TimeEventEnum.ShiftStart);
						if (timeUntilShiftEventFromLastEvent < 0)
							ChangeState(ObjectStateEnum.Available);
					} else { // there is no shifttime left
						LastShiftTimeType = shiftType;
						timeUntilShiftEventFromLastEvent = -1.0;
						ChangeState(ObjectStateEnum.Available);
					} break;

				case ShiftTimeTypeEnum.PlannedMaintenance:
				case ShiftTimeTypeEnum.Break:
					// Start of a break or an end of a shift/unavailability
					if (UsedByID != Guid.Empty || (timeUntilShiftEventFromLastEvent > 0.0 && BreakStart > 0.0)) {
						// End of a breaktime and we still have shift-time left (or are we returning from unavailable time and we have run overtime in the break?)
						BreakStart = Simulator.Instance.CurrentSimulationTime;
					} else {
						if (normalShiftEvent) {
							if (timeUntilShiftEventFromLastEvent >= 0.0)
								BreakStart = Simulator.Instance.CurrentSimulationTime;
							LastShiftTimeType = shiftType;
							usedTime = SetNextEventTime(-1.0, TimeEventEnum.ShiftStart);
						} else if (BreakStart > 0.0) {
							if (timeUntilShiftEventFromLastEvent < 0.0)
								timeUntilShiftEventFromLastEvent = Simulator.Instance.CurrentSimulationTime - BreakStart;
							else
								timeUntilShiftEventFromLastEvent += Simulator.Instance.CurrentSimulationTime - BreakStart;
							if (timeUntilShiftEventFromLastEvent == 0.0)
								timeUntilShiftEventFromLastEvent = -1.0;
							LastShiftTimeType = shiftType;
							usedTime = SetNextEventTime(-1.0, TimeEventEnum.ShiftEnd);
							BreakStart = -1.0;
						} else if (timeUntilShiftEventFromLastEvent >= 0.0) {
							LastShiftTimeType = shiftType;
							usedTime = SetNextEventTime(-1.0, TimeEventEnum.ShiftEnd);
						}
						ChangeState(shiftType == ShiftTimeTypeEnum.Break ? ObjectStateEnum.Idle : ObjectStateEnum.PlannedMaintenance);
					}
					break;
			}
			// A reschedule is only requested when the new event differs from the pool's pending
			// wakeup by 0.01 or more, or when the remaining time is zero.
			if (nextWakeupTime < 0 || usedTime == 0.0 || usedTime > 0.0 && Math.Abs(Simulator.Instance.CurrentSimulationTime + usedTime - nextWakeupTime) >= 0.01)
				return true;
			return false;
		}

		/// <summary>
		/// Gets called from ResourcePoolProcess
		/// </summary>
		internal void AvailabilityChanged(bool available) {
			// Only units below 100% availability alternate between up and down. At 100% the unit
			// is simply marked up.
			if (available != ResourceAvailable && TheResource.Availability < 100) {
				// Generates the repair distribution lazily if it is not set yet.
				if (MttrLognormal == 0)
					GenerateAvailabilityData();
				ResourceAvailable = available;
				if (available) {
					// When a break was pending, it restarts now, so the downtime does not count as
					// break time.
					if (BreakStart >= 0.0)
						BreakStart = Simulator.Instance.CurrentSimulationTime;
					SetNextEventTime(Simulator.GlobalDistribution.Exponential(MTBFSeconds), TimeEventEnum.Available);
					ChangeState(ObjectStateEnum.Available);
				} else {
					// A busy or reserved unit is not taken down at once. ReleaseResource applies
					// the deferred breakdown.
					if (UsedByID != Guid.Empty || ReservedForID != Guid.Empty) {
						// In use. Let the operation decrease... and then set unavailable
						NotAvailabilityStarted = Simulator.Instance.CurrentSimulationTime;
						timeUntilAvailableEventFromLastEvent = -1.0;
					} else {
						timeUntilShiftEventFromLastEvent = -1.0;
						SetNextEventTime((int)(Simulator.GlobalDistribution.Lognormal(MttrLognormal, MttrDevLognormal)), TimeEventEnum.NotAvailable);
						ChangeState(ObjectStateEnum.Unavailable);
					}
				}
			} else if (TheResource.Availability == 100)
				ResourceAvailable = true;
		}

		protected void ChangeState(ObjectStateEnum newState) {
			// Time comes from the scheduler clock, so every state's share adds up to elapsed
			// simulation time.
			double simtime = Scheduler.scheduler().CurrentTime();
			double timeFromLast = simtime - LastStatisticsTime;
			Statistics[(int)State] += timeFromLast;
			LastStatisticsTime = simtime;
			State = newState;
		}
		#endregion




		#region Internal methods
		/// <summary>
		/// Generates the Lognormal for the Mttr - MTTR is actually the time when not in use. That is, in practice it 
		/// is the sum of the time to repair and the time to actually diagnose the failure and start repairing.
		/// Should the MTTR/MTBF-information be separated for planned/unplanned maintenance?
		/// </summary>
		private void GenerateAvailabilityData() {
			double notAvailabilityRatio = (double)TheResource.Availability / 100.0;
			// MTTR follows from availability A = MTBF/(MTBF+MTTR). Example: 90% with 108000 s
			// gives 12000 s.
			double mttr = (MTBFSeconds - notAvailabilityRatio * MTBFSeconds) / notAvailabilityRatio;
			// At 0% the ratio is zero and mttr is not finite, so the distribution is pinned to a
			// degenerate value instead.
			if (TheResource.Availability == 0) {
				MttrLognormal = Double.MinValue;
				MttrDevLognormal = 0.0;
			} else {
				// The standard deviation is fixed at 10% of the mean, truncated to whole seconds.
				double stdDev = (int)(mttr * 0.1);
				// These convert the mean and deviation into the underlying normal's mu and sigma
				// for the lognormal draw.
				MttrLognormal = Math.Log((mttr * mttr) / Math.Sqrt((mttr * mttr) + (stdDev * stdDev)), Math.E);
				MttrDevLognormal = Math.Sqrt(Math.Log((mttr * mttr + stdDev * stdDev) / (mttr * mttr), Math.E));
			}
		}


		/// <summary>
		/// Sets the time of the next event and returns the time until it, or -1 if none is pending.
		/// </summary>
		/// <param name="timeFromNow"></param>
		/// <param name="eventType"></param>
		/// <returns></returns>
		private double SetNextEventTime(double timeFromNow, TimeEventEnum eventType) {
			double simTime = Simulator.Instance.CurrentSimulationTime;
			// Both countdowns are stored relative to LastTimeEvent. Each call subtracts the
			// elapsed time from whichever countdown it is not setting.
			double subtractTime = simTime - LastTimeEvent;
			if (timeFromNow >= 0) {
				switch (eventType) {
					case TimeEventEnum.NotAvailable:
					case TimeEventEnum.Available:
						timeUntilAvailableEventFromLastEvent = timeFromNow;
						if (timeUntilShiftEventFromLastEvent >= 0.0)
							timeUntilShiftEventFromLastEvent -= subtractTime;
						break;
					case TimeEventEnum.ShiftStart:
					case TimeEventEnum.ShiftEnd:
						timeUntilShiftEventFromLastEvent = timeFromNow;
						if (timeUntilAvailableEventFromLastEvent >= 0.0)
							timeUntilAvailableEventFromLastEvent -= subtractTime;
						break;
				}
			} else {
				if (timeUntilAvailableEventFromLastEvent >= 0.0)
					timeUntilAvailableEventFromLastEvent -= subtractTime;
				// Don't update the shift-time if we are on break (Logically, we are off shift).
				// This might break if we move segments from a situation where we have a pool and stations linked with both...
				if (timeUntilShiftEventFromLastEvent >= 0.0 && LastShiftEvent != ShiftTimeTypeEnum.ShiftEnd && eventType != TimeEventEnum.ShiftEnd)
					timeUntilShiftEventFromLastEvent -= subtractTime;
			}
			LastTimeEvent = simTime;

			// An off-shift, idle unit waits for the shift start if that comes before its next
			// availability change.
			if (timeUntilShiftEventFromLastEvent >= 0 && LastShiftEvent == ShiftTimeTypeEnum.ShiftEnd && BreakStart == -1.0 && UsedByID == Guid.Empty) {
				if (timeUntilAvailableEventFromLastEvent == -1.0 || timeUntilShiftEventFromLastEvent < timeUntilAvailableEventFromLastEvent) {
					NextEventTimeType = TimeEventEnum.ShiftStart;
					return timeUntilShiftEventFromLastEvent;
				}
			}

			if (timeUntilAvailableEventFromLastEvent >= 0.0) {
				if (ResourceAvailable)
					NextEventTimeType = TimeEventEnum.NotAvailable;
				else
					NextEventTimeType = TimeEventEnum.Available;
				return timeUntilAvailableEventFromLastEvent;
			}

			// Only sets the event type. Returning -1 leaves the pool process to pick another unit.
			if (timeUntilShiftEventFromLastEvent > 0 && LastShiftEvent != ShiftTimeTypeEnum.ShiftEnd && UsedByID == Guid.Empty) {
				if (timeUntilAvailableEventFromLastEvent == -1.0 || timeUntilShiftEventFromLastEvent < timeUntilAvailableEventFromLastEvent) {
					NextEventTimeType = LastShiftEvent == ShiftTimeTypeEnum.PlannedMaintenance ? TimeEventEnum.ShiftStart : TimeEventEnum.ShiftEnd;
				}
			}
			return -1.0;
		}
		#endregion




		#region Class properties?
		public double TimeUntilNextEvent {
			get {
				double time = timeUntilAvailableEventFromLastEvent;
				// While off shift and idle, the shift start can come before the availability
				// change.
				if (LastShiftEvent == ShiftTimeTypeEnum.ShiftEnd && UsedByID == Guid.Empty && timeUntilShiftEventFromLastEvent >= 0.0) {
					if (timeUntilShiftEventFromLastEvent < time || time < 0.0) {
						time = timeUntilShiftEventFromLastEvent;
					}
				} 
				if (time >= 0) {
					// Stored times count from LastTimeEvent, so the time already elapsed is
					// removed.
					double simTime = Simulator.Instance.CurrentSimulationTime - LastTimeEvent;
					time -= simTime;
					return time;
				}
				return time;
			}
		}

		public bool Available {
			get {
				// A unit with shifts is usable only while its last shift type is ShiftEnd, which
				// this code uses for "on shift".
				if (!ResourceAvailable || (TheResource.ShiftMode != ResourceInfoData.ShiftModeEnum.None && LastShiftTimeType != ShiftTimeTypeEnum.ShiftEnd))
					return false;
				return true;
			}
		}

		private double timeUntilShiftEventFromLastEvent {
			get { return mtimeUntilShiftEventFromLastEvent; }
			set { mtimeUntilShiftEventFromLastEvent = value; }
		}
		#endregion




		#region Enumerations
		public enum TimeEventEnum { NotAvailable, Available, ShiftStart, ShiftEnd }
		#endregion

		/// <summary>
		/// Information about the current shift schedule (the time to end/start of next shift, etc.)
		/// </summary>
		ShiftStatus CurrentShiftStatus;

		public ResourceInfoData TheResource;
		public Guid UsedByID = Guid.Empty;
		public Guid ReservedForID = Guid.Empty;
		/// <summary>
		/// The shift type where the resource was last available
		/// </summary>
		public ShiftTimeTypeEnum LastShiftTimeType = ShiftTimeTypeEnum.None;
		/// <summary>
		/// Time of the latest event - the time is the start of the activity
		/// </summary>
		private double LastTimeEvent;
		public TimeEventEnum NextEventTimeType = TimeEventEnum.ShiftEnd;
		/// <summary>
		/// Is the resource available, as opposed to unavailable because of poor availability, as opposed to absence from the pool because of shifts.
		/// </summary>
		private bool ResourceAvailable;
		private double MttrLognormal;
		private double MttrDevLognormal;
		private double LastStatisticsTime;
		private double timeUntilAvailableEventFromLastEvent = -1.0;
		private double mtimeUntilShiftEventFromLastEvent = -1.0;
		/// <summary>
		/// Fixed mean time between failures. Repair time is derived from it and the availability
		/// percentage.
		/// </summary>
		private int MTBFSeconds = 30 * 60 * 60; // 30 hours
		private ObjectStateEnum State = ObjectStateEnum.Available;
		public Guid BookedForID = Guid.Empty;
		// Planned maintenance variables
		private double NotAvailabilityStarted = -1.0;
		/// <summary>
		/// Registers the current state. This is used if the shift is ended/changes when the resource is not available. We need to store the
		/// shift-state separately, as we don't know whether we are interrupting an ongoing work-task with this unavailability or not...
		/// </summary>
		private ShiftTimeTypeEnum LastShiftEvent = ShiftTimeTypeEnum.None;
		/// <summary>
		/// Timestamp for any break. When the resource is returning from an unavailable state this will request redoing the break, unless planned maintenance or a shiftend has ended it.
		/// </summary>
		private double BreakStart = -1.0;
		/// <summary>
		/// spec. for the above variable
		/// </summary>
		private ShiftTimeTypeEnum LastShiftBreakEvent = ShiftTimeTypeEnum.None;
		
		protected double[] Statistics = new double[Enum.GetValues(typeof(ObjectStateEnum)).Length];




		#region Constructor(s)
		public ResourceStatus(ResourceInfoData rid) {
			TheResource = rid;
			Initialize();
		}
		#endregion
	}
}
