/*
 * Runs the work cycle of a mine location inside the simulation. DoWorkLoop either puts the
 * location on the shared work list and blocks until vehicles help, or performs the current phase
 * alone after clamping the drill advance and computing the time to perform. Rock enters through
 * AddRock, and TransferRockDirectlyToDestination moves rock without vehicles by fetching it here
 * and then adding it at the destination. Tonnage and time failures share
 * AvailableStateForTonnageBasedFailures: AddRock counts CurrentKilosUntilFailure down,
 * FailureStateChanged switches state and schedules repair, and LocationRepaired feeds the repair
 * back into it. Boulder fixing, blasting and half-load checks run as their own loops or as wait
 * objects on global simulator processes.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Passive entity that has a state and contains rock to be loaded or transported to if truck.
	/// Rock limited between min and max.
	/// Used to create a system of entities like:
	/// Level. LoadingArea, Deposit. Main loading facility. Permanent destination with area.
	/// Second level facility. Always destination or loading to time and destination change (XHandling).Inherits Permanent with internal laws.
	/// Developmentarea. Drilling and later loading and destination. Of destination type temporary.
	/// Workshop, parking, etc that handles everything internally.
	/// </summary>
	public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, IDependentObject, ISimulationLocationForPlugin
	{
		#region Protected methods


		/// <summary>
		/// Does nothing once the current phase is done. Otherwise a non-zero vehicle need sends the
		/// location to the work list to wait for helpers, and a zero need makes it perform the
		/// phase by itself.
		/// </summary>
		protected void DoWorkLoop()
		{
			if (!currentActivityStatus.PhaseDone)
			{
				if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) != 0)
				{
					//need to help
					//enter waiting queue
					InternalMode = InternalModeEnum.Free;

					// The need is read before blocking so that, after waking, the code can tell
					// whether a demand of Several changed while the location waited.
					ActivityStatus.AmountEnum oldvaluenumber = currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase);
					// The process blocks in olLogic.Wait only when AddLocation returns false; on
					// true it goes on at once.
					if (!Simulator.Instance.Works.AddLocation(this, null, currentWorkCyclesDone, true, false, false))
					{
						olLogic.Wait(this);
					}

					// When a need of Several has changed, the location leaves the work list and
					// ends this pass, leaving the new need to a later call.
					if (oldvaluenumber != currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) && oldvaluenumber == ActivityStatus.AmountEnum.Several)
					{
						Simulator.Instance.Works.RemoveLocation(this, null);
						return;
					}

					// A vehicle that took the work wakes the location while it is still free
					// (Reserve); the location then waits with it, unless a boulder is waiting to
					// be fixed right now. A loading-and-transport location goes back on the list
					// for its trucks instead.
					if (InternalMode == InternalModeEnum.Free && currentActivityStatus.TheActivity.Type != ActivityTypeEnum.LoadingTransport
						&&
						(BoulderStatus == null ||
						 !BoulderStatus.HasBoulder ||
						 !BoulderStatus.ShallFixBoulderNow))
					{
						// A second wait happens only for an unfinished activity, and for
						// TransportAndLoading only when a destination exists and at least one
						// vehicle is working.
						if (!currentActivityStatus.ActivityFinished
							&& (currentActivityStatus.TheActivity.Type != ActivityTypeEnum.TransportAndLoading
								|| (TransportDestination != null
									&& currentActivityStatus.VehiclesWorking > 0)))
						{
							// Only a need of exactly One switches the location to Work and waits
							// again, and it skips the wait if the phase finished in the meantime.
							if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) == ActivityStatus.AmountEnum.One)
							{
								InternalMode = InternalModeEnum.Work;
								if (!currentActivityStatus.PhaseDone)
								{
									olLogic.Wait(this);
								}
							}
						}

						// A transport-and-loading location that is left without a destination
						// withdraws from the work list and stops this pass.
						if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.TransportAndLoading
							&& TransportDestination == null)
						{
							Simulator.Instance.Works.RemoveLocation(this);
							return;
						}
					}
				}
				else
				{
					// In plugin work mode every activity except phase 1 of Drilling goes to the
					// plugin's StartTask; the location itself continues below either way.
					if ((Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) &&
						(currentActivityStatus.TheActivity.Type != ActivityTypeEnum.Drilling
						 || currentActivityStatus.CurrentPhase != 1))
					{
						Hold(0);
						//need to schedule start task script
						//need to wait for event
						Simulator.Instance.WorkManagerPlugin.StartTask(Guid.Empty, this);
					}

					//no help is needed from others.
					InternalMode = InternalModeEnum.Work;

					RockInfo rt;
					double tmpAdvance, maxAdvance;

					//Check and change activity rules depending on conditions at different locations
					switch (currentActivityStatus.TheActivity.Type)
					{
						// Without vehicles, a copy of the first rock entry is moved straight to
						// TransportDestination, so RockInfoList needs at least one entry here.
						case ActivityTypeEnum.TransportAndLoading:
							rt = RockData.RockInfoList[0].Clone();
							TransferRockDirectlyToDestination(rt, TransportDestination);
							break;
						// The advance is clamped twice: first to MaxAllowedDrillLength when that
						// is positive, then to the length left in the section when no later
						// section exists. Example: advance 5 and max 4 give 4; with distance 100
						// and 98 done in the last section the advance becomes 2. The casts require
						// this instance to be a DevelopmentLocation.
						case ActivityTypeEnum.DevLoadAndTransport:
							tmpAdvance = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
							maxAdvance = ((DevelopmentLocation)this).MaxAllowedDrillLength;
							if (maxAdvance > 0 && maxAdvance < tmpAdvance)
							{
								tmpAdvance = maxAdvance;
							}

							if ((tmpAdvance > (((DevelopmentLocation)this).ThisSection.ProductionDistance -
							                                                          ((DevelopmentLocation)this).ThisSection.ProductionLengthDone)) &&
							    ((DevelopmentLocation)this).ThisSection.DoesMoreDevelopmentSectionsExistAfterThis() == false)
							{
								tmpAdvance = ((DevelopmentLocation)this).ThisSection.ProductionDistance -
								              ((DevelopmentLocation)this).ThisSection.ProductionLengthDone;
							}

							currentActivityStatus.CurrentDrillLengthWithoutVehicle = tmpAdvance;
							break;
                        // Uses the same two clamps as DevLoadAndTransport, with the same
                        // DevelopmentLocation cast.
                        case ActivityTypeEnum.CuttingRaising:
                            tmpAdvance = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
                            maxAdvance = ((DevelopmentLocation)this).MaxAllowedDrillLength;
                            if (maxAdvance > 0 && maxAdvance < tmpAdvance)
                            {
                                tmpAdvance = maxAdvance;
                            }

                            if ((tmpAdvance > (((DevelopmentLocation)this).ThisSection.ProductionDistance -
                                                                                      ((DevelopmentLocation)this).ThisSection.ProductionLengthDone)) &&
                                ((DevelopmentLocation)this).ThisSection.DoesMoreDevelopmentSectionsExistAfterThis() == false)
                            {
                                tmpAdvance = ((DevelopmentLocation)this).ThisSection.ProductionDistance -
                                              ((DevelopmentLocation)this).ThisSection.ProductionLengthDone;
                            }

                            currentActivityStatus.CurrentDrillLengthWithoutVehicle = tmpAdvance;
                            break;
						// The drill length still to do is the meters drilled with the current
						// round minus what has already been accumulated, e.g. 40 minus 25 gives
						// 15. This needs the instance to be a MasterLocation.
						case ActivityTypeEnum.DrillAndBlast:
							currentActivityStatus.CurrentDrillLengthWithoutVehicle =
								((MasterLocation)this).TotalDrilledMetersWithCurrentRound -
								currentActivityStatus.AccumulatedDrillLength;
							break;
					}

					// Progress from StartInfo, or 0 when there is none, goes into the time
					// calculation so that resumed work is shortened.
					double time2Perfom = CurrentActivityStatus.GetTimeToPerformActivity(FaceProfileID, (StartInfo != null) ? StartInfo.ActivityProgress : 0);
					// A zero time in the last phase, counting cure or ventilation, hands the
					// activity to an active precheck trigger before it is performed.
					if (time2Perfom == 0 && ActivityPrecheck != null && ActivityPrecheck.IsTriggerActive)
					{
						if (currentActivityStatus.CurrentPhase == currentActivityStatus.TheActivity.PhasesIncludingCureOrVentilation)
						{
							ActivityPrecheck.SetActivityForCurrentTrigger(currentActivityStatus);
						}
					}

					PerformActivity(this, time2Perfom, time2Perfom, Guid.Empty, true);
				}
			}
		}

		/// <summary>
		/// Returns the amount moved. When no transport destination is needed, or dest is null or
		/// unlimited, amountDone stays 0, FetchAmount is called with 0, and the destination
		/// receives nothing.
		/// </summary>
		protected Int64 TransferRockDirectlyToDestination(RockInfo rock, MineLocation dest)
		{
			Int64 amountDone = 0;
			// Free space is recorded before the fetch so the change from full (0 or less) to
			// having space can be detected further down.
			double oldFreeAmount = FreeAmount;

			if ((ActivityCycleStatus.TransportDestinationNeeded) &&
				dest != null && !dest.UnlimitedAmount)
			{
				// The amount starts at the whole rock, is capped by
				// MaxAmountToAutomaticallyTransport when that is positive, and then by the
				// destination's free space rounded up. Example: rock 500 and cap 300 give 300; a
				// destination with 120.4 free then gives 121.
				amountDone = rock.Amount;

				if (MaxAmountToAutomaticallyTransport > 0 && MaxAmountToAutomaticallyTransport < rock.Amount)
				{
					amountDone = (Int64)MaxAmountToAutomaticallyTransport;
				}

				if (dest.FreeAmount > 0 && amountDone > dest.FreeAmount)
				{
					// This assignment also writes rock.Amount, so the capped amount is what the
					// destination later receives.
					amountDone = (rock.Amount = (Int64)System.Math.Ceiling((double)dest.FreeAmount));
				}

				rock.Amount = amountDone;
			}

			FetchAmount(amountDone, -1,
				currentActivityStatus.CurrentTransportAlternative, (MultipleTransportDestinationsAllowed) ? rock.RockType : (RockTypeEnum)(-1));

			// An unlimited location with no transport cap drops its destination after a single
			// transfer.
			if (UnlimitedAmount && MaxAmountToAutomaticallyTransport <= 0)
			{
				TransportDestination = null;
			}

			// The cap applies to one transfer only and is cleared afterwards, so the next transfer
			// moves the full amount unless the cap is set again.
			if (MaxAmountToAutomaticallyTransport > 0)
			{
				MaxAmountToAutomaticallyTransport = 0;
			}

			// Layout is notified only when this fetch turned a full location into one with free
			// space.
			if (oldFreeAmount <= 0 && FreeAmount > 0)
			{
				Simulator.Instance.Layout.DestLocationGotAvailable(this);
			}

			// The destination receives rock only after this location has updated its own amounts,
			// and under the same condition as the amount calculation.
			if ((ActivityCycleStatus.TransportDestinationNeeded) &&
				dest != null && !dest.UnlimitedAmount)
			{
				dest.AddRock(rock, 1);
			}

			return amountDone;
		}

		/// <summary>
		/// Recalculates the state after a activity to work.
		/// </summary>
		internal void RecalculateSlaveVehicleNeedsForLoadingAndTransport()
		{
			// Uses the current activity when it is TransportAndLoading, otherwise the cycle's
			// loading-and-transport activity. Destination needs are reset before that, even when
			// neither activity exists.
			ActivityStatus activityStatus = null;

			if (currentActivityStatus != null
				&& currentActivityStatus.TheActivity.Type == ActivityTypeEnum.TransportAndLoading)
			{
				activityStatus = currentActivityStatus;
			}
			else if(ActivityCycleStatus != null 
				&& ActivityCycleStatus.LoadingAndTransportActivity != null)
			{
				activityStatus = ActivityCycleStatus.LoadingAndTransportActivity;
			}

			if(Destinations != null)
				Destinations.ResetAllVehicleNeeds();

			// Needs are computed only when a transport alternative is selected (index 0 or above)
			// and a current transport rock is known.
			if (activityStatus != null && activityStatus.CurrentTransportAlternative >= 0 
				&& activityStatus.LTStatus.CurrentTransportRock != null)
			{
				int vehicleNeeds = Simulator.Instance.GetSlaveVehicleNeeds(
					this, activityStatus.CurrentTransportAlternative, activityStatus,
					activityStatus.LTStatus.CurrentTransportRock.FillFactors, activityStatus.LTStatus.CurrentTransportRock);

				if (LoadSpotStatusInfo != null)
				{
					LoadSpotStatusInfo.SetVehicleNeeds(activityStatus.CurrentTransportAlternative, activityStatus.LTStatus.CurrentTransportRock.RockType, vehicleNeeds);
					// LoadSpotStatusInfo keeps the need per spot, while the activity gets it
					// multiplied by the number of available spots, e.g. 3 vehicles and 2 spots
					// give 6.
					if (LoadSpotStatusInfo != null && LoadSpotStatusInfo.AvailableLoadSpots > 1)
					{ //do now support more than 2 load places at the moment
						vehicleNeeds *= LoadSpotStatusInfo.AvailableLoadSpots;
					}
				}
				activityStatus.SetSlaveVehiclesNeeded(activityStatus.CurrentTransportAlternative, vehicleNeeds, activityStatus.LTStatus.CurrentTransportRock);
			}
		}

		/// <summary>
		/// Calculates the amount of a given rocktype that is at a fetch or a dump.
		/// </summary>
		/// <param name="rockType"></param>
		/// <param name="rockSubType"></param>
		/// <returns></returns>
		protected Int64 ReservedAmount(RockTypeEnum rockType, int rockSubType)
		{
			// Sums Reserved2Recieve and returns 0 when the list is null. A rock type of -1 counts
			// every entry; otherwise the type must match, and a negative subtype matches any
			// subtype. Example: entries Ore/1:100, Ore/2:50 and another type:30 give 150 for
			// (Ore,-1) and 100 for (Ore,1).
			Int64 amount = 0L;
			RockInfo ri = null;
			if (Reserved2Recieve != null)
			{
				for (int i = 0; i < Reserved2Recieve.Count; i++)
				{
					ri = Reserved2Recieve[i];
					if (((int)rockType == -1 || (ri.RockType == rockType &&
					                           (rockSubType < 0 || rockSubType == ri.RockSubType))))
					{
						amount += ri.Amount;
					}
				}
			}
			return amount;
		}

		/// <summary>
		/// Calculates the left amount of a given rocktype that can be received.
		/// </summary>
		/// <param name="rc"></param>
		/// <returns></returns>
		protected virtual Int64 GetRequestAmountLeftToRecieve(RockInfo rc)
		{
			// The base class sets no limit; derived locations can return a real remaining amount.
			return Int64.MaxValue;
		}

	

		/// <summary>
		/// Adds rock of specified rocktype to the location.
		/// </summary>
		/// <param name="rock"></param>
		/// <param name="updateStatistics">If the activity shall be logged in statistic</param>
		protected void AddRock(RockInfo rock, bool updateStatistics)
		{
			// Null rock or a zero amount does nothing. Storage and state changes happen only when
			// MultipleTransportDestinationsAllowed is false, while the statistics part at the end
			// runs in both cases.
			if (rock != null && rock.Amount != 0)
			{
				RockInfo ri = null;
				int index;
				Int64 trucksRockBeforeDumping = 0;

				if (!MultipleTransportDestinationsAllowed) //if false only one type of rock is to be tracked, i.e. no mix
				{
					// Total rock held before this dump, used for the metadata line and for the
					// capacity threshold further down.
					if (RockData.RockInfoList.Count == 1)
					{
						trucksRockBeforeDumping = RockData.RockInfoList[0].Amount;
					}
					else
					{
						for (index = 0; index < RockData.RockInfoList.Count; index++)
						{
							trucksRockBeforeDumping += RockData.RockInfoList[index].Amount;
						}
					}

					// Metadata keeps the text before the first ';' and appends a log after it. A
					// line starts with "type&" only when the last rock type differs from the text
					// before the last '&'. Example: "X;" with Ore at time 3600, 0 before and 50
					// added becomes "X;Ore&3600:0:50\n"; a second Ore dump at 3650 appends
					// "3650:50:40\n".
					if (updateStatistics && (int)Simulator.StatisticCollectLevel >= 2 && Type != LocationTypeEnum.Development)
					{
						//Store metadata about transport from destination
						RockTypeEnum rt2 = rock.RockType;
						if (RockData.RockInfoList.Count > 0)
						{
							// The rock type logged is the last stored entry's type, or the
							// incoming type when nothing is stored.
							rt2 = RockData.RockInfoList[RockData.RockInfoList.Count - 1].RockType;
						}

						string origInfo = "";
						bool lastRockType2add = true;

						if (MetaData != null)
						{
							// When MetaData has no ';', IndexOf gives -1 and Substring(0) takes
							// the whole string.
							int i = MetaData.IndexOf(';');
							origInfo = MetaData.Substring(i + 1);
						}

						if (!String.IsNullOrEmpty(origInfo))
						{
							int f = origInfo.LastIndexOf('&');
							if (f >= 0)
							{
								string s2 = origInfo.Substring(0, f);
								if (s2 == rt2.ToString())
								{
									lastRockType2add = false;
								}
							}
						}

						if (lastRockType2add)
						{
							origInfo +=
								String.Format("{0}&{1}:{2}:{3}\n", rt2, (Int64)Simulator.Instance.CurrentSimulationTime,
									trucksRockBeforeDumping, rock.Amount);
						}
						else
						{
							origInfo +=
								String.Format("{0}:{1}:{2}\n", (Int64)Simulator.Instance.CurrentSimulationTime, trucksRockBeforeDumping, rock.Amount);
						}

						if (MetaData == null)
						{
							MetaData = String.Format(";{0}", origInfo);
						}
						else
						{
							MetaData = String.Format("{0};{1}", MetaData.Substring(0, MetaData.IndexOf(';')), origInfo);
						}
					}

					// Linear search for an entry that EqualsTo the incoming rock; index ends at
					// Count when no entry matches.
					for (index = 0; index < RockData.RockInfoList.Count && !RockData.RockInfoList[index].EqualsTo(rock); index++)
					{
					}

					// A new kind of rock is stored as a clone, so later changes to the caller's
					// object do not reach the list. An unlimited location sets an existing entry
					// to Int64.MaxValue instead of adding to it.
					if (RockData.RockInfoList.Count == 0 || index >= RockData.RockInfoList.Count)
					{
						ri = rock.Clone();
						RockData.RockInfoList.Add(ri);
					}
					else
					{
						ri = RockData.RockInfoList[index];
						if (UnlimitedAmount)
						{
							ri.Amount = Int64.MaxValue;
						}
						else
						{
							ri.AddAmount(rock.Amount);
						}
					}

					if (RockProfileID != Guid.Empty)
					{
						ri.RockPropertyID = m_RockProfileID;
					}

					bool newTransportDestinationSet = false;

					// These steps run only while the location is still in Input, before it is set
					// to Output below. A halted or free location, and a free one also leaves the
					// work list, tries to pick a transport destination for the new rock.
					if (State == LocationStateEnum.Input && !IsBackfillRecipient && currentActivityStatus != null)
					{
						if (InternalMode == InternalModeEnum.LoadingHalted || InternalMode == InternalModeEnum.Free)
						{
							//If currentworkset is "published" again
							if (InternalMode == InternalModeEnum.Free)
							{
								Simulator.Instance.Works.RemoveLocation(this);
							}

							newTransportDestinationSet = SetTransportDestination(currentActivityStatus, ri, null);
						}

						// Every waiting process whose VehicleLocks has no locks goes to
						// WaitList.Order; the cast requires each entry to be a MineVehicleProcess.
						if (WaitList.Current > 0)
						{
							//Check direct procs if they can leave the queue
							for (index = 0; index < WaitList.Current; index++)
							{
								if (!((MineVehicleProcess)WaitList[index]).VehicleLocks.HasLocks)
								{
									WaitList.Order(WaitList[index]);
								}
							}
						}

						if (CanReceiveAnyRock())
						{
							//Check winches if they can use this
							Simulator.Instance.Layout.DestLocationChangedStatus(this);
						}
					}

					State = LocationStateEnum.Output;

					// In Once mode a work search is triggered only by the dump that carries the
					// pile from below the average capacity to that capacity or above. Example:
					// capacity 40, 30 before and 15 added gives 45, so it triggers; the next dump
					// starts at 45 and does not. Belt never triggers, CrusherDump uses loader
					// capacity, and the rest use truck capacity.
					if (currentActivityStatus != null && LoadUntilEmptyMode == LoadAmountModeEnum.Once)
					{
						if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.TransportAndLoading &&
							currentActivityStatus.TheActivity.AreVehiclesNeeded)
						{
							long trucksOldRockCapacity = 0;
							switch (currentActivityStatus.CurrentTransportMethod)
							{
								case TransportMethodEnum.Belt:
									break;
								case TransportMethodEnum.CrusherDump:
									trucksOldRockCapacity = Simulator.Instance.GetAverageLoaderCapacity(Area);
									if (trucksOldRockCapacity <= (trucksRockBeforeDumping + rock.Amount)
									&& trucksOldRockCapacity > trucksRockBeforeDumping)
									{
										//activate search for cleared crushers
										Simulator.Instance.Works.TriggerWorkSearch(true, false);
									}

									break;
								default:
									trucksOldRockCapacity = Simulator.Instance.GetAverageTruckCapacity(Area);
									if (trucksOldRockCapacity <= (trucksRockBeforeDumping + rock.Amount)
										&& trucksOldRockCapacity > trucksRockBeforeDumping)
									{
										//activate search for cleared crushers
										Simulator.Instance.Works.TriggerWorkSearch(true, false);
									}

									break;
							}
						}
					}

					// Automatic flow runs only when no new transport destination was set above and
					// the feature flag is on.
					if (!newTransportDestinationSet)
					{
						if (Simulator.ActivateNewDirectFlowFunctionality)
						{
							CheckAndPerformAutomaticFlow(false);
						}
					}
				}

				if (updateStatistics)
				{
					if (LocationData != null && LocationData.IsTonnageAvailabilityActiveWithValidNumbers &&
						LocationData.AvailabilityDataTonnes.FailureMode == FailureModeEnum.KilosBeforeFailure &&
						LocationData.AvailabilityDataTonnes.MeanValueBetweenFailure > 0)
					{
						// Countdown to a tonnage failure. Example: 1000 left and 1200 added gives
						// -200, which triggers the failure; after repair FailureStateChanged adds
						// new draws until the counter is positive, so the overshoot carries over.
						CurrentKilosUntilFailure -= rock.Amount;
						if (CurrentKilosUntilFailure <= 0)
						{
							//kilos to fail reached
							FailureStateChanged(true, AvailabilitySourceEnum.Tonnage);
						}
					}

					// Boulders are counted here only when boulder data says they are not at the
					// fetch point.
					if (BoulderStatus != null && BoulderStatus.BoulderData != null && !BoulderStatus.BoulderData.BoulderAtFetch)
					{
						BoulderStatus.GetAmount(rock.Amount, rock.RockType);
					}

					if (LTStatistic != null && Simulator.Instance.LoadingTransportCollector != null
						&& Simulator.Instance.LoadingTransportCollector.CollectRunning)
					{
						if (LocationData.LTSettings.ReceivedAmount)
						{
							// Slot 0 holds amounts whose rock type has value 0, and slot 1 holds
							// every other type.
							Int64[] data = new Int64[2];
							if (rock.RockType == 0)
							{
								data[0] = rock.Amount;
							}
							else
							{
								data[1] = rock.Amount;
							}

							LTStatistic.Add(LTStatisticSettings.StatTypeEnum.AmountReceived, Guid.Empty, data);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fires each dependent slave whose TriggerOn matches and removes it, so each trigger fires
		/// once. The i-- after RemoveAt keeps the loop from skipping the element that moves into
		/// slot i.
		/// </summary>
		protected virtual void CheckDependentObjects(TriggerOnEnum triggerOn)
		{
			if ((int)Simulator.SimulationDebugLevel != 0 &&
				(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.Dependencies) != 0 && Simulator.DebugFilters.ShallDebugLocation(this))
			{
				Simulator._logger.InfoFormat("Time:{0}; Loc {1} triggers on {2}", Simulator.Instance.CurrentSimulationTime, this.Name, triggerOn.ToString());
			}

			if (DependentSlaveObjects != null)
			{
				//Check if any subgrouped valve shall trigger
				for (int i = 0; i < DependentSlaveObjects.Count; i++)
				{
					if (DependentSlaveObjects[i].TriggerOn == triggerOn)
					{
						DependentSlaveObjects.PerformTrigger(DependentSlaveObjects[i], this);
						DependentSlaveObjects.RemoveAt(i--);
					}
				}
			}
		}

		/// <summary>
		/// SubProcess ready.
		/// </summary>
		private void PerformedDone(object timeInfo)
		{
			// Remaining time is the planned time minus the time elapsed since start, rounded to
			// two decimals. Example: 600 planned, started at 100, now 400 leaves 300. A negative
			// result throws.
			TimeInfo ti = (TimeInfo)timeInfo;
			double currentTime = Scheduler.scheduler().CurrentTime();
			ti.Time2Perform = ti.Time2Perform - (currentTime - ti.StartTime);
			ti.Time2Perform = System.Math.Round(ti.Time2Perform, 2);
			ActivityCycleStatus.TimeLeft4CurrentActivity = ti.Time2Perform;
			if (ActivityCycleStatus.TimeLeft4CurrentActivity < 0)
				throw new Exception("Time to repair is below zero!!");

			// For these three drilling types, Information is filled only when it is still 0: with
			// the drill length without vehicle when that is positive, otherwise with the default
			// advance length.
			switch (currentActivityStatus.TheActivity.Type)
			{
				case ActivityTypeEnum.DevLoadAndTransport:
					if (ActivityCycleStatus.CurrentStatus.Information == 0)
					{
						if (currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0)
							ActivityCycleStatus.CurrentStatus.Information = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
						else
							ActivityCycleStatus.CurrentStatus.Information = ActivityCycleStatus.DefaultAdvanceLength;
					}

					break;
                case ActivityTypeEnum.CuttingRaising:
                    if (ActivityCycleStatus.CurrentStatus.Information == 0)
                    {
                        if (currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0)
                            ActivityCycleStatus.CurrentStatus.Information = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
                        else
                            ActivityCycleStatus.CurrentStatus.Information = ActivityCycleStatus.DefaultAdvanceLength;
                    }

                    break;
                case ActivityTypeEnum.DrillAndBlast:
					if (ActivityCycleStatus.CurrentStatus.Information == 0)
					{
						if (currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0)
							ActivityCycleStatus.CurrentStatus.Information = currentActivityStatus.CurrentDrillLengthWithoutVehicle;
						else
							ActivityCycleStatus.CurrentStatus.Information = ActivityCycleStatus.DefaultAdvanceLength;
					}
					break;
			}

			// The activity is closed only when it may finish and no time is left; SetNextState
			// runs in either case.
			if (ti.CanFinish && ActivityCycleStatus.TimeLeft4CurrentActivity == 0.0)
			{
				ActivityDone(ti.Process, true, ti.PerformerID, true, ActivityCycleStatus.CurrentStatus);
			}

			SetNextState();
		}

		protected virtual bool SetNextState()
		{
			// The base version changes nothing and returns false; derived locations supply the
			// transition.
			return false;
		}

		#region Availability functions
		/// <summary>
		/// Initialise procs.
		/// </summary>
		private void InitializeAvailability()
		{
			//initialize tonnage based availability
			if (LocationData != null && LocationData.IsTonnageAvailabilityActiveWithValidNumbers)
			{
				//initialise first tonnes until failure
				CurrentKilosUntilFailure = (Int64)Simulator.GlobalDistribution.Exponential(LocationData.AvailabilityDataTonnes.MeanValueBetweenFailure);
			}

			//initialize time based availability
			if (LocationData != null && LocationData.IsTimeAvailabilityActiveWithValidNumbers)
			{
				// A time-based availability process calls FailureStateChanged, with repair spread
				// set to a tenth of the mean repair time and the MTBF truncated to whole seconds.
				// Tonnage failures need no process: the first kilos-to-failure is an exponential
				// draw, and AddRock counts it down.
				AvailabilityProcess = new SimCore.CMTBF(new SimCore.CMTBF.MTBFDelegate(FailureStateChanged), false);
				AvailabilityProcess.MTTRSeconds = LocationData.AvailabilityDataTime.MeanTimeToRepair;
				AvailabilityProcess.MTTRdev = LocationData.AvailabilityDataTime.MeanTimeToRepair / 10;
				AvailabilityProcess.MTBFSeconds = (int)LocationData.AvailabilityDataTime.MeanValueBetweenFailure;

				AvailabilityProcess.UnTerminate();
				AvailabilityProcess.Activate();
			}
		}

		/// <summary>
		/// Starts and stops the loading process
		/// </summary>
		/// <param name="failure"></param>
		protected virtual void FailureStateChanged(bool failure, AvailabilitySourceEnum source)
		{
			//Check Failure
			//If Source is Tonnage(0) or All(2)
			if (source == AvailabilitySourceEnum.Tonnage || source == AvailabilitySourceEnum.All)
			{
				// For tonnage or all sources, a new failure is ignored while the location is
				// already broken, but a repair always resets the state to Ready.
				if (IsBroken)
				{
					//Source Tonnage can't break another breakdown
					if (failure)
					{
						return;
					}
				}

				AvailableStateForTonnageBasedFailures = failure ? source : AvailabilitySourceEnum.Ready;
			}
			else //source = time(1)
			{
				//Stop all other breakdowns
				if (AvailableStateForTonnageBasedFailures != AvailabilitySourceEnum.Ready)
				{
					//Source time can only fix breaks if source All initiated one
					if (failure)
					{
						// A time-based failure during an active tonnage failure is repaired
						// immediately and returns, so the two kinds of failure never stack.
						AvailabilityProcess.RepairNow();
						return;
					}
				}
			}

			//Everyone Passed 


			if ((int)Simulator.SimulationDebugLevel != 0 &&
				(Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.Broken) != 0 && Simulator.DebugFilters.ShallDebugLocation(this))
			{
				Simulator._logger.InfoFormat("Time:{0}; Location {1} is {2}.", Simulator.Instance.CurrentSimulationTime, this.Name, AvailableStateForTonnageBasedFailures.ToString());
			}

			if (LocationState2 != NextState)
			{
				if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
				{
					if (NextState == LocationStateEnum2.Failed)
					{
						TransportEvents.Add(new TransportEvent(Simulator.Instance.CurrentSimulationTime,
							this.TransportEventState));
					}
					else
					{
						TransportEvents.Add(new TransportEvent(Simulator.Instance.CurrentSimulationTime, this.TransportEventState));
					}
				}
			}

			ChangeState(NextState);
			// The location counts as scheduled and available only when it has not failed and the
			// shift is in work mode.
			ScheduledToWorkAndAvailableChanged(!failure && IsShiftInWorkMode);

			double m, s;
			switch (source)
			{
				case AvailabilitySourceEnum.Tonnage:
					if (AvailableStateForTonnageBasedFailures == AvailabilitySourceEnum.Ready)
					{
						// After a tonnage repair the counter is topped up with exponential draws
						// until it is positive again.
						while (CurrentKilosUntilFailure <= 0)
							CurrentKilosUntilFailure += (Int64)Simulator.GlobalDistribution.Exponential(LocationData.AvailabilityDataTonnes.MeanValueBetweenFailure);
					}
					else
					{

						//Start timer after failure
						//from csim use lognormal dist with normal variant to get correct mean repair time.
						m = LocationData.AvailabilityDataTonnes.MeanTimeToRepair;
						// Lognormal parameters are chosen so that the distribution has mean m and
						// deviation s = 0.1m: mu = ln(m²/√(m²+s²)) and sigma = √ln((m²+s²)/m²).
						// For m = 1000, s = 100, so sigma ≈ 0.0998 and mu ≈ 6.9028. The draw is
						// truncated to whole seconds before the repair wait is set.
						s = (0.1 * m);
						double mu = System.Math.Log((m * m) / System.Math.Sqrt((m * m) + (s * s)), System.Math.E);
						double sigma = System.Math.Sqrt(System.Math.Log(((m * m) + (s * s)) / (m * m), System.Math.E));
						m = (int)Simulator.GlobalDistribution.Lognormal(mu, sigma);

						Simulator.Instance.GlobalWaitProcess.AddWaitObject(id, (uint)WaitIdent.WAITIDENT_AVAILABILITY,
							LocationRepaired, null,
							m);
					}

					break;
				case AvailabilitySourceEnum.Time:
					//Schedule next break
					if (!AvailabilityProcess.Broken)
					{
						// When the time process is not broken, this call was a repair, so the next
						// failure period is scheduled.
						AvailabilityProcess.NewMTBFPeriod();
					}

					break;
			}
		}


		/// <summary>
		/// The end of the tonnage repair wait reports the repair as a tonnage-source change.
		/// </summary>
		private void LocationRepaired(object info)
		{
			FailureStateChanged(false, AvailabilitySourceEnum.Tonnage);
		}
		#endregion
		/// <summary>
		/// Keeps loading halted until the boulder is fixed. For automatic fixing the location
		/// leaves the work list, starts the fix and waits; otherwise it re-publishes itself for a
		/// performer and waits when AddLocation returns false. The loop repeats while Time2Fix is
		/// positive, and then the state is set to Output.
		/// </summary>
		protected void DoBoulderLoop()
		{
			do
			{
				//Force win2truck to go into stop state
				InternalMode = InternalModeEnum.LoadingHalted;

				if (BoulderStatus.FixedAutomatically)
				{
					Simulator.Instance.Works.RemoveLocation(this);
					BoulderStatus.Start2Fix(this);
					olLogic.Wait(this);
				}
				else
				{
					Simulator.Instance.Works.RemoveLocation(this);
					if (!Simulator.Instance.Works.AddLocation(this, null, currentWorkCyclesDone, true, false, false))
					{
						olLogic.Wait(this);
					}
				}
			} while (BoulderStatus.Time2Fix > 0);

			State = LocationStateEnum.Output;
		}

		protected void DoBlasting(BlastOverrideSettings blastOverride)
		{
			bool noOverrideOrOverrideBlocked = true; //if an override has happend or if it has been cancelled, set to false
			double nextBlastTime = 0.0D;

			//plugin override information
			if (blastOverride != null)
			{
				// The clock is seconds since midnight of the start day plus elapsed time, with no
				// wrap at midnight. Example: start 06:00 gives 21600, plus 3600 elapsed gives
				// 25200; a reentry at 28800 holds for 3600.
				double currentClock = Simulator.Instance.SimulationStartDate.TimeOfDay.TotalSeconds;
				currentClock += Simulator.Instance.CurrentSimulationTime;

				if (blastOverride.ReentryTime > currentClock)
				{
					Hold(blastOverride.ReentryTime - currentClock);
					currentClock = Simulator.Instance.SimulationStartDate.TimeOfDay.TotalSeconds + Simulator.Instance.CurrentSimulationTime;
				}

				// A blast ordered by the plugin happens at the current time. The second reentry
				// check uses the clock refreshed after the first hold.
				if (blastOverride.BlastShallHappen)
				{
					nextBlastTime = Simulator.Instance.CurrentSimulationTime;
					noOverrideOrOverrideBlocked = false;
				}
				else if (blastOverride.ReentryTime > currentClock)
				{
					//Blast shall not happen, need to wait until reentry, overrided above
					Hold(blastOverride.ReentryTime - currentClock);
				}
			}

			//blast part
			//if it has not already been overrided by the plugin
			if (noOverrideOrOverrideBlocked)
			{
				bool blastSucceed = true;
				// Each attempt takes the area's next blast time, gives the precheck the time left
				// including blast duration and extra time, and holds until the blast. If unmanned
				// performers are not Normal, the location uses them with 0 and tries again with a
				// new blast time.
				do
				{
					blastSucceed = true;
					nextBlastTime = GeneralSettings.BlastTimes.GetNextBlastTime(Area, Simulator.Instance.SimulationStartDate, Simulator.Instance.CurrentSimulationTime);

					if (ActivityPrecheck != null)
					{
						double timeLeft = nextBlastTime - Simulator.Instance.CurrentSimulationTime + Simulator.Instance.SimulationSettings.Features.BlastTaskDuration
										  + currentActivityStatus.TheActivity.ExtraTime;
						ActivityPrecheck.CheckAndStartPrecheckTriggerTime(ActivityCycleStatus, currentWorkCyclesDone, timeLeft);
					}

					if (nextBlastTime != Simulator.Instance.CurrentSimulationTime)
					{
						Hold(nextBlastTime - Simulator.Instance.CurrentSimulationTime);
					}

					//Unmanned Performer Failure
					if (Simulator.Instance.UnmannedPerformers == null ||
						Simulator.Instance.UnmannedPerformers.State == Resource.StateEnum.Normal)
					{
						// The area is blocked only when blasting prohibits work and blast plus
						// extra time is positive; the same condition releases it afterwards.
						if (GeneralSettings.BlastTimes.ProhibitWorkInAreaWhenBlasting
							&& (Simulator.Instance.SimulationSettings.Features.BlastTaskDuration + currentActivityStatus.TheActivity.ExtraTime) > 0)
						{
							Simulator.Instance.Layout.BlockArea(Area, this);
						}

						BeginActivity(false, Guid.Empty);
						Hold(Simulator.Instance.SimulationSettings.Features.BlastTaskDuration);
						ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
						Simulator.Instance.Layout.CurrentBlastsForCurrentPeriod++;

						//if extra time
						if (currentActivityStatus.TheActivity.ExtraTime > 0)
						{
							BeginActivity(false, Guid.Empty);
							Hold(currentActivityStatus.TheActivity.ExtraTime);
							ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
						}
						else if ((int)Simulator.StatisticCollectLevel >= 2)
						{
							BeginActivity(false, Guid.Empty);
							ActivityDone(this, true, Guid.Empty, true, currentActivityStatus);
						}

						if (GeneralSettings.BlastTimes.ProhibitWorkInAreaWhenBlasting && (Simulator.Instance.SimulationSettings.Features.BlastTaskDuration + currentActivityStatus.TheActivity.ExtraTime) > 0)
						{
							Simulator.Instance.Layout.ReleaseArea(Area);
						}
					}
					else
					{
						Simulator.Instance.UnmannedPerformers.Use(this, 0);
						blastSucceed = false;
					}
				} while (!blastSucceed);
			}
			else //blast ordered by the plugin
			{
				// A plugin-ordered blast records two zero-length begin and done pairs but counts
				// as one blast for the period.
				BeginActivity(false, Guid.Empty);
				ActivityDone(this, true, Guid.Empty, true, currentActivityStatus);
				Simulator.Instance.Layout.CurrentBlastsForCurrentPeriod++;


				BeginActivity(false, Guid.Empty);
				ActivityDone(this, true, Guid.Empty, true, currentActivityStatus);
			}
		}

		/// <summary>
		/// Setup and reschedule for checking if half loads can be done.
		/// </summary>
		/// <param name="id"></param>
		protected void CheckAndRescheduleCheckToAllowHalfLoads(Guid id)
		{
			// The comparison uses the value before the increment. With a limit of 3, calls one to
			// three see 0, 1 and 2; the fourth sees 3 and refreshes the wait, so the refresh
			// happens every fourth call. When TimeBetweenCheckToClearRock is 0, no wait is set but
			// the counter still resets.
			if (LocationData != null && LocationData.AllowUntouchedRockToBeCleared)
			{
				// The counter is increased on every call, and the wait is refreshed once it
				// reaches the limit. It is reset to 0 when the limit is reached.
				if (TimesSinceLastCheckForAllowingHalfLoads++ >= LocationData.NumberOfFetchesBetweenCheckToAllowHalfLoads)
				{
					if (LocationData.TimeBetweenCheckToClearRock != 0)
					{
						//Setup or Reset Wait
						Simulator.Instance.GlobalCheckToAllowHalfLoadsProcess.ModifyWaitObject(id,
							(uint)WaitIdent.WAITIDENT_CHECKFORHALFLOADS, AllowHalfLoadCallback, 0,
							LocationData.TimeBetweenCheckToClearRock);
					}

					TimesSinceLastCheckForAllowingHalfLoads = 0;
				}
			}
		}

		protected void RemoveFromCheckForHalfLoads()
		{
			if (LocationData != null && LocationData.AllowUntouchedRockToBeCleared)
			{
				// The counter is set to the limit so the next
				// CheckAndRescheduleCheckToAllowHalfLoads call registers the wait again at once.
				TimesSinceLastCheckForAllowingHalfLoads = LocationData.NumberOfFetchesBetweenCheckToAllowHalfLoads;
				Simulator.Instance.GlobalCheckToAllowHalfLoadsProcess.RemoveWaitObject(id, (uint)WaitIdent.WAITIDENT_CHECKFORHALFLOADS);
			}
		}

		protected void AllowHalfLoadCallback(Object ti)
		{
			// Switches to normal loading only when rock is present; an empty location keeps its
			// current mode.
			if (RockData.RockInfoList != null && RockData.RockInfoList.Count > 0)
			{
				LoadUntilEmptyMode = LoadAmountModeEnum.Normal;
			}
		}

		/// <summary>
		/// Called after activity cycle is done.
		/// </summary>
		protected virtual bool ActivityCycleDone()
		{
			//Remove lock for lock free and only loose lock 
			LockList.RemoveLock(null, LockInfo.LockTypeEnum.LockedToSpecificVehicle);
			// Subscribers are notified only after the vehicle-specific lock has been released; the
			// base version always returns true.
			if (activityCycleDone != null)
				activityCycleDone(this);

			return true;
		}

		/// <summary>
		/// The base version adds nothing after blasting.
		/// </summary>
		protected virtual void AddAmountAfterBlasting(double length2Blast)
		{
			//Subclasses should override to set appropriate rocktype at development sections
		}
		#endregion

	}
}
