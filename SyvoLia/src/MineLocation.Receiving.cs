using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using SyvoLia.Baseclasses;

using SimCore;

namespace SyvoLia.Baseclasses
{
	public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, IDependentObject, ISimulationLocationForPlugin
	{
		protected void PrepareForBackfill(ActivityStatus actStat, Int64 totalKilosToFill)
		{
			this.AllowedRockTypeToRecieve[(int) RockTypeEnum.Backfill] = true;
			// The switch reads the method from currentActivityStatus, not from actStat; the two
			// are assumed to describe the same backfill activity.
			switch((BackfillMethodEnum) this.currentActivityStatus.TheActivity.Value)
			{
				case BackfillMethodEnum.PassiveLocation:
					System.Boolean foundBackfillSource = false;

					// Waste is the only thing that we backfill so set areVehicleNeeded to false
					this.currentActivityStatus.TheActivity.AreVehiclesNeeded = false;

					MineLayout layout = Simulator.Instance.Layout;
					System.Collections.Generic.List<BaseLocation> backfillPlants = layout.FindLocations(LocationTypeEnum.BackFillPlant);
					// This loop only exits once a free plant accepts the fill request. Until then
					// the process blocks in olLogic.Wait, and while it has dependent masters it is
					// woken again only when their count changes.
					while (!foundBackfillSource)
					{
						// If we have some backfill plants on our site
						if (backfillPlants != null)
						{
							// This collects the plants that could auto-fill us but are busy. It is
							// cleared once a free plant is found, so no BecomeFree trigger is left
							// registered on the busy ones.
							System.Collections.Generic.List<MineLocation> noAutoBackfillPlant = new System.Collections.Generic.List<MineLocation>();
							Int32 i;

							for (i = 0; i < backfillPlants.Count; i++)
							{
								// A plant that cannot auto-fill this location is skipped entirely.
								// If no plant qualifies, the loop below waits forever unless some
								// other change adds a dependent master.
								if (((IBackfillPlantLocation) backfillPlants[i]).CanAutoBackfillLocation(this))
								{
									if (((IBackfillPlantLocation) backfillPlants[i]).IsFree)
									{
										noAutoBackfillPlant.Clear();

										((IBackfillPlantLocation) backfillPlants[i]).RequestAutomaticFill(totalKilosToFill, (IBackfillRecipient) this);
										foundBackfillSource = true;

                                        break;
                                    }
                                    else
										noAutoBackfillPlant.Add((MineLocation) backfillPlants[i]);
								}
							}

							// This part is only executed if we didn't auto backfill the dest.
							if (noAutoBackfillPlant.Count > 0)
							{
								for (i = 0; i < noAutoBackfillPlant.Count; i++)
								{
									// Each busy plant gets a trigger that fires AutoCommenceCycle
									// when it becomes free, and that is what wakes the wait below.
									// If two plants both trigger, two commence cycles can arrive.
									noAutoBackfillPlant[i].AddDependentSlaveObject(this, null, TriggerOnEnum.BecomeFree,
																				   LinkActionTypeEnum.AutoCommenceCycle,
																				   ModifyDependentEnum.OnlyTrigger, 0);
								}
							}
						}

						// If not set to backfilling yet so wait for a plant to get free
						if (!foundBackfillSource)
						{
							// Two other locations could get set as dependent slaves to this one for auto commencing (Both will
							// do cycle so we will get two commence cycles. We don't want that!

							if (this.DependentMasterObjects != null)
							{
								// Wait until somebody else process us ready again
								Int32 count = this.DependentMasterObjects.Count;
								// The wait compares against the master count taken before waiting,
								// so it keeps waiting through wakeups that did not add or remove a
								// master.
								while(count == this.DependentMasterObjects.Count)
								{
									this.InternalMode = InternalModeEnum.WaitingForOtherLocation;
									olLogic.Wait(this);
								}
							}
							else
							{
								this.InternalMode = InternalModeEnum.WaitingForOtherLocation;
								olLogic.Wait(this);
							}
						}
						else
						{
							// The backfill has been requested, so the activity starts right away.
							// The foundBackfillSource flag then ends the outer loop.
							this.BeginActivity(false, Guid.Empty, null);
						}
					}
					break;

				case BackfillMethodEnum.DumpOnlyWaste:
					// Waste-only backfill needs no plant, so the activity is reported finished at
					// once.
					this.ActivityDone(this, true, Guid.Empty, currentActivityStatus);
					break;
			}

			// We have used the backfilled rock to complete our operation
			if (actStat.ActivityFinished)
			{
				this.AllowedRockTypeToRecieve[(int) RockTypeEnum.Backfill] = false;
			}
		}
		
		protected virtual void DisabledDateReached(Object obj)
		{
		}
		
		protected DateTime [] GetNextNonAvailablePeriod(DateTime now)
		{
			return this.PlannedPeriodsNotAvailable.GetNextAppointmentTime(now);
		}
		
		protected virtual void NonAvailablePeriodStarts(Object obj)
		{
			this.PlannedNonAvailablePeriodOngoing = true;
			this.AvailableForWork = false;

            // obj is the period pair obtained from GetNextNonAvailablePeriod: index 0 is the start
            // and index 1 is the end. The end wait is scheduled as seconds from now until index 1.
            DateTime[] periodDates = (DateTime[])obj;

            Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, (UInt32)WaitIdent.WAITIDENT_PLANNEDNONAVAILABLE, this.NonAvailablePeriodEnds,
                                                               periodDates, 
                                                               (periodDates[1] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
		}

		protected virtual void NonAvailablePeriodEnds(Object obj)
		{
			this.PlannedNonAvailablePeriodOngoing = false;
			this.AvailableForWork = true;

			// Each period end schedules the next start, so planned periods form a chain of waits.
			// When no period follows, the schedule is dropped and the chain stops.
			DateTime[] nextPeriod = GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);
			if (nextPeriod != null)
			{
				this.NextNonAvailableInfo.SetNextPeriod(nextPeriod);

                Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, (UInt32)WaitIdent.WAITIDENT_PLANNEDNONAVAILABLE, this.NonAvailablePeriodStarts, 
                                                                   nextPeriod, (nextPeriod[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
			}
			else
			{
				this.PlannedPeriodsNotAvailable = null;
			}
		}

		protected void InitializeActivityStatus(ActivityStatus actStat, StartState startState)
		{
			// If we got progress it is more than 100% from our wakeup call
			if (startState.ActivityProgress > 100)
			{
				// Calculate what phase we are now at
				actStat.CurrentPhase = (Byte) ((startState.ActivityProgress/100) + 1);

				// Adjust progress to pro phase
				startState.ActivityProgress = (short)(startState.ActivityProgress%100);

				// If this is more than former phases in the activity it is done
				if (actStat.CurrentPhase > actStat.TheActivity.Phases)
				{
					// ForceDone is called here, and the type switch below may call it again; it
					// has to tolerate being called twice.
					actStat.ForceDone();
				}

				if (actStat.CurrentPhase > 1)
				{
					switch (actStat.TheActivity.Type)
					{
						case ActivityTypeEnum.Loading:
							// On loading we only got one time iteration. If progress > 0 this means that we are ready.
							break;

						// An operation cycle pass has a single phase, so any later phase means it
						// is done.
						case ActivityTypeEnum.OperationCyclePass:
                            actStat.ForceDone();
							break;

						case ActivityTypeEnum.Dumping:
						case ActivityTypeEnum.LoadingTransport:
							// On dumping deep dump is only done in second iteration. If this iteration is not ready we are ready
							if(actStat.CurrentPhase == 2  && actStat.TheActivity.ExtraTime > 0)
							{
								actStat.ForceDone();
							}
							break;

						case ActivityTypeEnum.Backfill:
							// On backfill mudding is only done in third iteration. If this iteration is not ready we are ready
							if(actStat.CurrentPhase == 3 && actStat.TheActivity.ExtraTime > 0)
							{
								actStat.ForceDone();
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// This method checks each and everyone of our known destinations for there availability start where we be can most effective utilization
		/// </summary>
		/// <param name="rock">The rock to carry</param>
		/// <param name="newAvailableLocation">A new available location, null if all possibilities (Except for explorer) should be considered</param>
		/// <returns>If we got a destination or not</returns>
		private FoundDestinationInfo CheckSavedDestionations(RockInfo rock, MineLocation newAvailableLocation, out List<TransportEvent> transportEvents)
		{
			// transportEvents stays null unless analysis collection is on. Every use below is
			// guarded by the same setting.
			transportEvents = null;
			if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
			{
				transportEvents = new List<TransportEvent>();
			}

			if ((this.Destinations != null) && (this.Destinations.Count > 0))
			{
				TransportEvent te = null;

				Int32 maxAlternatives;
				Int32 i;
				Int32 j;
				Int32 newDestIndex = -1;
				if (newAvailableLocation != null)
				{
					// If the newly available location is not one of our known destinations,
					// nothing changes for this rock, so the check stops early.
					if ((newDestIndex = this.Destinations.FindIndex(newAvailableLocation.ID)) < 0)
					{
						return null;
					}
				}

				DestinationInfo di = null;
				DestinationCheckInfo dci = null;
				MineLayout layout = Simulator.Instance.Layout;

				LoadingTransportInfo ltInfo = null;
				TransportDestinationStatus result = TransportDestinationStatus.No;
				// Alternatives are tried in order of their index, and the first valid one wins.
				// The order of the LTInfo alternatives is therefore the transport priority.
				for (maxAlternatives = this.ActivityCycleStatus.LoadingAndTransportActivity.TheActivity.LTInfo
						.GetAlternatives(rock.RockType), i = 0; i < maxAlternatives; i++)
				{
					ltInfo = this.ActivityCycleStatus.LoadingAndTransportActivity.TheActivity.LTInfo[i, rock.RockType];

					switch ((Int32)ltInfo.TransportDestinationType)
					{
						// A destination type of -1 marks an unused alternative slot.
						case -1:
							continue;

						// In this case the destination is fixed by ID. The cached index is used
						// only when it refers to that same destination.
						case 0: // One alternative to get distance to.
							// Use the index of our teste oriface save the result else find it
							if (newDestIndex >= 0)
							{
								di = this.Destinations[newDestIndex];
								if (di.Destination.ID != ltInfo.TransportDestinationID)
								{
									// We must find the new one
									di = this.Destinations.Find(ltInfo.TransportDestinationID);
								}
							}
							else
							{
								di = this.Destinations.Find(ltInfo.TransportDestinationID);
							}

							// Must have a free truck loading location
							if ((Int32) ltInfo.TruckLoadingLocationType != -1)
							{
								// Truck loading types -12 and -13 register a MeetingPointAvailable
								// wait. EventTriggered later retries SetTransportDestination when
								// that event fires.
								if (((Int32) ltInfo.TruckLoadingLocationType == -12) ||
									((Int32) ltInfo.TruckLoadingLocationType == -13))
								{
									Simulator.Instance.Layout.WaitForEvent(this,
										MineLayout.WaitEventTypeEnum.MeetingPointAvailable);
								}

								// First 
								if (this.ActivityCycleStatus.LoadingAndTransportActivity.GetTruckLoadLocation(ltInfo, this, ltInfo.Alternative,
									rock) == null)
								{
									continue;
								}
							}

							if ((di != null) &&
								((result = layout.IsDestinationValid(di.Destination, rock, this.Area, ltInfo, WorkAreaType, ref dci)) == TransportDestinationStatus.Yes))
							{
								// See if we need to get the distance from an explorer
								if (di.DestinationInfoType != DestinationInfo.DestinationInfoTypeEnum.KnownDistance)
								{
									// The route is searched for here, and a new one may be
									// created. A found distance is cached, and the entry is
									// re-inserted so the sorted list reflects it.
									MineSection mineSection = Simulator.Instance.Layout.FindWithCreateRouteBetween(this,
										di.Destination, true);

									if (mineSection != null)
									{
										// Save in our table
										di.Distance = mineSection.Distance;

										// Remove from list and then insert again in the right place in the list
										this.Destinations.Remove(di);
										di.DestinationInfoType = DestinationInfo.DestinationInfoTypeEnum.KnownDistance;
										this.Destinations.Insert(di, rock.RockType, 0);
									}
									// Still not known. Wait for a route to be found.
									else
									{
										// We need an explorer so return this value
										return new FoundDestinationInfo(di.Destination, true);
									}
								}

								return new FoundDestinationInfo(di.Destination, ltInfo.Alternative,
									di.GetSlaveVehiclesNeeded(rock.RockType, ltInfo.Alternative));
							}

							// Register why the destination couldn't be used
							if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
							{
								// When there is no destination entry, the event is recorded
								// against the last good destination instead. Only one event is
								// kept per destination ID.
								Guid lastDestId = di != null ? di.Destination.id
									: (lastGoodTransportDestination != null ? lastGoodTransportDestination.id : Guid.Empty);
								if ((lastDestId != Guid.Empty) &&
									(transportEvents.Find(t => t.DestinationId == lastDestId) == null))
								{
									te = new TransportEvent(Simulator.Instance.CurrentSimulationTime, lastDestId, result);
									transportEvents.Add(te);
								}
							}
							break;

						default:
							// Every other type scans all known destinations in list order, which
							// is kept sorted by Insert, and skips those already tested as not
							// possible.
							for (j = 0; j < this.Destinations.Count; j++)
							{
								di = this.Destinations[j];

								// If this alternative isn't tested
								if (di.GetState(rock.RockType, ltInfo.Alternative) !=
									DestinationInfo.StateEnum.TestedAndNotPossible)
								{
									// Must have a free truck loading location
									if ((Int32) ltInfo.TruckLoadingLocationType != -1)
									{
										if (((Int32) ltInfo.TruckLoadingLocationType == -12) ||
											((Int32) ltInfo.TruckLoadingLocationType == -13))
										{
											Simulator.Instance.Layout.WaitForEvent(this,
												MineLayout.WaitEventTypeEnum.MeetingPointAvailable);
										}

										// First 
										if (this.ActivityCycleStatus.LoadingAndTransportActivity.GetTruckLoadLocation(ltInfo,
											this, ltInfo.Alternative, rock) == null)
										{
											continue;
										}
									}

									// Test new Destination
									if ((result = layout.IsDestinationValid(di.Destination, rock, this.Area, ltInfo, WorkAreaType, ref dci)) ==
										TransportDestinationStatus.Yes)
									{
										if (di.DestinationInfoType != DestinationInfo.DestinationInfoTypeEnum.KnownDistance)
										{
											// A valid destination whose distance is not yet known
											// needs an explorer before it can be used.
											return new FoundDestinationInfo(Destinations[j].Destination, true);
										}
										else
										{
											return new FoundDestinationInfo(Destinations[j].Destination, ltInfo.Alternative,
												Destinations[j].GetSlaveVehiclesNeeded(rock.RockType, ltInfo.Alternative));
										}
									}
									else if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation && 
											 ((transportEvents.Find(t => t.DestinationId == di.Destination.id) == null)))
									{
										te = new TransportEvent(Simulator.Instance.CurrentSimulationTime, di.Destination.id, result);
										transportEvents.Add(te);
									}
								}
								else if ((newAvailableLocation != null) && (di.Destination == newAvailableLocation))
								{
									// The new location was already tested as not possible for this
									// alternative. It is returned with false instead of being
									// tested again.
									return new FoundDestinationInfo(newAvailableLocation, false);
								}
							}

							break;
					}
				}
			}

			return null;
		}

		private void ProcessTestedDestinations(DestinationInfoList list, RockTypeEnum rockType)
		{
			DestinationInfo.StateEnum state;
			Int32 alternative = 0;
			if (this.Destinations == null)
			{
				this.Destinations = new DestinationInfoList();
			}

			for (Int32 i = 0; i < list.Count; i++)
			{
				// Each possible alternative of a destination is inserted on its own, so one
				// destination can appear once per alternative.
				for (alternative = 0; alternative < list[i].maxAlternatives[(Int32) rockType]; alternative++)
				{
					state = list[i].GetState(rockType, alternative);

					// If this destination is possible add to sorted list
					if (state != DestinationInfo.StateEnum.TestedAndNotPossible)
					{
						this.Destinations.Insert(list[i], rockType, alternative);
					}
					else
					{
						// If not known destination we should see if we have this in our list because then we must know some more 
						if ((list[i].DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance) &&
							!this.Destinations.Contains(list[i].Destination))
						{
							this.Destinations.Insert(list[i], rockType, alternative);
							break;
						}
					}
				}
			}
		}

		protected void CleanUpWhenDone()
		{
			// Remove all locks for this location
			RemoveAllLocksForLocation1();

			// If this location is waiting for work for deallocated etc.
			// Remove from work otherwise we will have unused objects refered
			Simulator.Instance.Works.RemoveLocation(this, null);
		}

		private void LoadSpotAvailabilityTriggered(Object data, Boolean available)
		{
			Int32 spot = (Int32) data;
			this.LoadSpotStatusInfo[spot].Available = available;

			if (this.currentActivityStatus.CurrentTransportMethod == TransportMethodEnum.BoundedTransport)
			{
				if (available)
				{
					this.LoadSpotStatusInfo[spot].UtilizationData.StartIdle();

					// If this is the new available location recieve as see if we should move out for next activity
					if (this.LoadSpotStatusInfo.AvailableLoadSpots == 1)
					{
						Simulator.Instance.Works.AddLocation(this, currentActivityStatus, currentWorkCyclesDone, true, false, false);
					}
					else
					{
						Simulator.Instance.Works.TriggerWorkSearch(true, false);
					}
				}
				else
				{
					this.LoadSpotStatusInfo[spot].UtilizationData.StartUnavailable();

					// Each vehicle holding a reservation on a spot that has become unavailable is
					// woken so it can react.
					for (Int32 i = 0; i < this.LoadSpotStatusInfo[spot].Reserved; i++)
					{
						this.WaitList.Order(this.LoadSpotStatusInfo[spot].ReservedBy[i]);
					}

					// Could be that we don't have a load spot anymore
					if (this.LoadSpotStatusInfo.AvailableLoadSpots == 0)
					{
						Simulator.Instance.Works.RemoveLocation(this, null);
					}
				}

				// If we are towards this method and available or not is the loader that is matched for vehicle calc pr load spot
				if (this.currentActivityStatus.CurrentTransportAlternative >= 0)
				{
					// The vehicles needed scale with the spots available. For example, a need of 2
					// per spot with 3 spots gives 6.
					this.currentActivityStatus.SetSlaveVehiclesNeeded(this.currentActivityStatus.CurrentTransportAlternative, 
																	  this.LoadSpotStatusInfo.GetVehicleNeeds(this.currentActivityStatus.CurrentTransportAlternative, this.currentActivityStatus.LTStatus.CurrentTransportRock.RockType) *
																	  this.LoadSpotStatusInfo.AvailableLoadSpots, 
																	  this.currentActivityStatus.LTStatus.CurrentTransportRock);
				}
			}
		}

		void AllowNoRock()
		{
			for (int i = 0; i < this.AllowedRockTypeToRecieve.Length; i++)
			{
				this.AllowedRockTypeToRecieve[i] = false;
			}
		}

		/// <summary>
		/// This method is used to find the loading spot on this location that a given
		/// vehicle should use.
		/// </summary>
		/// <param name="vehicle">The vehicle that should get a load spot reserved</param>
		/// <param name="actStat">The activity status of the loading</param>
		/// <returns>The reserved load spot status, null if no load spot could be reserved</returns>
		private LoadDumpSpotReservationStatus ReserveLoadSpot(MineVehicleProcess vehicle, ActivityStatus actStat)
		{
			// Reservations are refused when the location is invalid, has no transport destination
			// and no work info, or is busy being reserved or unloading.
			if (this.Invalid || ((this.TransportDestination == null) && (actStat.WorkLocationInfo == null)) ||
				(this.State == LocationStateEnum.Reserved) ||
				(this.State == LocationStateEnum.Unloading))
			{
				return null;
			}

			// If unlimited return 0, no more checking is needed
			if (this.LocationData.LocationLoadingParameters.UnlimitedLoadSpots || 
				(this.LocationData.LocationLoadingParameters.LoadSpots < 0))
			{
				return new LoadDumpSpotReservationStatus(0, true);
			}
			
			// Solve this with LINQ
			List<LoadDumpSpotStatus> spots = this.LoadSpotStatusInfo.Where(l => l.Available).OrderBy(l => l.Reserved)
							.ToList();
			if (spots != null)
			{
				if (spots.Count > 0)
				{
					LoadDumpSpotStatus s = spots[0];
					s.Reserve(vehicle);
					return new LoadDumpSpotReservationStatus(this.LoadSpotStatusInfo.IndexOf(s), 
														     s.CanVehicleCommenceLoading(vehicle));
				}
			}

			return null;
		}

		private void ReleaseLoadSpot(Int32 spot, MineVehicleProcess veh)
		{
			// A spot index exists only when LoadSpots > 0. Unlimited reservations use spot 0 and
			// keep no list, so releasing one does nothing.
			if (this.LocationData.LocationLoadingParameters.LoadSpots > 0)
			{
				if (this.LoadSpotStatusInfo[spot].Reserved > 0)
				{
					if (veh == null)
					{
						// Wake up the next one then release the one at the front
						this.LoadSpotStatusInfo[spot].ReservedBy.RemoveAt(0);
						if (this.LoadSpotStatusInfo[spot].ReservedBy.Count > 0)
						{
							this.WaitList.Order(this.LoadSpotStatusInfo[spot].ReservedBy[0]);
						}
					}
					else
					{
						this.LoadSpotStatusInfo[spot].ReservedBy.Remove(veh);
					}
				}
			}
		}

		private void TimeoutForLoadSpotTriggered(Object vehicle)
		{
			this.WaitList.Order((CProcess) vehicle);
		}

		/// <summary>
		/// This method is used to find the dumping spot on this location that a given
		/// vehicle should use.
		/// </summary>
		/// <param name="vehicle">The vehicle that should get a dump spot reserved</param>
		/// <param name="amountToDump">The amount that the vehicle will dump</param>
		/// <returns>The reserved dump spot status, null if no dump spot could be reserved</returns>
		private LoadDumpSpotReservationStatus ReserveDumpSpot(MineVehicleProcess vehicle, Int64 amountToDump)
		{
			// With no dump locations configured, every vehicle gets spot 0 and no queue is kept.
			if (this.LocationData.DumpLocations <= 0)
			{
				return new LoadDumpSpotReservationStatus(0, true);
			}
			
			// Solve this with LINQ
			List<LoadDumpSpotStatus> spots = this.DumpSpotStatusInfo.Where(l => l.Available).OrderBy(l => l.Reserved)
							.ToList();
			if (spots != null)
			{
				if (spots.Count > 0)
				{
					LoadDumpSpotStatus s = spots[0];
					s.Reserve(vehicle);
					// The dump spot reuses CanVehicleCommenceLoading to decide whether the vehicle
					// may start dumping now.
					return new LoadDumpSpotReservationStatus(this.DumpSpotStatusInfo.IndexOf(s), s.CanVehicleCommenceLoading(vehicle));
				}
			}
			return null;
		}

		private void ReleaseDumpSpot(Int32 spot, MineVehicleProcess veh)
		{
			if (this.LocationData.DumpLocations > 0)
			{
				if (this.DumpSpotStatusInfo[spot].Reserved > 0)
				{
					if (veh == null)
					{
						// Wake up the next one then release the one at the front
						this.DumpSpotStatusInfo[spot].ReservedBy.RemoveAt(0);
						if (this.DumpSpotStatusInfo[spot].ReservedBy.Count > 0)
						{
							this.WaitList.Order(this.DumpSpotStatusInfo[spot].ReservedBy[0]);
						}
					}
					else
					{
						this.DumpSpotStatusInfo[spot].ReservedBy.Remove(veh);
					}
				}
			}
		}

		/// <summary>
		/// Perform a start delay for start of the cycle operation.
		/// </summary>
		protected virtual void CheckAndPerformStartDelay()
		{
			if ( this.StartDelay != null )
			{
				Double delay = DistributionStatus.GetNextValue(this.StartDelay, Guid.Empty);
				// A sampled delay of zero or less skips the hold and leaves the waiting flag
				// unset.
				if (delay > 0) 
				{
					this.IsWaitingForStartDelay = true;

					Hold(delay);

					this.IsWaitingForStartDelay = false;
				}
			}
		}

		private void InitializeReceiveMode()
		{
			this.ReceiveLogicInitialized = true;

			this.ReceiveStatus = new ReceiveLogicStatus(this, ReceiveStateChanged);
		}

		private void ReceiveStateChanged(ReceiveConfiguration oldConfig, ReceiveConfiguration newConfig)
		{
			// Update mine layout if this is what should be used
			Simulator.Instance.Layout.DestLocationChangedStatus(this);
		}

		internal void ChangeState(LocationStateEnum2 newState)
		{
			LocationStateEnum2 oldState = this.LocationState2;
			// Time spent in the old state is added before the state changes, even when the state
			// stays the same. That keeps lastStatisticsTime current.
			UpdateTimePerTimeTypeStatistics(oldState);
			if (oldState == newState)
				return;

			this.LocationState2 = newState;
			olLogic.Order();
		}

		protected void UpdateTimePerTimeTypeStatistics(LocationStateEnum2 state)
		{
			double now = Simulator.Instance.CurrentSimulationTime;
			double duration = now - this.lastStatisticsTime;
			statisticsCurrentTimePerTimeType[(int)state] += duration;
			this.lastStatisticsTime = now;
		}

		internal void EventTriggered(MineLayout.WaitEventTypeEnum eventType)
		{
			switch(eventType)
			{
				case MineLayout.WaitEventTypeEnum.MeetingPointAvailable:
					ActivityStatus actStat = this.ActivityCycleStatus.LoadingAndTransportActivity;
					// If no rock is stored here, a placeholder of the transport rock type with
					// amount 100 is used for the destination check.
					RockInfo rock = this.RockData.RockInfoList != null &&
										  this.RockData.RockInfoList.Count > 0
										  ? this.RockData.RockInfoList[0]
										  : new RockInfo(actStat.LTStatus.CurrentTransportRock.RockType, 100);

					// See if we can get a truck loading location. This should always be the case since we should have checked for other stuff that could
					// be the problem. (Navigation and LoadAreaFaces).
					this.SetTransportDestination(actStat, rock, null);

					// If this was called from a pending loading. Continue now!
					if (this.currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Loading)
					{
                        olLogic.Order();
					}
					break;
			}
		}
		#region ITransportDestinationRecieve Members

		public TransportEventLocationStateEnum TransportEventState
		{
			get
			{
				// Got rock that we can seive?
				if (CanReceiveAnyRock() == true)
				{
					if (this.IsBroken == true)
						return TransportEventLocationStateEnum.NotAllLocationsRepaired;
				
					if (this.IsShiftInWorkMode == false)
						return TransportEventLocationStateEnum.NotInWorkShift;

					if (this.AvailableToRecieveRock == false)
						return TransportEventLocationStateEnum.Unavailable;

					return TransportEventLocationStateEnum.Available;
				}

				return TransportEventLocationStateEnum.WrongRockType;
			}
		}

		public virtual ValueInfo StatisticsCurrentHaulDistancesForLoaders
		{
			get
			{
				return this.statisticsCurrentHaulDistancesForLoaders;
			}
		}
        #endregion

		public Guid WorkId { get; private set; }

		public ReceiveConfiguration ActiveReceiveConfiguration
		{
			get
			{
				// An inherited receive configuration takes precedence over this location's own
				// one.
				if (InheritedReceiveConfiguration != null)
					return InheritedReceiveConfiguration;

				if (this.ReceiveStatus != null && this.ReceiveStatus.ActiveConfiguration != null)
					return this.ReceiveStatus.ActiveConfiguration;

				return null;
			}
		}

		protected RecieveStatusEnum RecieveState
		{
			get
			{
				return this.recieveState;
			}

			set
			{
				if (this.recieveState != value)
				{
					// Don't set state since we are not available on layout. That is if we are not set to none.
					if (this.AvailableInLayout)
					{
						switch (value)
						{
							// First hole for more than one end location processes recieve
							case RecieveStatusEnum.OnlyFromOneArea:
								this.recieveState = value;

								// Removing the location from the layout and adding it back makes
								// the layout pick up the new receive state.
								if (this.availableToRecieveRock)
								{
									Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
									Simulator.Instance.Layout.DestLocationGotAvailable(this);
								}
								break;

							// First for end location processes recieve
							case RecieveStatusEnum.None:
								// Locations that allow receiving never go to None; they fall back
								// to OnlyFromOneArea instead.
								if ((this.LocationData.ReceiveMode == ReceiveSettingEnum.AllowAndDig) || (this.LocationData.ReceiveMode == ReceiveSettingEnum.AllowAndNoDig))
								{
									if (this.RecieveState != RecieveStatusEnum.OnlyFromOneArea)
									{
										this.recieveState = RecieveStatusEnum.OnlyFromOneArea;

										if (this.availableToRecieveRock)
										{
											Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
											Simulator.Instance.Layout.DestLocationGotAvailable(this);
										}
									}
								}
								else
								{
									this.recieveState = RecieveStatusEnum.None;
									AllowNoRock();

									if (this.availableToRecieveRock)
									{
										Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
									}
								}
								break;
						}
					}
					else
					{
						// Just set and get back so it will be recieved correct later
						this.recieveState = value;

						if (this.recieveState == RecieveStatusEnum.None)
						{
							AllowNoRock();
						}
					}
				}
			}
		}

		public WorkAreaTypeEnum WorkAreaType
		{
			get
			{
                if (this.LocationData != null)
				{
					switch(this.LocationData.Type)
					{
						case BaseLocation.LocationTypeEnum.LoadingBay:
							return WorkAreaTypeEnum.LoadPoint;
						case BaseLocation.LocationTypeEnum.CementStation:
							return WorkAreaTypeEnum.MixingStation;
						case BaseLocation.LocationTypeEnum.Production:
							return WorkAreaTypeEnum.Production;
					}
					return WorkAreaTypeEnum.Face;
				}
				// With no location data, the type defaults to LoadPoint.
				return WorkAreaTypeEnum.LoadPoint;
			}
		}

		public Double Density
		{
			get{ return this.RockProperty != null ? this.RockProperty.Density : RockProfile.DefaultWasteDensity;}
		}
		#region IDestinationRock Members

		public MineVehicleProcess LastMasterVehicleWorkingAtLoc
		{
			get
			{
				return this.lastMasterVehicleWorkingAtLoc;
			}
			set
			{
				if (this.lastMasterVehicleWorkingAtLoc != value)
				{
					this.lastMasterVehicleWorkingAtLoc = value;
				}
			}
		}

		public override Boolean AvailableToRecieveRock
		{
			get
			{
				return base.AvailableToRecieveRock;
			}
			set
			{
				if (this.availableToRecieveRock != value)
				{
					// Turning receiving on is ignored while the receive state is None, but turning
					// it off always goes through.
					if (!value || (this.RecieveState != RecieveStatusEnum.None))
					{
						base.AvailableToRecieveRock = value;
					}

                    if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
                    {
                        TransportEvent te = new TransportEvent(Simulator.Instance.CurrentSimulationTime, TransportEventState);
                        TransportEvents.Add(te);
                    }
				}

                // Receive logic is set up lazily, on the first time the location actually becomes
                // available to receive.
                if (!this.ReceiveLogicInitialized && (base.AvailableToRecieveRock == true))
                {
                    InitializeReceiveMode();
                }
			}
		}
		#endregion

		public Boolean Invalid
		{
			get{ return this.invalid; }
			set{ this.invalid = value; }
		}

		public BoulderStatusInfo BoulderStatus
		{
			get
			{
				return this.boulderStatus;
			}
			set
			{
				if (Simulator.Instance.IsInRunMode)
				{
					throw new Exception("The boulder data cannot be set if the simulation is started!");
				}
				this.boulderStatus = value;
			}
		}

		public ActivityCycle Cycle
		{
			get{ return this.cycle;	}
			set{ this.cycle = value; }
		}

		public virtual List<ActivityCycle> ActivityCycles
		{
			get
			{
				return this.cycle == null ? null : new List<ActivityCycle>() {this.cycle};
			}
		}

		public double Priority
		{
			get {
				// If still the default value it is calculated.
				if (this.priority == -1)
				{
					CalculatePriority();
				}
				return this.priority;
			}
			set
			{
				if (value != this.priority)
				{
					this.priority = value;
					this.PriorityChanged = true;

					// Works is told about the change only while the location is free, since that
					// is when it can be picked.
					if (this.InternalMode == InternalModeEnum.Free)
						Simulator.Instance.Works.PriorityChanged(this);
				}
			}
		}

		public int UserPriority
		{
			get{ return this.userPriority;}
			set{ this.userPriority = value;}
		}

		public virtual SyvoLia.Baseclasses.SequenceStatistic StatisticsSequence
		{
			get { return statisticsSequence; }
			set { statisticsSequence = value; }
		}

		public override Boolean HasWork
		{
			get
			{
				// For loading there must be rock left at the location
				if ((this.currentActivityStatus != null) &&
					(this.currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Loading || this.currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport))
				{
					RockInfo theInfo = this.GetRockAtLoc(-1);
					if (theInfo != null)
					{
						if (theInfo.Amount > 0)
							return true;
					}

					return false;
				}
				else if (this.currentActivityStatus != null)
					return true;

				return false;
			}
		}

		public virtual double FreeAmount
		{
			get
			{
				if (this.LocationData.UnlimitedCapacity)
				{
					return Double.MaxValue;
				}

				Double usedSpace = 0;

				if (this.RockData.RockInfoList != null)
				{
					for (Int32 i = 0; i < this.RockData.RockInfoList.Count; i++)
					{
						usedSpace += this.RockData.RockInfoList[i].Amount;
					}
				}

				// Free space is the maximum capacity minus the stored rock. It can go negative
				// once automatic transfers are also subtracted.
				usedSpace = (Double) this.LocationData.MaximumCapacityKilo - usedSpace;

				// Also check our automatic transfer status so we don't think that the capacity is there but it's not
				if (this.AutomaticTransferStatus != null)
				{
					usedSpace -= this.AutomaticTransferStatus.GetTransferredAmountSinceLastCheck();
				}

				return usedSpace;
			}
		}

		public virtual Guid FaceProfileID
		{
			get { return this.faceProfileID; }
		}

		public virtual InfoList StatisticWaitTimesForActivities
		{
			get
			{
				return this.statisticWaitTimesForActivities;
			}
			set
			{
				this.statisticWaitTimesForActivities = value;
			}
		}

		public virtual InfoList StatisticWorkTimesForActivities
		{
			get
			{
				if(this.statisticWorkTimesForActivities==null)
				{
					this.statisticWorkTimesForActivities=new InfoList();
				}
				return this.statisticWorkTimesForActivities;
			}
			set
			{
				this.statisticWorkTimesForActivities = value;
			}
		}

		public virtual InfoList StatisticNumberOfActivities
		{
			get
			{
				if(this.statisticNumberOfActivities == null)
				{
					this.statisticNumberOfActivities = new InfoList();
				}
				return this.statisticNumberOfActivities;
			}
			set
			{
				this.statisticNumberOfActivities = value;
			}
		}

		public virtual Double StartedTime
		{
			get
			{
				return this.startedTime;
			}
			set
			{
				// The value is stored as a Single, so precision is lost for large simulation
				// times.
				this.startedTime = (Single) value;
			}
		}

		public RecipientTypeEnum RecipientType
		{
			get
			{
				if (this.AllowedRockTypeToRecieve != null)
				{
					// Receiving NotSpecified or Waste rock counts as receiving rock. Adding
					// Backfill on top of that makes the recipient type All.
					if (this.AllowedRockTypeToRecieve[(Int32) RockTypeEnum.NotSpecified] || this.AllowedRockTypeToRecieve[(Int32) RockTypeEnum.Waste])
					{
						if (this.AllowedRockTypeToRecieve[(Int32) RockTypeEnum.Backfill])
						{
							return RecipientTypeEnum.All;
						}
						else
						{
							return RecipientTypeEnum.OnlyRock;
						}
					}
					else if (this.AllowedRockTypeToRecieve[(Int32) RockTypeEnum.Backfill])
					{
						return RecipientTypeEnum.Backfill;
					}
				}

				return RecipientTypeEnum.None;
			}
		}

		public virtual Guid CurrentCementTypeGUID
		{
			get { return Guid.Empty; }
		}

		public LTStatistic LTStatistic 
		{ 
			get
			{
				return this.lTStatistic;
			}
			set
			{
				this.lTStatistic = value;
			}
		}
	}
}
