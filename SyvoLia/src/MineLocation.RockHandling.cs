/*
 * Manages the rock held at a mine location and the activity bookkeeping around it. FetchAmount
 * takes rock out of RockData.RockInfoList, which is an ordered list of rock portions whose head
 * entry sets the location's current rock type. AddRock and ReturnRock put rock back in. Both keep
 * hauled and received statistics and notify control objects. When a destination appears,
 * disappears or changes status, the location re-runs SetTransportDestination for its
 * loading-and-transport activity and may call olLogic.Order(), depending on InternalMode and on
 * how many vehicles the current phase needs. Loading-spot reservation, dependency triggers from
 * masters, boulder events and activity begin/done handling share currentActivityStatus and State.
 */
using System;
using System.Runtime.InteropServices;
using SyvoLia.Baseclasses;
using log4net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using SyvoLia;
using SimCore;
using Troschuetz.Random;

namespace SyvoLia.Baseclasses
{
	public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, IDependentObject, SyvoLia.Baseclasses.ISimulationLocationForPlugin
	{
		/// <summary>
		/// Works out whether the activity may be interrupted, then forwards to the four-argument
		/// overload. A preparation step is always interruptible. Otherwise both the location's
		/// AllowInteruption and the activity's own flag must be true. With actStat null,
		/// currentActivityStatus is used, so it must be non-null in that case.
		/// </summary>
		public virtual void BeginActivity(bool preparation, System.Guid performerID, ActivityStatus actStat = null)
		{
			bool allowInteruption;
			allowInteruption = true;
			if (preparation)
			{
				allowInteruption = true;
			}
			else if (actStat == null)
			{
				actStat = this.currentActivityStatus;
				// Example: location allows interruption but the activity does not, so
				// allowInteruption becomes false.
				allowInteruption = ((this.AllowInteruption) ? actStat.TheActivity.AllowInteruption : false);
			}
			else
			{
				allowInteruption = ((this.AllowInteruption) ? actStat.TheActivity.AllowInteruption : false);
			}
			this.BeginActivity(preparation, performerID, allowInteruption, actStat);
		}
		
		
		/// <summary>
		/// Completes an activity for a performer. A completion that does not match the current
		/// activity, or that arrives while a multi-vehicle current activity has not started
		/// (TimeStarted &lt; 0), only removes the performer ID and returns. Otherwise it decides
		/// whether the location is released and calls the five-argument overload with
		/// ActivityCycleStatus.CurrentStatus.
		/// </summary>
		public void ActivityDone(SimCore.CProcess p, bool master, System.Guid performerID, ActivityStatus expectedAct)
		{
			// When the activity needs several vehicles and exactly one is still working, the
			// current simulation time is stored as the work-list statistic time.
			if (expectedAct.GetVehiclesNeededAsEnum((byte) 1) == ActivityStatus.AmountEnum.Several && expectedAct.VehiclesWorking == 1)
			{
				expectedAct.StatisticCurrentTime2WorkList = Simulator.Instance.CurrentSimulationTime;
			}
			// Reference comparison through object casts, so only the very same ActivityStatus
			// instance counts as matching.
			if (((object) this.currentActivityStatus != (object) expectedAct) || (((this.currentActivityStatus.TimeStarted < 0.0)) && this.currentActivityStatus.GetVehiclesNeededAsEnum((byte) 1) == ActivityStatus.AmountEnum.Several))
			{
				// A parallel, active activity tracks its own performers, so the ID is removed from
				// expectedAct rather than from the current activity.
				if ((expectedAct.IsParallelAndActive))
				{
					expectedAct.RemovePerformerID(performerID);
					return;
				}
				else if (this.currentActivityStatus != null)
				{
					this.currentActivityStatus.RemovePerformerID(performerID);
				}
				return;
			}
			bool releaseLocation;
			releaseLocation = true;
			SyvoLia.Baseclasses.GeneralSettings.LocationLockModeEnum lockVariant;
			lockVariant = SyvoLia.Baseclasses.Simulator.Instance.Settings.LocationLockMode;
			// Only in AllActivitiesButLastUnlocked mode, and only for a MineVehicleProcess, does
			// the vehicle's ShallReleaseLocation replace the default of releasing; a null or other
			// process keeps true.
			if ((lockVariant == SyvoLia.Baseclasses.GeneralSettings.LocationLockModeEnum.AllActivitiesButLastUnlocked && ((object) p != (object) null)) && (p is MineVehicleProcess))
			{
				releaseLocation = ((MineVehicleProcess) p).ShallReleaseLocation;
			}
			this.ActivityDone(p, master, performerID, releaseLocation, this.ActivityCycleStatus.CurrentStatus);
		}
		
		/// <summary>
		/// Accumulates time per type index, growing the array on demand. Example: length 3 and
		/// index 5 gives a new array of length 6 with the first 3 values copied, then slot 5 gets
		/// time added.
		/// </summary>
		public void AddWorkTimePerTypeStatistics(int index, double time)
		{
			if (StatisticWorkTime == null)
			{
				StatisticWorkTime = new double[index + 1];
			}
			else if (index >= StatisticWorkTime.Length)
			{
				double[] newArr;
				newArr = new double[index + 1];
				System.Array.Copy(StatisticWorkTime, newArr, StatisticWorkTime.Length);
				StatisticWorkTime = newArr;
			}
			StatisticWorkTime[index] = StatisticWorkTime[index] + time;
		}
		/// <summary>
		/// Returns the rock at the head of the list, merged with the directly following entries of
		/// the same type; spot does not affect the result. Example: [Ore 100, Ore 50, Waste 30, Ore
		/// 20] gives Ore 150, because the loop stops at the first differing type. A null or empty
		/// list gives null.
		/// </summary>
		public virtual SyvoLia.Baseclasses.RockInfo GetRockAtLoc(int spot)
		{
			SyvoLia.Baseclasses.RockInfo fetchRock;
			fetchRock = null;
			if (RockData.RockInfoList != null)
			{
				if (RockData.RockInfoList.Count > 1)
				{
					fetchRock = RockData.RockInfoList[0].GetAmount(RockData.RockInfoList[0].Amount);
					SyvoLia.Baseclasses.RockTypeEnum rt;
					rt = RockData.RockInfoList[0].RockType;
					for (int i = 1; ((i < RockData.RockInfoList.Count) && (RockData.RockInfoList[i].RockType == rt)); i++)
					{
						fetchRock.AddAmount(RockData.RockInfoList[i].Amount);
					}
				}
				else if (RockData.RockInfoList.Count > 0)
				{
					// With a single entry the stored element itself is returned, not a result of
					// GetAmount.
					fetchRock = RockData.RockInfoList[0];
				}
			}
			return fetchRock;
		}
		
		/// <summary>
		/// Removes amount of rock, of the requested type or of the first entry's type when Any, and
		/// returns it as one RockInfo. An empty list returns null. A boulder blocking fetches, a
		/// missing type or too little rock throws. Afterwards it updates the hauled statistics and
		/// handles the location running empty or changing its leading rock type.
		/// </summary>
		public virtual SyvoLia.Baseclasses.RockInfo FetchAmount(long amount, int spot, int transportAlternative, SyvoLia.Baseclasses.RockTypeEnum rockType)
		{
			bool aRockBecameEmpty;
			aRockBecameEmpty = false;
			if (AutomaticTransferStatus != null && !UnlimitedAmount)
			{
				AutomaticTransferStatus.UpdateAmountAtLocation();
			}
			if (RockData.RockInfoList.Count == 0)
			{
				return null;
			}
			if ((BoulderStatus != null && BoulderStatus.BoulderAtFetch && BoulderStatus.HasBoulder))
			{
				throw new System.Exception(String.Format("Location {0} has boulder. No ore or waste can be fetched from here!", Name));
			}
			// At statistic level 2 or higher, and for non-Development locations, a fetch history
			// is kept in lastMetaData as "runningTotal;records".
			if (((int) Simulator.StatisticCollectLevel >= 2 && (Type != BaseLocation.LocationTypeEnum.Development) &&
                ((RockData.RockInfoList.Count > 0)))) 
			{
				string metaData;
				metaData = "";
				Int64 lvalue;
				lvalue = 0;
				bool newLoc;
				newLoc = true;
				// Splits at the first ';'. The prefix is parsed as the running total, and a failed
				// parse leaves 0. Without a ';' the whole string is kept as records and the total
				// starts at 0.
				if (lastMetaData != null)
				{
					int i;
					i = lastMetaData.IndexOf(';');
					metaData = lastMetaData.Substring(i + 1);
					if (i > 0)
					{
						string v;
						v = lastMetaData.Substring(0, i);
						Int64.TryParse(v, out lvalue);
					}
				}
				lvalue += amount;
				if (!String.IsNullOrEmpty(metaData))
				{
					int i;
					// newLoc becomes false only when the text before the last '&' equals the head
					// entry's ToString(), in which case the record is written without a type
					// header.
					i = metaData.LastIndexOf('&');
					if (i >= 0)
					{
						string v;
						v = metaData.Substring(0, i);
						if (v == RockData.RockInfoList[0].ToString())
						{
							newLoc = false;
						}
					}
				}
				if (newLoc)
				{
					// Example: Ore at time 3600 with 500 left, fetching 100, appends
					// "Ore&3600:500:-100\n". The amount written is the head entry's amount before
					// this fetch.
					metaData += String.Format("{0}&{1}:{2}:{3}\n", RockData.RockInfoList[0].RockType, (long) Simulator.Instance.CurrentSimulationTime, RockData.RockInfoList[0].Amount, -amount);
				}
				else
				{
					metaData += String.Format("{0}:{1}:{2}\n", (long) Simulator.Instance.CurrentSimulationTime, RockData.RockInfoList[0].Amount, -amount);
				}
				// Example result: "100;Ore&3600:500:-100\n", with the running total in front of
				// the ';'.
				lastMetaData = String.Format("{0};{1}", lvalue, metaData);
			}
			int index;
			index = 0;
			if (rockType != SyvoLia.Baseclasses.RockTypeEnum.Any)
			{
				// Empty-bodied loop that leaves index at the first entry of the requested type.
				for (index = 0; (index < RockData.RockInfoList.Count && RockData.RockInfoList[index].RockType != rockType); index++);
				if (index >= RockData.RockInfoList.Count)
				{
					throw new System.Exception("Not enough rock for the specifed rock type exist to fetch!");
				}
			}
			SyvoLia.Baseclasses.RockInfo fetchRock;
			SyvoLia.Baseclasses.RockTypeEnum localRockType;
			if (!UnlimitedAmount)
			{
				localRockType = RockData.RockInfoList[index].RockType;
				// A zero-amount fetch from the chosen entry gives the accumulator that the loop
				// below fills; localRockType restricts which entries may contribute.
				fetchRock = RockData.RockInfoList[index].FetchAmount(0);
				// Walks from index while more is needed and skips entries of other types. Example:
				// [Ore 60, Waste 10, Ore 80], amount 100, type Any. Ore 60 is fully taken and
				// removed. Waste is skipped. 40 is taken from Ore 80. The list ends as [Waste 10,
				// Ore 40] and the result holds 100.
				for (int i = index; (i < RockData.RockInfoList.Count && amount > fetchRock.Amount); i++)
				{
					if (RockData.RockInfoList[i].RockType == localRockType)
					{
						// When the remaining need equals the entry's amount, the whole entry is
						// taken and removed rather than left at zero.
						if (amount - fetchRock.Amount >= RockData.RockInfoList[i].Amount)
						{
							if (this.BoulderStatus != null && BoulderStatus.BoulderAtFetch)
							{
								BoulderStatus.GetAmount(RockData.RockInfoList[i].Amount, RockData.RockInfoList[i].RockType);
							}
							fetchRock.AddAmount(RockData.RockInfoList[i].Amount);
							aRockBecameEmpty = true;
							RockData.RockInfoList.RemoveAt(i);
							// Steps back so the entry that shifted into slot i after RemoveAt is
							// examined next.
							i--;
						}
						else
						{
							if (this.BoulderStatus != null && BoulderStatus.BoulderAtFetch)
							{
								BoulderStatus.GetAmount(amount - fetchRock.Amount, RockData.RockInfoList[i].RockType);
							}
							RockData.RockInfoList[i].FetchAmount(amount - fetchRock.Amount, null);
							fetchRock.AddAmount(amount - fetchRock.Amount);
						}
					}
				}
			}
			else
			{
				// With unlimited amount nothing is removed from the list; the full amount is taken
				// from one entry, and the boulder is charged with the first entry's type.
				if (BoulderStatus != null && BoulderStatus.BoulderAtFetch)
				{
					BoulderStatus.GetAmount(amount, RockData.RockInfoList[0].RockType);
				}
				localRockType = RockData.RockInfoList[index].RockType;
				fetchRock = RockData.RockInfoList[index].FetchAmount(amount);
			}
			if (fetchRock.Amount < amount)
			{
				throw new System.Exception("Not enough ore or waste at location!");
			}
			// A negative alternative falls back to the current activity's L&T alternative, and
			// then to 0, so currentActivityStatus must be set when callers pass a negative value.
			if (transportAlternative < 0)
			{
				transportAlternative = currentActivityStatus.LTStatus.TransportAlternative;
				if (transportAlternative < 0)
				{
					transportAlternative = 0;
				}
			}
			// Statistics are indexed [transport alternative, rock type]; the total and current
			// counters grow together.
			StatisticTotalHauledKilos[transportAlternative, (int) localRockType] += amount;
			StatisticCurrentHauledKilos[transportAlternative, (int) localRockType] += amount;
			if (aRockBecameEmpty)
			{
				// The list was emptied: the location turns Empty and the layout is told about it.
				// Load-until-empty or clear-untouched-rock modes revert to LoadToCapacity, and an
				// unlimited-capacity location is offered again as a destination.
				if (RockData.RockInfoList.Count == 0)
				{
					State = SyvoLia.Baseclasses.LocationStateEnum.Empty;
					if (RecipientType != RecipientTypeEnum.None)
					{
						SyvoLia.Baseclasses.Simulator.Instance.Layout.DestLocationChangedStatus(this);
					}
					if (LocationData != null && (LoadUntilEmptyMode == SyvoLia.Baseclasses.LoadAmountModeEnum.LoadUntilEmpty || (LocationData.AllowUntouchedRockToBeCleared && LocationData.TimeBetweenCheckToClearRock > 0)))
					{
						LoadUntilEmptyMode = SyvoLia.Baseclasses.LoadAmountModeEnum.LoadToCapacity;
						RemoveFromCheckForHalfLoads();
						if (LocationData != null && LocationData.UnlimitedCapacity)
						{
							SyvoLia.Baseclasses.Simulator.Instance.Layout.DestLocationGotAvailable(this);
						}
					}
				}
				else if (((RockData.RockInfoList[0].RockType != localRockType && this.ActivityCycleStatus != null)))
				{
					if ((SyvoLia.Baseclasses.ActivityCycleStatus.TransportDestinationNeeded && SetTransportDestination(this.currentActivityStatus, RockData.RockInfoList[0], null) && InternalMode == InternalModeEnum.LoadingHalted))
					{
						olLogic.Order();
					}
					if (InternalMode == InternalModeEnum.Free)
					{
						// Case when we had empty last one time, and set free mode.
						// Then we start loading often now when new rocks are added, and we therefor set
						// the Order opertation at once to make sure we are still free.
						olLogic.Order();
					}
				}
			}
			// Dependents waiting on FetchRock are checked only when rock was actually taken.
			if ((TriggerOn != null && TriggerOn.Contains(TriggerOnEnum.FetchRock) && fetchRock != null && fetchRock.Amount > 0))
			{
				CheckDependentObjects(TriggerOnEnum.FetchRock);
			}
			if (ControlObjects != null)
			{
				for (int i = 0; i < ControlObjects.Count; i++)
				{
					ControlObjects[i].AmountFetched(ID, amount);
				}
			}
			if (((int) Simulator.SimulationDebugLevel != 0) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AmountReceivedAndHauled) != 0 && Simulator.DebugFilters.ShallDebugLocation(this))
			{
				// The logged total adds transport alternatives 0 and 1 only.
				Simulator._logger.InfoFormat("Time:{0}. loc {1} ha hauled {2}. Tot amount:{3}", Simulator.Instance.CurrentSimulationTime, Name, fetchRock.RockType, StatisticTotalHauledKilos[0, (int) fetchRock.RockType] + StatisticTotalHauledKilos[1, (int) fetchRock.RockType]);
			}
			return fetchRock;
		}
		
		/// <summary>
		/// Adds rock, with statistics counted only when updateStatistics is 1 and the location is
		/// not unlimited. An amount of long.MaxValue switches the location to unlimited, after
		/// which received statistics stop. The actual insert is done by the bool overload. The
		/// follow-up triggers are skipped when the L&amp;T transport method for this rock type,
		/// alternative 0, is AutoBackAndForth.
		/// </summary>
		public virtual void AddRock(SyvoLia.Baseclasses.RockInfo rock, byte updateStatistics)
		{
			if (!UnlimitedAmount)
			{
				if (updateStatistics == 1)
				{
					StatisticTotalRecievedKilos[(int) rock.RockType] += rock.Amount;
					StatisticCurrentRecievedKilos[(int) rock.RockType] += rock.Amount;
				}
				if (rock.Amount == long.MaxValue)
				{
					UnlimitedAmount = true;
				}
				else if (AutomaticTransferStatus != null)
				{
					AutomaticTransferStatus.UpdateAmountAtLocation();
				}
			}
			SyvoLia.Baseclasses.LocationStateEnum beforeState;
			// The state is captured before the insert so that an Empty-to-filled transition can be
			// detected afterwards.
			beforeState = State;
			this.AddRock(rock, (updateStatistics == 0) ? false : true);
			if (ActivityCycleStatus != null && ActivityCycleStatus.LoadingAndTransportActivity != null && ActivityCycleStatus.LoadingAndTransportActivity.TheActivity.LTInfo[0, rock.RockType].TransportMethod == TransportMethodEnum.AutoBackAndForth)
			{
				// Do not trig anything
			}
			else
			{
				if (((beforeState == SyvoLia.Baseclasses.LocationStateEnum.Empty && State != SyvoLia.Baseclasses.LocationStateEnum.Empty &&
                    ActivityCycleStatus != null)) &&
ActivityCycleStatus.LoadingAndTransportActivity != null &&
                    PrioritizedLocationForLTandCleaning) 
				{
					// Triggers the call to prioritize a location where L&T leads to cleaning. All locations where L&T goes to must be checked.
					PrioritizedLocationShallTrigger = true;
				}
				if (ControlObjects != null)
				{
					for (int i = 0; i < ControlObjects.Count; i++)
					{
						ControlObjects[i].AmountAdded(ID, rock.Amount);
					}
				}
				// Runs on every add outside AutoBackAndForth, so the half-load check is re-planned
				// as the amount grows.
				CheckAndRescheduleCheckToAllowHalfLoads(ID);
				if (((int) Simulator.SimulationDebugLevel != 0) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.AmountReceivedAndHauled) != 0 && Simulator.DebugFilters.ShallDebugLocation(this))
				{
					Simulator._logger.InfoFormat("Time:{0}. loc {1} receives {2}. Tot amount:{3}", Simulator.Instance.CurrentSimulationTime, Name, rock.RockType, StatisticTotalRecievedKilos[(int) rock.RockType]);
				}
			}
		}
		
		/// <summary>
		/// Outside plugin work modes, each known work mode sets Priority to 0 and any other mode
		/// throws. With a plugin work mode, Priority is left as it was. The priority field is
		/// returned.
		/// </summary>
		public virtual double CalculatePriority()
		{
			if (!Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
			{
				switch ((SyvoLia.Baseclasses.WorkModeEnum) Simulator.Instance.Settings.WorkModeInfo.WorkMode)
				{
					case WorkModeEnum.Standard:
					{
						Priority = 0;
						break;
					}
					case WorkModeEnum.Reroute:
					{
						Priority = 0;
						break;
					}
					case WorkModeEnum.Cut:
					{
						Priority = 0;
						break;
					}
					case WorkModeEnum.LT:
					{
						Priority = 0;
						break;
					}
					case WorkModeEnum.NewTrench:
					{
						Priority = 0;
						break;
					}
					default:
					{
						throw new Exception("Not implemented yet!");
					}
				}
			}
			return priority;
		}
		
		/// <summary>
		/// Acts only while InternalMode is Work; in any other mode the call has no effect.
		/// </summary>
		public void CancelWork()
		{
			if (InternalMode == InternalModeEnum.Work)
			{
				this.olLogic.Order();
			}
		}
		/// <summary>
		/// When an activity had started (StartedTime &gt;= 0), its statistics are reported as
		/// finished with the phase negated, e.g. phase 2 becomes -2. The lock and the phase
		/// callback are cleared before the base class terminates.
		/// </summary>
		public override void terminate()
		{
			if (StartedTime >= 0 && currentActivityStatus != null)
			{
				ReportStatisticsActivityFinished(true, unchecked((sbyte)-currentActivityStatus.CurrentPhase), false, 0);
			}
			lockedBy = null;
			if (currentActivityStatus != null)
			{
				currentActivityStatus.ActivityPhaseDoneCallback = null;
			}
			base.terminate();
		}
		
		
		/// <summary>
		/// A single loading spot, index 0, is handed out. The result is -1 when the location is
		/// invalid, busy, empty or already reserved; otherwise the counter is incremented and 0 is
		/// returned.
		/// </summary>
		public virtual int ReserveLoadingSpot(long amount)
		{
			if (Invalid || State == LocationStateEnum.Busy)
			{
				return -1;
			}
			if (this.ReservedLoadingSpots[0] > 0 || State == LocationStateEnum.Empty)
			{
				return -1;
			}
			this.ReservedLoadingSpots[0]++;
			return 0;
		}
		
		/// <summary>
		/// Throws when the spot has no reservation, so every release must pair with a successful
		/// ReserveLoadingSpot.
		/// </summary>
		public virtual void ReleaseLoadingSpot(int spot)
		{
			if (ReservedLoadingSpots[spot] == 0)
			{
				throw new System.Exception("Cannot release a non-reserved loading spot!");
			}
			ReservedLoadingSpots[spot]--;
		}
		/// <summary>
		/// True only when the current phase needs several vehicles, slave vehicles are still
		/// needed, and at least one free vehicle whose master type is not Draglinebucket exists.
		/// The search stops at the first such vehicle.
		/// </summary>
		public bool ShallCheckMoreWork()
		{
			if (currentActivityStatus != null && ((currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) == ActivityStatus.AmountEnum.Several && currentActivityStatus.SlaveVehiclesNeeded > 0)))
			{
				bool found;
				found = false;
				for (int i = 0; ((!found && i < Simulator.Instance.Vehicles.Count)); i++)
				{
					if ((((Simulator.Instance.Vehicles[i].IsFree && Simulator.Instance.Vehicles[i].TheVehicle.MasterVehicle != SyvoLia.Baseclasses.ObjectTypeEnum.Draglinebucket))))
					{
						found = true;
					}
				}
				if (found)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Reacts to another location becoming a destination. A new path discards cached
		/// destination searches. A busy loading location re-runs SetTransportDestination for its
		/// current transport rock and returns. Otherwise a location that is not Full and has no
		/// rock in the loader bucket drops its destination, so it is chosen again later.
		/// </summary>
		public virtual void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
		{
			if (newPath)
			{
				DestinationsSearchedInfo = null;
				NotPossibleDestinations.Clear();
				if (Destinations != null)
				{
					Destinations.Clear();
				}
			}
			if (LocationData == null || LocationData.AllowLoadingFromThis)
			{
				if ((State != SyvoLia.Baseclasses.LocationStateEnum.Empty && State != SyvoLia.Baseclasses.LocationStateEnum.Free && currentActivityStatus != null && ((object) loc != (object) this)))
				{
					ActivityStatus act;
					act = ActivityCycleStatus.LoadingAndTransportActivity;
					if ((act != null && act.LTStatus.CurrentTransportRock != null))
					{
						bool shouldExecute;
						shouldExecute = true;
						// On a new path with an alternative already chosen,
						// ExtremeCostNotReachableOutside routes are left alone, and
						// CostNotReachableFast routes are re-evaluated only while their
						// destination is unreachable.
						if ((newPath && act.CurrentTransportAlternative >= 0))
						{
							SyvoLia.Baseclasses.DestinationEnum destId;
							destId = act.CurrentDestinationTypeID;
							switch (destId)
							{
								case DestinationEnum.ReRouteExtremeCostNotReachableOutside:
								{
									shouldExecute = false;
									break;
								}
								case DestinationEnum.ReRouteCostNotReachableFast:
								{
									shouldExecute = (!act.CurrentTransportDestinationReachable);
									break;
								}
								default:
								{
									break;
								}
							}
						}
						if (shouldExecute)
						{
							SyvoLia.Baseclasses.ActivityStatus.AmountEnum vehicleAmountDuringPhase;
							// Captured before SetTransportDestination so that a drop from Several
							// to fewer vehicles caused by the new destination can be seen below.
							vehicleAmountDuringPhase = act.GetVehiclesNeededAsEnum(act.CurrentPhase);
							DestinationsSearchedInfo = null;
							bool reCheckPossible;
							reCheckPossible = false;
							if (SetTransportDestination(act, act.LTStatus.CurrentTransportRock, loc))
							{
								reCheckPossible = true;
							}
							if (reCheckPossible)
							{
								if (currentActivityStatus == act)
								{
									// The phase no longer needs several vehicles while some are
									// still working in Free mode, so the location orders its
									// logic, releases the first waiting vehicle if it is a plain
									// Vehicle, and leaves the Works list.
									if (InternalMode == InternalModeEnum.Free && currentActivityStatus.VehiclesWorking > 0 && vehicleAmountDuringPhase == ActivityStatus.AmountEnum.Several && act.GetVehiclesNeededAsEnum(act.CurrentPhase) != ActivityStatus.AmountEnum.Several)
									{
										olLogic.Order();
										if (WaitList.Current > 0 && ((MineVehicleProcess) WaitList.First()).TheVehicle.MasterVehicle == SyvoLia.Baseclasses.ObjectTypeEnum.Vehicle)
										{
											WaitList.Order();
										}
										SyvoLia.Baseclasses.Simulator.Instance.Works.RemoveLocation(this, null);
									}
									if (InternalMode == InternalModeEnum.LoadingHalted)
									{
										olLogic.Order();
									}
								}
								else if (act.ParallelInfo != null)
								{
									act.ParallelInfo.Vehicle.ContinueParallelActivity(act);
								}
								if ((TransportDestination != null && newPath))
								{
									act.CurrentTransportDestinationReachable = true;
								}
							}
							return;
						}
					}
					// Reached whenever this branch applies, so the clearing logic below runs only
					// for locations not handled above.
					return;
				}
			}
			if ((State != SyvoLia.Baseclasses.LocationStateEnum.Full && currentActivityStatus != null && ((object) loc != (object) this && loc != null)))
			{
				// The destination is dropped only when the loader bucket holds no rock.
				if (RockInLoaderBucket == null || RockInLoaderBucket.Amount == 0)
				{
					this.TransportDestination = null;
					if (((int) Simulator.SimulationDebugLevel != 0 && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.TransportDestinationAssignment) != 0 && Simulator.DebugFilters.ShallDebugLocation(this)))
					{
						Simulator._logger.InfoFormat("Time:{0}. Loc {1} dest: null. New dest available and this hasn't L&T", Simulator.Instance.CurrentSimulationTime, this.Name);
					}
					if (ActivityCycleStatus.LoadingAndTransportActivity != null)
					{
						ActivityCycleStatus.LoadingAndTransportActivity.ResetLastAlternative();
					}
				}
			}
		}
		/// <summary>
		/// Reacts only when loc is this location's current TransportDestination. The time is
		/// recorded. During an L&amp;T activity whose transport target is loc, a new destination is
		/// searched for with no preset location. Otherwise the destination is simply cleared.
		/// </summary>
		public virtual void DestinationHasBecomeUnAvailable(MineLocation loc)
		{
			if ((currentActivityStatus != null && ((object) loc == (object) TransportDestination)))
			{
				tttDestUnavailable = Simulator.Instance.CurrentSimulationTime;
				ActivityStatus act;
				act = ActivityCycleStatus.LoadingAndTransportActivity;
				if ((act != null && currentActivityStatus.TheActivity.Type == SyvoLia.Baseclasses.ActivityTypeEnum.LoadingTransport))
				{
					MineLocation dest;
					dest = act.GetTransportLoc();
					if ((act.LTStatus.CurrentTransportRock != null && ((object) dest == (object) loc)))
					{
						this.SetTransportDestination(act, act.LTStatus.CurrentTransportRock, null);
					}
				}
				else
				{
					TransportDestination = null;
				}
			}
		}
		/// <summary>
		/// Checks run in order. First the operational, broken, enabled, allowed-type and
		/// receive-state gate. Then the specific rock ID, the inherited receive configuration and
		/// the active receive configuration, where the first non-Available answer wins. Then type
		/// compatibility. OnlyFromOneArea reads LocationData, which must then be non-null.
		/// </summary>
		public virtual SyvoLia.Baseclasses.TransportDestinationStatus CanRecieveRock(SyvoLia.Baseclasses.RockInfo rock, int fromArea, System.Guid fromOtherLocationID, SyvoLia.Baseclasses.WorkAreaTypeEnum workAreaType)
		{
			if (((OperationalStatus == SyvoLia.Baseclasses.LocationOperationalStatus.Running) && !IsBroken && Enable && AvailableToRecieveRock && AllowedRockTypeToRecieve != null && AllowedRockTypeToRecieve[(int) rock.RockType] && ((RecieveState == RecieveStatusEnum.Default || (RecieveState == RecieveStatusEnum.OnlyFromOneArea && fromArea == LocationData.AllowRockOnlyFromArea)))))
			{
				if (CanOnlyRecieveSpecificRockID != System.Guid.Empty && CanOnlyRecieveSpecificRockID != rock.RockPropertyID)
				{
					return TransportDestinationStatus.WillBeAvailableForRock;
				}
				if (inheritedReceiveConfiguration != null)
				{
					TransportDestinationStatus tdStatus;
					if ((tdStatus = CanReceiveRock(inheritedReceiveConfiguration, rock, fromArea, workAreaType)) != TransportDestinationStatus.AvailableForRock)
					{
						return tdStatus;
					}
				}
				if (ReceiveStatus != null && ReceiveStatus.ActiveConfiguration != null)
				{
					TransportDestinationStatus tdStatus;
					if ((tdStatus = CanReceiveRock(ReceiveStatus.ActiveConfiguration, rock, fromArea, workAreaType)) != TransportDestinationStatus.AvailableForRock)
					{
						return tdStatus;
					}
				}
				// Rock of a different type than the head entry is refused for now but reported as
				// WillBeAvailableForRock.
				if (RockData.RockInfoList.Count == 0 || (RockData.RockInfoList[0].RockType == rock.RockType))
				{
					return TransportDestinationStatus.AvailableForRock;
				}
				return TransportDestinationStatus.WillBeAvailableForRock;
			}
			if (IsBroken)
			{
				return TransportDestinationStatus.ManuallyUnavailable;
			}
			// With receiving switched off, a location with no free amount reports Filled;
			// otherwise it has reached its assigned maximum.
			if (!AvailableToRecieveRock)
			{
				if (FreeAmount <= 0)
				{
					return TransportDestinationStatus.Filled;
				}
				return TransportDestinationStatus.ReachedMaxAmountAssigned;
			}
			return TransportDestinationStatus.WillBeAvailableForRock;
		}
		/// <summary>
		/// Returns the requested amount unchanged, so callers always see the full amount granted.
		/// </summary>
		public long Reserve2RecieveAmount(SyvoLia.Baseclasses.RockInfo rc, long amountInKilos)
		{
			// All is handled in LoadLocations
			return amountInKilos;
		}
		public long ReportRecieve(SyvoLia.Baseclasses.RockInfo rc, long amountInKilos)
		{
			// All is handled in LoadLocations
			return amountInKilos;
		}
		public long DecreaseReserved2Recieve(SyvoLia.Baseclasses.RockInfo rc, long amountInKilos)
		{
			// All is handled in LoadLocations
			return amountInKilos;
		}
		/// <summary>
		/// Removes the first dependency entry matching this master and trigger; FetchRock entries
		/// are kept. Entries linked to the removed one are removed too. Once all masters of the
		/// link type are done, a Place link withdraws the location as a recipient or starts 3D
		/// work, and a Work link orders the location's logic.
		/// </summary>
		public virtual void DependentMasterDone(IDependentMaster master, SyvoLia.Baseclasses.TriggerOnEnum trigger, SyvoLia.Baseclasses.LinkActionTypeEnum linkActionType)
		{
			// Remove the dependent object corresponding to this master.
			if (DependentMasterObjects != null)
			{
				for (int i = 0; i < DependentMasterObjects.Count; i++)
				{
					if (DependentMasterObjects[i].DependentObject == master && DependentMasterObjects[i].TriggerOn == trigger)
					{
						if (trigger != TriggerOnEnum.FetchRock)
						{
							DependentObjectInfo di;
							di = DependentMasterObjects[i];
							DependentMasterObjects.RemoveAt(i--);
							// if initial action is triggered, maybe we can remove some more
							if (di.LinkedObjectIDs != null)
							{
								for (int h = 0; h < DependentMasterObjects.Count; h++)
								{
									if (di.LinkedObjectIDs.Contains(DependentMasterObjects[h].DependentObject.ID))
									{
										// Steps h back after removal so that the shifted entry is
										// not skipped.
										DependentMasterObjects.RemoveAt(h--);
									}
								}
							}
							// We only remove one
							if (((int) Simulator.SimulationDebugLevel != 0) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.Dependencies) != 0 && Simulator.DebugFilters.ShallDebugLocation(this))
							{
								Simulator._logger.InfoFormat("--Time:{0}; Loc {1} triggered by master {2} on {3}. Undone triggers {4}", Simulator.Instance.CurrentSimulationTime, this.Name, master.ID, linkActionType, DependentMasterObjects.GetNumberOfUndone(linkActionType));
							}
							break;
						}
					}
				}
			}
			switch (linkActionType)
			{
				case LinkActionTypeEnum.Place:
				{
					// Check if all masters are done. Only then can we start work
					if (DependentMasterObjects == null || DependentMasterObjects.IsAllDoneForType(linkActionType))
					{
						if (RecipientType != RecipientTypeEnum.None)
						{
							MineLayout layout;
							layout = SyvoLia.Baseclasses.Simulator.Instance.Layout;
							layout.RemoveAsProcessLocation(ID);
							RecieveState = RecieveStatusEnum.None;
						}
						if ((SyvoLia.Baseclasses.Simulator.Instance.Does3DEngineExist && RecipientType == RecipientTypeEnum.None))
						{
							Add3DEvent(SimEvent.SimEventEnum.StartWork, 0, 0);
						}
					}
					break;
				}
				case LinkActionTypeEnum.Work:
				{
					// Check if all masters are done. Only then can we start work
					if (DependentMasterObjects == null || DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Work))
					{
						this.olLogic.Order();
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Only during a loading-transport activity is rock put back: the hauled statistics are
		/// reduced for a non-negative alternative, and the rock is added with flag 0, so it is not
		/// counted as received. currentActivityStatus must be non-null.
		/// </summary>
		public virtual void ReturnRock(SyvoLia.Baseclasses.RockInfo rock, int transportAlternative)
		{
			if (currentActivityStatus.TheActivity.Type == SyvoLia.Baseclasses.ActivityTypeEnum.LoadingTransport)
			{
				if (transportAlternative >= 0)
				{
					StatisticTotalHauledKilos[transportAlternative, (int) rock.RockType] -= rock.Amount;
					StatisticCurrentHauledKilos[transportAlternative, (int) rock.RockType] -= rock.Amount;
				}
				this.AddRock(rock, 0);
			}
		}
		

		/// <summary>
		/// True when there are no dependency entries or all of them are done for the link type.
		/// </summary>
		public bool CanObjectStartWithDependencies(LinkActionTypeEnum linkActionType)
		{
			if (DependentMasterObjects == null || DependentMasterObjects.IsAllDoneForType(linkActionType))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Starts the current activity with process p and schedules PerformedDone on the global
		/// wait process. The wait is the remaining activity time if positive. Otherwise it is the
		/// computed activity time, but only when time &lt;= 0 and no vehicles are needed; a
		/// positive time gives a wait of 0.
		/// </summary>
		public virtual void PerformActivityWithOtherProcess(CProcess p, double time, Guid performerID, bool canFinish)
		{
			double now;
			double rest;
			double maxWaitTime;
			rest = 0.0;
			maxWaitTime = 0.0;
			now = SimCore.Scheduler.scheduler().CurrentTime();
			if (this.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
			{
				rest = this.ActivityCycleStatus.TimeLeft4CurrentActivity;
			}
			else
			{
				if (time <= 0 && !this.CurrentActivityStatus.TheActivity.AreVehiclesNeeded)
				{
					maxWaitTime = this.CurrentActivityStatus.GetTimeToPerformActivity(FaceProfileID, ((StartInfo != null)) ? StartInfo.ActivityProgress : 0);
				}
				rest = maxWaitTime;
			}
			currentActivityStatus.ActivityPerformer = p;
			this.BeginActivity(false, performerID, null);
			this.ActivityCycleStatus.TimeLeft4CurrentActivity = rest;
			TimeInfo waitInf;
			waitInf = new TimeInfo(rest, now, canFinish, SyvoLia.Baseclasses.Simulator.Instance.GlobalWaitProcess, performerID);
			if (rest > 0)
			{
				// The wait object is keyed by this location's id and the
				// WAITIDENT_PERFORMWITHOTHERPROCESS ident.
				SyvoLia.Baseclasses.Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.id, (uint) WaitIdent.WAITIDENT_PERFORMWITHOTHERPROCESS, new WaitTimeMulti.WaitTimeDoneDelegate(PerformedDone), waitInf, rest);
			}
			else
			{
				// A non-positive rest is registered as an immediate wait of 0, although waitInf
				// keeps the value computed above.
				rest = 0.0;
				SyvoLia.Baseclasses.Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.id, (uint) WaitIdent.WAITIDENT_PERFORMWITHOTHERPROCESS, new WaitTimeMulti.WaitTimeDoneDelegate(PerformedDone), waitInf, rest);
			}
		}
		/// <summary>
		/// A lighter form of CanRecieveRock that only checks layout availability, enabling, allowed
		/// type, receive state and the specific rock ID, with no broken state or receive
		/// configurations.
		/// </summary>
		public bool CanRecieveRockNormally(SyvoLia.Baseclasses.RockInfo rock, int fromArea)
		{
			if (AvailableInLayout && Enable && AllowedRockTypeToRecieve != null && AllowedRockTypeToRecieve[(int) rock.RockType] && ((RecieveState == RecieveStatusEnum.Default || (RecieveState == RecieveStatusEnum.OnlyFromOneArea && fromArea == LocationData.AllowRockOnlyFromArea))))
			{
				if (CanOnlyRecieveSpecificRockID != System.Guid.Empty && CanOnlyRecieveSpecificRockID != rock.RockPropertyID)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// True when the location is enabled, at least one rock type is allowed, and receiving is
		/// not switched off.
		/// </summary>
		public bool CanReceiveAnyRock()
		{
			if (Enable && AllowedRockTypeToRecieve != null && (System.Array.IndexOf<bool>(AllowedRockTypeToRecieve, true) >= 0) && RecieveState != RecieveStatusEnum.None)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Re-tests loc for the current transport rock using this location's area and work-area
		/// type. A location that became acceptable and is not the destination, or the destination
		/// that became unacceptable, triggers SetTransportDestination, with null in the second
		/// case. Otherwise a still-acceptable destination passes on its active receive
		/// configuration.
		/// </summary>
		public virtual void DestLocationChangedStatus(MineLocation loc)
		{
			if (currentActivityStatus != null)
			{
				ActivityStatus act;
				act = ActivityCycleStatus.LoadingAndTransportActivity;
				if (((object) loc != (object) this && act != null && act.LTStatus.CurrentTransportRock != null))
				{
					ActivityStatus.AmountEnum vehicleAmountDuringPhase;
					vehicleAmountDuringPhase = act.GetVehiclesNeededAsEnum(act.CurrentPhase);
					SyvoLia.Baseclasses.TransportDestinationStatus status;
					status = loc.CanRecieveRock(act.LTStatus.CurrentTransportRock, Area, System.Guid.Empty, WorkAreaType);
					bool locationOk;
					locationOk = (status == TransportDestinationStatus.AvailableForRock);
					if ((locationOk && ((object) loc != (object) TransportDestination)) || ((object) loc == (object) TransportDestination && !locationOk))
					{
						if (SetTransportDestination(act, act.LTStatus.CurrentTransportRock, (locationOk ? loc : null)))
						{
							// Same vehicle-count drop handling as in
							// NewDestinationHasBecomeAvailable, here only for the current
							// activity.
							if (InternalMode == InternalModeEnum.Free && currentActivityStatus.VehiclesWorking > 0 && vehicleAmountDuringPhase == ActivityStatus.AmountEnum.Several && act.GetVehiclesNeededAsEnum(act.CurrentPhase) != ActivityStatus.AmountEnum.Several && ((object) act == (object) currentActivityStatus))
							{
								olLogic.Order();
								if (WaitList.Current > 0 && ((MineVehicleProcess) WaitList.First()).TheVehicle.MasterVehicle == SyvoLia.Baseclasses.ObjectTypeEnum.Vehicle)
								{
									WaitList.Order();
								}
								SyvoLia.Baseclasses.Simulator.Instance.Works.RemoveLocation(this, null);
							}
							if (InternalMode == InternalModeEnum.LoadingHalted)
							{
								olLogic.Order();
								return;
							}
						}
					}
					else if (((object) loc == (object) TransportDestination) && ((object) loc.ActiveReceiveConfiguration != null) && CanReceiveAnyRock())
					{
						InheritedReceiveConfiguration = loc.ActiveReceiveConfiguration;
					}
				}
			}
		}
		
		/// <summary>
		/// A fixed boulder frees a Busy location, passing State through Free to Unassigned, and
		/// orders its logic. A new boulder makes the location Busy, and for activities without
		/// vehicles it requests an immediate fix.
		/// </summary>
		public void BoulderEvent(bool boulderFixed)
		{
			if (boulderFixed)
			{
				if (State == SyvoLia.Baseclasses.LocationStateEnum.Busy)
				{
					State = SyvoLia.Baseclasses.LocationStateEnum.Free;
					State = SyvoLia.Baseclasses.LocationStateEnum.Unassigned;
					olLogic.Order();
				}
			}
			else
			{
				State = SyvoLia.Baseclasses.LocationStateEnum.Busy;
				if (currentActivityStatus != null && !currentActivityStatus.TheActivity.AreVehiclesNeeded)
				{
					BoulderStatus.ShallFixBoulderNow = true;
				}
			}
		}
		

		/// <summary>
		/// Empty here; being virtual, it can be overridden in derived classes.
		/// </summary>
		public virtual void ActivityDone4ProductionLogic(bool last, ActivityStatus nextActivity)
		{
		}
		/// <summary>
		/// Uses the rock property's fill factor, or 100 when no property is set.
		/// </summary>
		public int GetFillFactor(bool bucket)
		{
			if (RockProperty != null)
			{
				return RockProperty.GetFillFactor(bucket);
			}
			return 100;
		}
		/// <summary>
		/// Returns the vehicle at a wait-list position, or null when index is not below Current.
		/// ActivityProcess entries map to the vehicle of their parallel activity, and other entries
		/// are cast directly to MineVehicleProcess.
		/// </summary>
		public MineVehicleProcess GetVehicleInWaitList(int index)
		{
			MineVehicleProcess v;
			v = null;
			if (index < WaitList.Current)
			{
				object o;
				o = WaitList[index];
				if (o is ActivityProcess)
				{
					v = ((ActivityProcess) WaitList[index]).ActivityToPerform.ParallelInfo.Vehicle;
				}
				else
				{
					v = ((MineVehicleProcess) WaitList[index]);
				}
			}
			return v;
		}
	}
}
