/*
 * Runs one resource pool as a simulation process that sleeps until the earliest pending
 * availability or shift event among its resources, handles that event, and then rechecks the users
 * attached to the pool. The shift callbacks and the Body loop share two values on the pool status:
 * the NewTimeSet flag and the stored WakeupTime. When a callback changes a resource's timing, it
 * sets the flag and reactivates the process, so the loop drops the stale event and recomputes how
 * long to hold. Users waiting for resources are rechecked after events that can free a resource.
 */
using System;
using System.Collections.Generic;

using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
	public class ResourcePoolProcess : CProcess {


		#region Class methods
		public ResourcePoolProcess(ResourcePoolData data)
			: base(false) {
			PoolStatus = new ResourcePoolStatus(data);
		}

		/// <summary>
		/// Links the pool named by ExtraResourcePoolGUID. If several processes match, the last one
		/// in the list wins. Nothing changes when the GUID is empty or no process matches.
		/// </summary>
		public void SetExtraPoolProcess(List<ResourcePoolProcess> poolProcesses) {
			if (poolProcesses != null && !PoolStatus.ThePool.ExtraResourcePoolGUID.Equals(Guid.Empty)) {
				for (int i = 0; i < poolProcesses.Count; i++) {
					if (poolProcesses[i].PoolStatus.ThePool.GUID.Equals(PoolStatus.ThePool.ExtraResourcePoolGUID))
						ExtraPoolProcess = poolProcesses[i];
				}
			}
		}

		/// <summary>
		/// There is no duplicate check, so a user attached twice is seen twice by
		/// CheckAttachedUsers. The LastCheckedTime guard still limits it to one CheckResource per
		/// simulation time.
		/// </summary>
		public void AttachObjectToResourcePool(IResourceUser obj) {
			if (AttachedUsers == null)
				AttachedUsers = new List<IResourceUser>() { obj };
			else
				AttachedUsers.Add(obj);
		}

		public void Reset() {
			AttachedUsers = null;
			for (int i = 0; i < PoolStatus.Count; i++) {
				PoolStatus[i].Reset();
			}
		}


		public override void Body() {
			// A pool-wide shift is registered only when shifts are not kept per resource and a
			// shift GUID is set. Easy shifts build a shift from the pool's own utilization, hours
			// and shifts-per-week numbers instead of looking one up.
			if (PoolStatus.ThePool.ShiftMode != ResourcePoolData.ShiftModeEnum.ResourceShifts) {
				if (!PoolStatus.ThePool.ShiftGuid.Equals(Guid.Empty)) {
					Shift sh = null;
					if (PoolStatus.ThePool.UseEasyShifts) {
						sh = new Shift(PoolStatus.ThePool.EasyShiftUtilization, PoolStatus.ThePool.EasyHoursPerShift, PoolStatus.ThePool.EasyShiftsPerWeek);
					} else
						sh = Simulator.Instance.Shifts.FindShift(PoolStatus.ThePool.ShiftGuid);
					if (sh != null)
						CurrentShiftStatus = Simulator.Instance.ShiftProcess.AddShift(sh, new ShiftCallbackDelegate(ShiftScheduleCallback), Guid.Empty);
				}
			}

			double simTime = 0.0;
			int index, selectedIndex = 0;

			for (index = 0; index < PoolStatus.Count; index++) {
				PoolStatus[index].AvailabilityChanged(true); // Why a true here and not in Start()? Does not make sense to start something broken...
				// Wouldn't matter much... only if a shift is set (otherwise only one availabilitychanged event is sent...
				PoolStatus[index].TheResource.ShiftMode = PoolStatus.ThePool.ShiftMode;
				// Start the shift-handling for the resources
				if (PoolStatus.ThePool.ShiftMode == ResourcePoolData.ShiftModeEnum.ResourceShifts)
					PoolStatus[index].Start(new ShiftCallbackDelegate(ShiftScheduleCallback4Resource));
			}
			while (!Terminated) {
				// Picks the smallest non-negative time to the next event, since a negative time
				// means nothing is pending. With times 5, -1 and 3, the third resource is chosen
				// and the process holds for 3; ties keep the earlier index.
				simTime = double.MaxValue;
				for (index = 0; index < PoolStatus.Count; index++) {
					if (PoolStatus[index].TimeUntilNextEvent < simTime && PoolStatus[index].TimeUntilNextEvent >= 0) {
						selectedIndex = index;
						simTime = PoolStatus[index].TimeUntilNextEvent;
					}
				}
				// With nothing pending, the process holds for double.MaxValue. Marking NewTimeSet
				// makes the wake-up skip dispatch, because selectedIndex would be stale.
				if (simTime == double.MaxValue)
					PoolStatus.NewTimeSet = true;
				PoolStatus.WakeupTime = Simulator.Instance.CurrentSimulationTime + simTime;
				Hold(simTime);
				// NewTimeSet is set by a callback that reactivated the process early. The pending
				// event is then dropped, the flag cleared, and the loop recomputes.
				if (!PoolStatus.NewTimeSet) {
					switch (PoolStatus[selectedIndex].NextEventTimeType) {
						case ResourceStatus.TimeEventEnum.NotAvailable:
							PoolStatus[selectedIndex].AvailabilityChanged(false);
							break;
						case ResourceStatus.TimeEventEnum.Available:
							PoolStatus[selectedIndex].AvailabilityChanged(true);
							if (PoolStatus[selectedIndex].Available)
								CheckAttachedUsers();
							break;
						case ResourceStatus.TimeEventEnum.ShiftStart:
							// A shift start is passed to the resource as a non-normal ShiftEnd,
							// with double.MaxValue as the wakeup time.
							PoolStatus[selectedIndex].ShiftEvent(ShiftTimeTypeEnum.ShiftEnd, false, double.MaxValue);
							if (PoolStatus[selectedIndex].Available)
								CheckAttachedUsers();
							break;
					}
				} else
					PoolStatus.NewTimeSet = false;
			}
			Cancel();

		}


		public override void terminate() {
			base.terminate();
		}


		/// <summary>
		/// Need to check that resources have changed state and inform all if needed... Also, check if all have been allocated and if not... inform those waiting for resources...
		/// </summary>
		/// <param name="timeType"></param>
		private void ShiftScheduleCallback(ShiftTimeTypeEnum timeType) {
			if (PoolStatus != null) {
				// ShiftEvent returns true when a resource's next event no longer matches the
				// stored WakeupTime. Any such resource forces a reactivation so Body recomputes
				// its hold. Any other shift time type throws.
				switch (timeType) {
					case ShiftTimeTypeEnum.PlannedMaintenance:
					case ShiftTimeTypeEnum.Break: {
							for (int i = 0; i < PoolStatus.Count; i++) {
								if (PoolStatus[i].ShiftEvent(timeType, true, PoolStatus.WakeupTime))
									PoolStatus.NewTimeSet = true;
							}
							if (PoolStatus.NewTimeSet)
								ReActivate();
						}
						break;
					case ShiftTimeTypeEnum.ShiftEnd: {
							bool available = false;
							for (int i = 0; i < PoolStatus.Count; i++) {
								if (PoolStatus[i].ShiftEvent(timeType, true, PoolStatus.WakeupTime))
									PoolStatus.NewTimeSet = true;
								if (PoolStatus[i].Available)
									available = true;
							}
							if (available)
								CheckAttachedUsers();
							if (PoolStatus.NewTimeSet)
								ReActivate();
						} break;
					default:
						throw new Exception(String.Format("New time type value cannot be {0}!", timeType.ToString()));
				}
			}
		}

		internal void CheckAttachedUsers() {
			if (AttachedUsers != null) {
				// Only users flagged as waiting are considered, and the sort is ascending, so the
				// lowest ResourcePriority value is checked first.
				List<IResourceUser> usersToSend = AttachedUsers.FindAll(delegate(IResourceUser r) { return r.IsWaitingForResource; });
				if (usersToSend.Count > 0) {
					// The waiting users are sorted by priority before they are checked.
					usersToSend.Sort(delegate(IResourceUser r1, IResourceUser r2) {
						return r1.ResourcePriority.CompareTo(r2.ResourcePriority);
					});
					for (int i = 0; i < usersToSend.Count; i++) {
						// Keeps a user from being checked more than once at one simulation time,
						// for example when several events fire at the same moment.
						if (usersToSend[i].LastCheckedTime != Simulator.Instance.CurrentSimulationTime) {
							usersToSend[i].LastCheckedTime = Simulator.Instance.CurrentSimulationTime;
							usersToSend[i].CheckResource();
						}
					}
				}
			}
		}

		private void ShiftScheduleCallback4Resource(ShiftTimeTypeEnum type) {
			// For per-resource shifts, only a ShiftEnd has an effect: it forces Body to recompute
			// its hold and rechecks waiting users.
			if (type == ShiftTimeTypeEnum.ShiftEnd) {
				PoolStatus.NewTimeSet = true;
				CheckAttachedUsers();
				ReActivate();
			}
		}


		public void CollectStatistics() {
			PoolStatus.CollectStatistics();
		}
		#endregion


		#region Class properties?
		public bool AnyAvailable {
			get {
				for (int i = 0; i < PoolStatus.Count; i++) {
					if (PoolStatus[i].Available)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True when no resource's last shift time type is ShiftEnd, and also true for an empty
		/// pool.
		/// </summary>
		public bool AllOffShift {
			get {
				for (int i = 0; i < PoolStatus.Count; i++) {
					if (PoolStatus[i].LastShiftTimeType == ShiftTimeTypeEnum.ShiftEnd)
						return false;
				}
				return true;
			}
		}

		public Guid ResourcePoolIdentifier {
			get { return PoolStatus.ThePool.GUID; }
		}
		#endregion


		#region Public fields
		public CProcess ExtraPoolProcess;
		public ResourcePoolStatus PoolStatus;
		public ResourcePoolStatus ExtraPoolStatus;
		#endregion


		#region Internal/Private fields
		private List<IResourceUser> AttachedUsers;

		/// <summary>
		/// Information about the current shift schedule (the time to end/start of next shift, etc.)
		/// </summary>
		private ShiftStatus CurrentShiftStatus;
		#endregion
	}
}
