/*
 * Saves and restores a vehicle process's state as a versioned byte array, and runs the vehicle's
 * idle, break, preventive maintenance and vehicle-specific work routines. ProcessState applies a
 * state change and its side effects: work locks, resource pool releases, pausing or resuming the
 * availability and PM processes, and dropping the work location. The routines share the fields
 * WorkLocation, LockList, LongPauseLength and the IdleOL wait list, through which a waiting
 * vehicle is woken by Order calls. GetEastimatedTimeUntilNewWorkCanCommence tells callers when the
 * vehicle can take new work, with -1 meaning no estimate.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;
using Troschuetz.Random;
using log4net;
using System.Diagnostics;
using System.Collections.Specialized;
using Framework.Serialization;
using System.Linq;

namespace SyvoLia.Baseclasses
{
	public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
	{
		/// <summary>
		/// Writes version 1, then a flag vector saying which optional fields follow, then the fixed
		/// fields, then OldState and the repair time only when their flags are set. LoadState reads
		/// in exactly this order, so both must change together. For example, a vehicle AtBreak
		/// whose Time4Repair is 0 writes OldState but no repair time.
		/// </summary>
		public byte[] SaveState()
		{
			SerializationWriter sw = new SerializationWriter();
			sw.WriteOptimized((short)1);		// Version
			BitVector32 flags = new BitVector32();
			// OldState is stored only for the two break states; LoadState tests the same bit
			// before reading it.
			flags[OldStateExist] = State == ObjectStateEnum.AtOperatorBreak || State == ObjectStateEnum.AtBreak;
			// The repair time is stored only when a mechanical availability process exists and its
			// Time4Repair is positive; zero or negative is skipped.
			flags[Time2RepairExist] = MechanicalAvailabilityProcess != null && MechanicalAvailabilityProcess.Time4Repair > 0;
			sw.Write(flags);

			sw.Write(LastStatisticsTime);
			sw.Write(LastSubStatisticsTime);
			sw.WriteOptimized((int)LastBreakState);
			sw.Write(CurrentEngineOperatingSeconds);
			sw.WriteOptimized((int)State);
			if (flags[OldStateExist])
			{
				sw.WriteOptimized((int)OldState);
			}
			if (flags[Time2RepairExist])
			{
				sw.Write((double)MechanicalAvailabilityProcess.Time4Repair);
			}

			// The bytes are taken before Close so the returned array does not depend on the writer
			// afterwards.
			byte[] data = sw.ToArray();
			sw.Close();
			return data;
		}
		/// <summary>
		/// Only version 1 is handled; any other version matches no case, so nothing is read and no
		/// field changes.
		/// </summary>
		public void LoadState(byte[] data, VehicleStartSettings startState)
		{
			SerializationReader sr = new SerializationReader(data);

			short version = sr.ReadOptimizedInt16();
			BitVector32 flags = new BitVector32();
			switch (version)
			{
				case 1:
				flags = sr.ReadBitVector32();
				LastStatisticsTime = sr.ReadDouble();
				LastSubStatisticsTime = sr.ReadDouble();
				LastBreakState = (ObjectStateEnum)sr.ReadOptimizedInt32();
				CurrentEngineOperatingSeconds = sr.ReadDouble();
				// The saved State value is assigned to the field state, not through the State
				// property.
				state = (ObjectStateEnum)sr.ReadOptimizedInt32();
				if (flags[OldStateExist])
				{
					OldState = (ObjectStateEnum)sr.ReadOptimizedInt32();
				}
					if(flags[Time2RepairExist])
					{
						// The restored repair time goes into the caller's startState rather than
						// into MechanicalAvailabilityProcess, so the caller must apply it.
						startState.TimeForRepair = sr.ReadDouble();
					}
				return;

			}
		}
		public virtual bool CanActivityStop()
		{
			return true;
		}

		/// <summary>
		/// Returns false only when a pending non-availability turns the vehicle back to Traveling
		/// and the rest of the change is skipped; otherwise it returns true after all side effects.
		/// oldState is captured before ChangeState, so later checks compare the state before and
		/// after the change.
		/// </summary>
		bool ProcessState(ObjectStateEnum newState)
		{
			ObjectStateEnum oldState = ObjectStateEnum.Initializing;
			// MobilizationDelay is recorded and handled as Traveling by every check below.
			if(newState == ObjectStateEnum.MobilizationDelay)
				newState = ObjectStateEnum.Traveling;
			oldState = State;
			ChangeState(newState);
			// When the vehicle stays in Traveling, the work lock on its work location is renewed
			// unless it is to forget the location, take a long pause, finish current work, or the
			// end date is reached.
			if (!ForgetWorkLocation && !LongPauseLength && !FinishCurrentWork)
			{
				if (oldState == ObjectStateEnum.Traveling && oldState == newState && !EndDateReached)
				{
					LockList.AddLock(this, workLocation, LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
				}

			}
			// If the vehicle holds the lock on its own work location and has just become
			// AtceNonAvailable with no Traveling queued in NextState, it is put back to Traveling
			// and the method returns false.
			if (NonAvailablePending)
			{
				if (workLocation != null)
				{
					if (workLocation.Loc.LockedBy == this)
					{
						if (state == ObjectStateEnum.AtceNonAvailable)
						{
							if(!NextState.Contains(ObjectStateEnum.Traveling))
							{
					
								ChangeState(ObjectStateEnum.Traveling);
								// Since we're back into travel state we won't process the state change
								LongPauseLength = false;
								return false;
							}
						}
					}
				}
			}
			// On leaving Traveling for any state but Idle, the activity is abandoned when the
			// location has no current activity, or the last activity is unfinished and was done in
			// the current work cycle round. Linked vehicles are unlocked, the activity is
			// invalidated and pool resources are released.
			if (oldState == ObjectStateEnum.Traveling && newState != ObjectStateEnum.Traveling && newState != ObjectStateEnum.Idle)
			{
				if (WorkLocation.Loc.CurrentActivityStatus == null 
					|| (!LastActivityDone.ActivityStatus.ActivityFinished 
					&& LastActivityDone.DoneAtRound == WorkLocation.Loc.CurrentWorkCyclesDone))
				{
					if (VehicleLocks != null && VehicleLocks.HasLocks)
					{
						if (WorkLocation.Loc.WaitListContains(VehicleLocks[0].SlaveVehicle))
						{
							// If the first locked slave vehicle is waiting at this location, it
							// gets an Order call on the wait list before all vehicle locks are
							// dropped.
							WorkLocation.Loc.WaitList.Order(VehicleLocks[0].SlaveVehicle);
						}
						VehicleLocks.UnlockAllVehicles();
					}
					WorkLocation.Loc.CheckAndInvalidateActivity(LastActivityDone.ActivityStatus, ID);

					if (ResourcePoolRequirements != null)		// These resources shall always be stand by resource pools
					{
						// The second ReleaseResources argument is true only when the new state is
						// an operator break.
						if (newState != ObjectStateEnum.AtOperatorBreak)
							ResourcePoolRequirements.ReleaseResources(this, false, false);
						else
							ResourcePoolRequirements.ReleaseResources(this, true, false);
					}
				}
			}
			else if (oldState == ObjectStateEnum.Traveling || oldState == ObjectStateEnum.WaitForMatches)
			{
				// Reached when leaving Traveling for Idle or Traveling, or when leaving
				// WaitForMatches. Resources are released unless the new state is Traveling, with
				// the second argument true for Idle and AtOperatorBreak.
				if (newState != ObjectStateEnum.Traveling && ResourcePoolRequirements!= null)
				{
					if (newState != ObjectStateEnum.Idle && newState != ObjectStateEnum.AtOperatorBreak)
						ResourcePoolRequirements.ReleaseResources(this, false, false);
					else
						ResourcePoolRequirements.ReleaseResources(this, true, false);
				}
			}

			if (WorkLocation != null)
			{
				// For these location kinds the work location is not kept once travel ends, so the
				// next search starts from scratch (a truck keeps its loader's production point).
				if (WorkLocation.Loc.Type == BaseLocation.LocationTypeEnum.BackFillPlant
					|| (WorkLocation.Loc is ProductionLocation && ((ProductionLocation)WorkLocation.Loc).HasUnlimitedProduction && !(this is ITruckVehicle))
					|| WorkLocation.Loc is SpecialPassLocation
					|| (WorkLocation.Loc is TentLocation && TheVehicle.Type == MineVehicle.VehicleTypeEnum.WaterTruck))
				{
					// For these kinds the work location is kept only while the vehicle goes on
					// Traveling.
					if (newState != ObjectStateEnum.Traveling)
					{
						WorkLocation = null;
					}
				}
			}

			// The mechanical availability and PM schedule processes run only while the vehicle is
			// Traveling; every other state pauses or halts them.
			if (newState == ObjectStateEnum.Traveling)
			{
				if (mechanicalAvailabilityProcess != null)
				{
					mechanicalAvailabilityProcess.Continue();
				}
				if (PMEnabled && PMscheduleProcess != null)
					PMscheduleProcess.Continue();
			}
			else
			{
				if (mechanicalAvailabilityProcess != null)
				{
					mechanicalAvailabilityProcess.Pause();
				}
				if (PMEnabled && PMscheduleProcess != null)
					PMscheduleProcess.Halt();
			}
			
			// The vehicle length lock is kept when going to an operator break while holding the
			// lock on its own work location; in every other case it is removed unless the vehicle
			// keeps Traveling without a long pause.
			if (newState != ObjectStateEnum.AtOperatorBreak || WorkLocation == null || WorkLocation.Loc.LockedBy != this)
			{
				if (newState != ObjectStateEnum.Traveling || LongPauseLength)
				{
					// If we're about to take a long pause we remove any vehicle length lock, otherwise the vehicle length lock stays on over the break
					// The reason we don't want to remove it always is that while traveling we often take short breaks to detect vehicles, and then
					// we actually can leave before a vehicle is truely detected.
					LockList.RemoveLock((MineLocation)null, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.VehicleLength, true);
				}
			}
			// ForgetWorkLocation is a one-shot request: it is cleared here after the work location
			// is dropped.
			if(ForgetWorkLocation)
			{
				WorkLocation = null;
				ForgetWorkLocation = false;
			}

			return true;
		}

		/// <summary>
		/// Wakes the vehicle from the idle wait list only if it is Idle; otherwise the call does
		/// nothing.
		/// </summary>
		public void WorkCanCommenceCallback(object obj)
		{
			if (State == ObjectStateEnum.Idle)
				IdleOL.Order();
		}
		/// <summary>
		/// Returns 0 when the vehicle is free now, -1 when no estimate can be given, and otherwise
		/// the remaining time of the current work plus TruckManager's time until free. Example:
		/// MechanicalAvailability with 120 s of work left and 60 s until free gives 180; if
		/// TimeUntilNextBreak is 150, that is less than 180, so it returns -1.
		/// </summary>
		public double GetEastimatedTimeUntilNewWorkCanCommence()
		{
			double timeToProcessWorkLocation = 0.0;
			if (WorkLocation != null)
			{
				// The current work time is computed for every state, but the states that return
				// early discard it.
				timeToProcessWorkLocation = GetEstimatedTimeUntilCurrentWorkIsCompleted();
			}
			switch (State)
			{
				case ObjectStateEnum.Initializing:
				case ObjectStateEnum.Idle:
					return 0.0;
				case ObjectStateEnum.AtOperatorBreak:
				case ObjectStateEnum.AtBreak:
					timeToProcessWorkLocation += Simulator.Instance.TruckManager.GetEstimatedTimeUntilFree(ID);
					break;
				case ObjectStateEnum.AtceNonAvailable:
					return -1;
				case ObjectStateEnum.WaitForTravelToProcessed:
				case ObjectStateEnum.AtPreventiveMaintenance:
					// A vehicle that TruckManager reports as Busy gets no estimate.
					if (Simulator.Instance.TruckManager.GetCurrentState(this) == VehicleModeEnum.Busy)
						return -1;
					timeToProcessWorkLocation += Simulator.Instance.TruckManager.GetEstimatedTimeUntilFree(ID);
					break;
				case ObjectStateEnum.ReportingBreakdown:
				case ObjectStateEnum.ResUnavailable:
					return -1;
				case ObjectStateEnum.MechanicalAvailability:
					timeToProcessWorkLocation += Simulator.Instance.TruckManager.GetEstimatedTimeUntilFree(ID);
					double averageTimeToRepair = TimeUntilNextBreak;
					if (averageTimeToRepair < timeToProcessWorkLocation)
						return -1;
					break;
				// MobilizationDelay and any state not listed return only the current work
				// estimate.
				case ObjectStateEnum.MobilizationDelay:
				default:
					break;
			}
			return timeToProcessWorkLocation;
		}

		/// <summary>
		/// Water pickups have zero mobilization time; every other activity type uses the vehicle's
		/// own value. actStat and its activity must be non-null.
		/// </summary>
		public virtual int GetMobilizationTime(MobilizeEnum mobType, ActivityStatus actStat)
		{
			if (actStat.TheActivity.Type != ActivityTypeEnum.WaterPickup)
				return TheVehicle.GetMobilizationTime(mobType);
			return 0;
		}
		/// <summary>
		/// Used to calculate and pass the destination for a travel-to-work state
		/// </summary>
		/// <returns>Null means automatic selection</returns>
		protected virtual BaseLocation GetTravelDestination()
		{
			return null;
		}
		/// <summary>
		/// Accepts every location and activity unless a derived class overrides it.
		/// </summary>
		protected virtual bool CheckSpecialWorkDemands(WorkLocationInfo locInfo, ActivityTypeEnum actType)
		{
			return true;
		}
		/// <summary>
		/// Returns false only when the end date is reached, after dropping and invalidating the
		/// work location; otherwise true. First TruckManager is told the vehicle is Free and may
		/// return work chosen for it; if it does not, the vehicle searches for work by type. With
		/// no work found, the vehicle releases its traffic section and either becomes
		/// ResUnavailable, moves to an idle or precedence location, or waits on IdleOL until
		/// ordered.
		/// </summary>
		private bool PerformIdleLogic()
		{
			// Travel choice 1 - The vehicle's master truck wants to travel somewhere and the shovel (slave) can work there
			WorkLocationInfo wkInfo = Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Free, 0);

			// Travel choice 2 - Look for work normally
			if (wkInfo == null)
			{
				// Haul trucks and cement trucks get work only through TruckManager and never
				// search here; a D10 searches with the third argument true, other types with
				// false.
				switch (TheVehicle.Type)
				{
					case MineVehicle.VehicleTypeEnum.EmptyHaulTruck:
					case MineVehicle.VehicleTypeEnum.OreHaulTruck:
					case MineVehicle.VehicleTypeEnum.WasteHaulTruck:
					case MineVehicle.VehicleTypeEnum.CementTruck:
						break;
					case MineVehicle.VehicleTypeEnum.D10:
						wkInfo = Simulator.Instance.Works.Look4Work(this, true, true);
						break;
					default:
						wkInfo = Simulator.Instance.Works.Look4Work(this, true, false);
						break;
				}
			}

			if (EndDateReached)
			{
				if (workLocation != null)
				{
					workLocation.Loc.CheckAndInvalidateActivity(workLocation.Activity, ID);
					workLocation = null;
				}
				return false;
			}
			if (wkInfo == null)
			{
				ReleaseSectionForTrafficMode();
				if (ResourceShortage)
				{
					ChangeState(ObjectStateEnum.ResUnavailable, false);
				}
				else
				{
					ObjectStateEnum nextState = ObjectStateEnum.Initializing;
					if (ResourcePoolRequirements != null)
						ResourcePoolRequirements.ReleaseResources(this, false, false);
					// Only a vehicle holding no locks moves or goes idle here; a locked vehicle
					// just waits on IdleOL in the else branch below.
					if (LockList.Count == 0)
					{
						LongPauseLength = true;
						// Vehicles with their own work go to WaitForMatches without moving or
						// waiting in this method.
						if (ShallPerformVehicleSpecificWork)
						{
							ChangeState(ObjectStateEnum.WaitForMatches, false);
						}
						else
						{
							BaseLocation closestLocation = null;
							FoundLocationInfo closestLocationInfo = null;
							DestinationInfoList searchedLocs = null;
							MineSection closestSection = null;
							// IN case a truck was stopped for traffic, then hurry up and go back to it
							if ((LastSectionTravelledOn != null) && LastSectionTravelledOn.MeetingModeForVehicles == MeetingModeEnum.Precedence
								&& (LastSectionTravelledOn.TrafficStatusShared.CurrentVehicle == this))
							{
								closestLocationInfo = Simulator.Instance.Layout.FindClosestLocation(currentLocation, DestinationEnum.PrecedenceSectionWait, null, null, 0, true, -1, null, ref searchedLocs);
								closestLocation = closestLocationInfo.FoundLocation;
								closestSection = closestLocationInfo.FoundSection;
							}
							// A move is considered if a precedence wait location was found, or the
							// vehicle is not at an HP, meeting location, cement station or
							// backfill plant.
							if (closestLocation != null
								|| (CurrentLocation.Type != BaseLocation.LocationTypeEnum.HP && CurrentLocation.Type != BaseLocation.LocationTypeEnum.MeetingLocation
								&& CurrentLocation.Type != BaseLocation.LocationTypeEnum.CementStation && CurrentLocation.Type != BaseLocation.LocationTypeEnum.BackFillPlant))
							{
								// Without a precedence target, and unless the setting says to idle
								// in place, the configured IdleLocation is used; otherwise the
								// nearest idle location is searched, except from a Recipient,
								// WorkShop or BackFillPlant.
								if (closestLocation == null && !Simulator.Instance.Settings.PerformIdleAtCurrentLocation)
								{

									if (IdleLocation != null)
									{
										closestLocation = IdleLocation;
									}
									else if (CurrentLocation.Type != BaseLocation.LocationTypeEnum.Recipient && CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop && CurrentLocation.Type != BaseLocation.LocationTypeEnum.BackFillPlant)
									{
										closestLocationInfo = Simulator.Instance.Layout.FindClosestLocation(CurrentLocation, DestinationEnum.IdleLocation, null, null, 0, true, -1, null, ref searchedLocs);
										closestLocation = closestLocationInfo.FoundLocation;
									}
									if (closestLocationInfo != null)
										closestSection = closestLocationInfo.FoundSection;
								}
								if (closestLocation != null)
								{
									// The vehicle travels only if the target differs from its
									// location and either an IdleLocation is configured, no
									// section was found, or the found section's distance is under
									// 200. Example: a searched idle location whose section
									// distance is 350, with no IdleLocation set, leaves the
									// vehicle where it is. VehicleLocked is true only during that
									// travel.
									if (closestLocation.ID != CurrentLocation.ID && ((IdleLocation != null) || closestSection == null || closestSection.Distance < 200))
									{
										VehicleLocked = true;
										Travel(closestLocation, null, false);
										VehicleLocked = false;

										// Initializing serves as the no-next-state value; if
										// travel left no next state, the vehicle looks for work
										// again.
										nextState = GetNextState(false);
										if (nextState == ObjectStateEnum.Initializing)
										{
											wkInfo = Simulator.Instance.Works.Look4Work(this, true, true);
										}
										else
										{
											// If it will travel on and a work lock for its work
											// location already exists, a work lock is added again.
											if ((nextState == ObjectStateEnum.Traveling)
												&& LockList.HasLockForWork(workLocation, null, LockInfoList.WorkLockTypesEnum.Both))
											{
												LockList.AddLock(this, workLocation, LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
											}
											if (nextState != ObjectStateEnum.Traveling && NextState.Contains(ObjectStateEnum.Traveling))
											{
												// If we won't travel on, but a travel is still pending,
												// we call ActivityDone for the given location
												WorkLocation.Loc.ActivityDone(this, TheVehicle.MasterVehicle != ObjectTypeEnum.Truck, ID, WorkLocation.Activity);
												LockList.RemoveLock(workLocation, LockInfo.LockTypeEnum.Work);
												WorkLocation.Loc.CheckAndInvalidateActivity(WorkLocation.Activity, ID);
											}
										}
									}
								}
							}
							// IN case a truck was stopped for traffic, then hurry up and go back to it
							if ((LastSectionTravelledOn != null) && LastSectionTravelledOn.MeetingModeForVehicles == MeetingModeEnum.Precedence
								&& (LastSectionTravelledOn.TrafficStatusShared.CurrentVehicle == this))
							{
								// Gives up the precedence slot on the last section: the current
								// vehicle and its list time are reset, and the first waiting
								// vehicle is woken.
								LastSectionTravelledOn.TrafficStatusShared.CurrentVehicle = null;
								LastSectionTravelledOn.TrafficStatusShared.TimeAtList = 0;
								if (LastSectionTravelledOn.TrafficStatusShared.WaitingVehicles.Count > 0)
								{
									LastSectionTravelledOn.TrafficStatusShared.WaitingVehicles[0].IdleOL.Order();
								}
							}
							// With still no next state, the vehicle waits on IdleOL; the two Idle
							// 3D events, 0.0 and 1, mark the start and end of the wait.
							nextState = GetNextState(false);
							if (nextState == ObjectStateEnum.Initializing)
							{
								if (Simulator.Instance.Does3DEngineExist)
									Add3DEvent(SimEvent.SimEventEnum.Idle, 0.0, Guid.Empty, Guid.Empty);
								IdleOL.Wait(this);
								if (Simulator.Instance.Does3DEngineExist)
									Add3DEvent(SimEvent.SimEventEnum.Idle, 1, Guid.Empty, Guid.Empty);
							}
							else
							{
								nextState = ObjectStateEnum.Initializing;		// Reset
								if (IdleOL.BackOrder > 0)
								{
									// Make sure no walk-aways steals the work from the active one,
									// or write ActivityDone logic in CheckForWork
									IdleOL.ClearBackOrder();
								}
							}
							VehicleLocked = false;
						}
					}
					else // Vehicle is locked, can't work now
					{
						// Same wait as above, for a vehicle that holds locks.
						if (Simulator.Instance.Does3DEngineExist)
							Add3DEvent(SimEvent.SimEventEnum.Idle, 0.0, Guid.Empty, Guid.Empty);
						IdleOL.Wait(this);
						if (Simulator.Instance.Does3DEngineExist)
							Add3DEvent(SimEvent.SimEventEnum.Idle, 1, Guid.Empty, Guid.Empty);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Sets the Break sub-state and tells TruckManager the vehicle will be free after the break
		/// length. It then holds until AccumulatedBreakTime is used up, records the break in the
		/// statistics and logs it. General availability is paused and resumed only for AtBreak, not
		/// for an operator break.
		/// </summary>
		private void PerformBreakLogic()
		{
			if (SubState != VehicleSubStateEnum.Break)
				ChangeSubState(VehicleSubStateEnum.Break);

			ReleaseSectionForTrafficMode();
			Simulator.Instance.TruckManager.VehicleNonAvailableStateChanged(this);
			if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None) &&
				(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.ShiftChanges) != 0)
			{
				if (Simulator.DebugFilters.ShallDebugVehicle(this))
					Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} starts a break. Accumulated break time:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, CurrentShiftStatus.AccumulatedBreakTime);
			}
			Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.ToBeFree, CurrentShiftStatus.LastEvent.BreakLength);
			double orgTime = -1;

			SequenceObject seqObj = null;
			// seqObj exists only at Ext1 or above, and the block that completes it uses the same
			// test. Operator breaks use the meal break id, other breaks the off-shift id.
			if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
				seqObj = new SequenceObject(Simulator.Instance.CurrentSimulationTime, 0,
				-1, -1, ActivityTypeEnum.Break, State == ObjectStateEnum.AtOperatorBreak ? SequenceObject.MealbreakId : SequenceObject.OffShiftId,
				null);
			double realTime = 0;
			if (GeneralAvailabilityLogic != null)
			{
				if (State == ObjectStateEnum.AtBreak)
				{
					GeneralAvailabilityLogic.Pause();
				}
			}
			if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
			{
				// For meal and shift boundary events the original event time is kept as metadata.
				// If DoNotStartWorkBefore is nonzero and equal to that time, the time becomes 0,
				// and the setting is cleared in every case. Example: both 3600 give metadata "0";
				// 7200 against 3600 leaves 3600.
				if (CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.Meal ||
					CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.BackFromMeal || CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.EndOfShift ||
					CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.BeginningOfShift)
				{
					orgTime = CurrentShiftStatus.LastEvent.OriginalEventTime;
					if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.DoNotStartWorkBefore != 0)
					{
						double tmp = orgTime;
						if (orgTime == TheVehicle.StartSettings.DoNotStartWorkBefore)
						{
							tmp = orgTime - TheVehicle.StartSettings.DoNotStartWorkBefore;
						}
						TheVehicle.StartSettings.DoNotStartWorkBefore = 0;
						orgTime = tmp;
					}
				}
			}
			Simulator.Instance.ShiftProcess.StartBreak(CurrentShiftStatus);
			bool firstTurn = true;
			// The reason we don't want to hold before setting AccumulatedBreakTime to ZERO is that while we're on break
			// we don't really want to calculate break time, we already know how long the break is
			// If we want to log the vehicle days to work and those sums up to less than the vehicle hours worked
			// it's because of this wrong break storage  
			do
			{
				// On the first pass, for these event types or a zero break time, the vehicle waits
				// on IdleOL instead of holding. The continue jumps to the loop test, so the loop
				// ends unless the break time became positive meanwhile.
				if (firstTurn)
				{
					if (CurrentShiftStatus.AccumulatedBreakTime == 0 ||
						CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.EndOfShift
						|| CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.BeginningOfShift ||
						CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.Meal ||
						CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.BackFromMeal ||
						CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.HistoryBreak)
					{
						IdleOL.Wait(this);
						firstTurn = false;
						continue;
					}
				}
				// Holds for the remaining break time, then subtracts the time that actually
				// passed, so a vehicle woken early holds again for the rest. Example: 300 s left
				// and woken after 120 s leaves 180 s. Rounding to 0.1 turns small floating residue
				// into 0 so the loop can end.
				realTime = Scheduler.scheduler().CurrentTime();
				CurrentShiftStatus.AccumulatedBreakTime = Math.Round(CurrentShiftStatus.AccumulatedBreakTime, 1);
				base.Hold(CurrentShiftStatus.AccumulatedBreakTime);
				// We might have been awakened from another vehicles walkaway-order with which I cannot match
				// so break the break if I died before my break was over
				CurrentShiftStatus.AccumulatedBreakTime -= Simulator.Instance.CurrentSimulationTime - realTime;
				CurrentShiftStatus.AccumulatedBreakTime = Math.Round(CurrentShiftStatus.AccumulatedBreakTime, 1);
			} while (CurrentShiftStatus.AccumulatedBreakTime > 0);
			LongPauseLength = true;		// Finish movement on another occations
			lastActivityDone = null;

			// Resumes general availability only if the state is still AtBreak, matching the pause
			// condition.
			if (GeneralAvailabilityLogic != null)
			{
				if (State == ObjectStateEnum.AtBreak)
				{
					GeneralAvailabilityLogic.Continue();
				}
			}
			if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
			{
				seqObj.EndTime = Simulator.Instance.CurrentSimulationTime;
				if (orgTime >= 0)
				{
					seqObj.MetaData = orgTime.ToString();
				}
				TheVehicle.StatisticsBreaks.Add(seqObj);
			}
			if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None) &&
				(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.ShiftChanges) != 0)
			{
				if (Simulator.DebugFilters.ShallDebugVehicle(this))
					Simulator._logger.InfoFormat("-Time:{0}; Vehicle {1} stops a break", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name);
			}
		}
		/// <summary>
		/// Sets the Break sub-state and tells TruckManager the vehicle will be free after all
		/// undone PM time. It moves toward a workshop, or to the closest valid intersection when
		/// none exists. It returns early whenever a next state is pending after travel. PM starts
		/// only if some PM is waiting and the next state is not a break.
		/// </summary>
		void PerformPMLogic()
		{
			if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None) &&
				(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.PM) != 0)
			{
				if (Simulator.DebugFilters.ShallDebugVehicle(this))
					Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} shall start PM", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name);
			}
			if (SubState != VehicleSubStateEnum.Break)
				ChangeSubState(VehicleSubStateEnum.Break);

			Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.ToBeFree, PMscheduleProcess.TotalTimeForAllUndonePM);
			Simulator.Instance.TruckManager.VehicleNonAvailableStateChanged(this);
			ObjectStateEnum nextState = ObjectStateEnum.Initializing;

			if (CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop)
			{
				// PM process is a complex process
				// If we have a choice of arriving to a workshop, then go to that workshop
				// If we're already at the workshop, then operate on
				// If we can't find any workshop then try to reach the HP on our current section
				// If we can't the close intersection, then by all means do PM on where you are
				MineLocation workShopLoc = null;
				// The found workshop is cast to MineLocation, so FindLocation must return one or
				// null.
				workShopLoc = (MineLocation)Simulator.Instance.Layout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, false);
				if (workShopLoc != null)
				{
					Travel(workShopLoc, null, false);

					nextState = GetNextState(false);
					if (nextState != ObjectStateEnum.Initializing)
					{
						return;
					}
				}
				else
				{
					if ((CurrentLocation.Type != BaseLocation.LocationTypeEnum.HP) &&
						(((MineLocation)CurrentLocation).ClosestValidIntersection != null))
					{
						Travel(((MineLocation)CurrentLocation).ClosestValidIntersection.Intersection, null, false);
					}
				}
			}
			// The vehicle may still be away from a workshop, after reaching an intersection or
			// finding none, so a second attempt is made before PM starts.
			nextState = GetNextState(false);
			// A pending operator break or break takes priority; PM is then not started here.
			if (PMscheduleProcess.NumberOfPMwaiting > 0 && nextState != ObjectStateEnum.AtOperatorBreak && nextState != ObjectStateEnum.AtBreak)
			{
				MineLocation workShopLoc = null;
				MineLayout mLayout = Simulator.Instance.Layout;
				if (CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop)
				{
					workShopLoc = (MineLocation)mLayout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, false);
					if (workShopLoc != null)
					{
						Travel(workShopLoc, null, false);

						nextState = GetNextState(false);
						if (nextState != ObjectStateEnum.Initializing)
						{
							return;
						}
					}
				}
				LongPauseLength = true;
				PMscheduleProcess.Start2DoPM(this);
			}
			lastActivityDone = null;
			if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None) &&
				(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.PM) != 0)
			{
				if (Simulator.DebugFilters.ShallDebugVehicle(this))
					Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} done doing PM. Total time:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name,
						Simulator.Instance.CurrentSimulationTime - LastStatisticsTime);
			}
		}

		/// <summary>
		/// Every path reports the vehicle as Busy to TruckManager. Without resource pool
		/// requirements, or when their reservation succeeds, the vehicle does its specific work and
		/// takes a long pause. A failed reservation removes its work lock, clears
		/// WorkAssignedWhenIdle if a truck activity can run at the work location now, and sets
		/// ResUnavailable.
		/// </summary>
		void PerformVehicleSpecificLogic()
		{
			if (ResourcePoolRequirements != null)
			{
				if (ResourcePoolRequirements.ReserveResources(null, this, true))
				{
					Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
					VehicleSpecificWork();
					LongPauseLength = true;
				}
				else
				{
					Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
					if (WorkLocation != null)
					{
						LockList.RemoveLock(workLocation, LockInfo.LockTypeEnum.Work);
						if (CanPerformActivityNow(workLocation.Production, ActivityTypeEnum.Activity, ObjectTypeEnum.Truck))
						{
							WorkAssignedWhenIdle = false;
						}
					}
					ChangeState(ObjectStateEnum.ResUnavailable, false);
				}
			}
			else
			{
				Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.Busy, 0);
				VehicleSpecificWork();
				LongPauseLength = true;
			}
		}

	}
}
