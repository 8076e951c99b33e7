using System;
using System.Collections.Generic;

using SimCore;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A train is a vehicle with wagons.
	/// </summary>
	[Serializable]
	public partial class TrainVehicle: MineVehicle, ISerializable, ILoadingTransportStatisticsPeriod, IControlledObject
	{
		public int							WaitTimeIfNotFull;
		private		int						trammingCapacityPerWagon	= 20000;
		public		int						TimesEmpty;
		public		int						TimesEmpty2;
		public		int						TimesFull;
		private		RockInfo				m_CurrentLoad				= new RockInfo(RockTypeEnum.Ore, 100);
		private		int						wagons						= 1;
		public		DistributionInfoList	LoadTimes					= new DistributionInfoList(false);
		public		DistributionInfoList	DumpTimes					= new DistributionInfoList(false);
		public		List<int[]>				StatisticsTimesFullEmpty	= new List<int[]>();
		public		List<int>				StatisticsCancelledTurns	= new List<int>();
		private		int						cancelledTurns				= 0;
		public		List<int>				StatisticsRunTurns			= new List<int>();
		private		int						runTurns					= 0;
		public		List<double>			StatisticsLoadedAmount		= new List<double>();
		private		double					currentLoadedAmount			= 0;
		private		int						minimumFillGrade			= 0;
		private		LTStatisticSettings		lTSettings					= new LTStatisticSettings();
		public		bool					PrioritizeMaximumLoad		= false;
		public		bool					DriveWhenFreeAmountExist	= false;
		private		int[]					destinationInfo				= new int[2];
		public		WorkQueueControlObject	WorkQueue					= null;
		private		double					timeAtWorkQueue				= -1;
		public		Guid					WorkQueueGUID				= Guid.Empty;
		private		BaseLocation			destinationInfoTravelLoc	= null;
		private LTStatistic lTStatistic = null;
		private MineLocation destLoc = null;
		private long reservedAmountAtDest;
		private RockInfo reservedRockType;

		/// <summary>
		/// Initialize the vehicle. Adjust setting from base class.
		/// </summary>
		/// <param name="CreateSimThread"></param>
		/// <param name="id"></param>
		public TrainVehicle(bool CreateSimThread, Guid id): base(CreateSimThread, id)
		{
			PossibleActivities	= new ActivityTypeEnum[1] {ActivityTypeEnum.LoadingTransport};
			MasterVehicle		= ObjectTypeEnum.Slave;
		}

		#region serialization
		/// <summary>
		/// Deserialization constructor. Used to retrieve old saved data.
		/// Must not mark this as Virtual!!!!
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected TrainVehicle( System.Runtime.Serialization.SerializationInfo info,
								System.Runtime.Serialization.StreamingContext context )
			: base(info, context)
		{
			trammingCapacityPerWagon	= info.GetInt32("TramCap");
			MasterVehicle				= ObjectTypeEnum.Slave;
			LoadTimes					= (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
			DumpTimes					= (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
			UseFillFactor				= info.GetBoolean("UseFF");
			wagons						= info.GetInt32("wagons");

			try
			{
                // These fields are read inside the try; if one is missing, it and every field
                // after it keep their defaults and the exception is swallowed.
                WaitTimeIfNotFull			= info.GetInt32("WaitTime");
                minimumFillGrade			= info.GetInt32("MinFill");
                PrioritizeMaximumLoad		= info.GetBoolean("PrioMax");
				if(WorkTimeSchedule != null && WorkTimeSchedule.method2DataPerPeriod != null)
				{
					for(int i = 0;  i < WorkTimeSchedule.NumberOfPeriods; i++)
					{
						// Interval data kept per period in the schedule is moved into each period
						// and the list is then cleared.
						WorkTimeSchedule[i].Method2IntervalData = (double[][])WorkTimeSchedule.method2DataPerPeriod[i];
					}
					WorkTimeSchedule.method2DataPerPeriod = null;
				}
				lTSettings					= (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));

				if(SaveOutputData)
				{
					TimesFull						= info.GetInt32("TimesFull");
					TimesEmpty						= info.GetInt32("TimesEmpty");
					TimesEmpty2						= info.GetInt32("TimesEmpty2");
					StatisticsTimesFullEmpty		= (List<int[]>)info.GetValue("StatTimesFE", typeof(List<int[]>));
					StatisticsCancelledTurns		= (List<int>)info.GetValue("StatCancelled", typeof(List<int>));
					StatisticsRunTurns				= (List<int>)info.GetValue("StatRun", typeof(List<int>));
					StatisticsLoadedAmount			= (List<double>)info.GetValue("StatAmount", typeof(List<double>));
					lTStatistic						= (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
					if(WorkTimeSchedule != null)
					{
						// TurnsLeft holds the pending forced searches and is written as 0 when
						// there is no schedule.
						WorkTimeSchedule.ForceAllowSearch = (int)info.GetInt32("TurnsLeft");
					}
				}
                DriveWhenFreeAmountExist    = info.GetBoolean("FreeMustExist");
				WorkQueueGUID				= (Guid)info.GetValue("wqGUID", typeof(Guid));
			}
			catch
			{}
		}

		/// <summary>
		/// Serialization method. Used to save data. Can be overridden by derived classes to save additional information.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("TramCap",			trammingCapacityPerWagon );
			info.AddValue("LoadTimes",			LoadTimes);
			info.AddValue("DumpTimes",			DumpTimes);
			info.AddValue("UseFF",				UseFillFactor);
			info.AddValue("wagons",				wagons);

            info.AddValue("WaitTime",           WaitTimeIfNotFull);
            info.AddValue("MinFill",            MinimumFillGrade);
            info.AddValue("PrioMax",            PrioritizeMaximumLoad);
			info.AddValue("LTStat1",			lTSettings);
            info.AddValue("FreeMustExist",      DriveWhenFreeAmountExist);
            info.AddValue("wqGUID",             WorkQueueGUID);

			if(SaveOutputData)
			{
				info.AddValue("TimesFull",			TimesFull);
				info.AddValue("TimesEmpty",			TimesEmpty);
				info.AddValue("TimesEmpty2",		TimesEmpty2);
				info.AddValue("StatTimesFE",		StatisticsTimesFullEmpty);
				info.AddValue("StatCancelled",		StatisticsCancelledTurns);
				info.AddValue("StatRun",			StatisticsRunTurns);
				info.AddValue("StatAmount",			StatisticsLoadedAmount);
				if(WorkTimeSchedule != null)
				{
					info.AddValue("TurnsLeft",	WorkTimeSchedule.ForceAllowSearch);
				}
				else
				{
					info.AddValue("TurnsLeft",	0);
				}
				info.AddValue("LTStat2",			lTStatistic);
			}
		}
		#endregion

		#region functions to override
		/// <summary>
		/// Active work routine, moves and interacts with the syvolia layout.
		/// </summary>
		protected override void Work()
		{
			// Without a chosen transport alternative, or when its transport method is None for the
			// rock type, there is no destination. The vehicle returns before BeginActivity, so
			// nothing is reserved or released.
			if(LastActivityDone.CurrentTransportAlternative < 0
			|| LastActivityDone.TheActivity.LTInfo[LastActivityDone.CurrentTransportAlternative, (int)LastActivityDone.TransportRock.RockType].TransportMethod == TransportMethodEnum.None)
			{//Someone called this vehicle without setting this information. Cannot work.
				return;
			}

			WorkLocation.BeginActivity(false, ID);
			destLoc = LastActivityDone.GetTransportLoc(this.CurrentLocation);
			bool topLayer;
			reservedRockType = WorkLocation.GetRockAtLoc(false, -1, out topLayer);
			if(reservedRockType == null)
			{
				reservedRockType = new RockInfo(LastActivityDone.TransportRock.RockType, 100);
			}
			int transportAlternative = LastActivityDone.GetTransportAlternative(reservedRockType.RockType);
			// Room for a full train is reserved at the destination before loading starts. Every
			// exit path below must give back whatever part of reservedAmountAtDest remains, which
			// the code after ActivityDone does.
			reservedAmountAtDest = destLoc.Reserve2RecieveAmount(reservedRockType, TrammingCapacityPerWagon * wagons);

			// Abort is allowed only while travelling to the loading intersection; it is reset to
			// -1 once the train is at the work location.
			WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
			if(CurrentLocation != WorkLocation.ClosestIntersectionForLoadingAndTransport)
			{
				Travel(WorkLocation.ClosestIntersectionForLoadingAndTransport, false);
			}
			WorkPhase = WorkPhaseEnum.AtWorkLoc;
			WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;

			if(HasStillWork())
			{
				LoaderVehicle loader = null;
				if(WorkLocation.CurrentActivityStatus.SlaveVehiclesNeeded > 0 && WorkLocation.Invalid == false)
				{
					RockInfo loadRock = null;
					// At a broken location the train can only take rock from a waiting loader that
					// already holds rock and is not locked to another vehicle. Without one, Work
					// returns straight away.
					if(WorkLocation.State == LocationStateEnum.Broken)
					{
						List<MineVehicle> busyLoaders = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master);
						if(busyLoaders != null && busyLoaders.Count > 0)
						{
							for(int i = 0; i < busyLoaders.Count; i ++)
							{
								loader = (LoaderVehicle)busyLoaders[i];
								if(loader.CurrentLoad.Amount > 0 && loader.LockedVehicle == null && loader.SubState == VehicleSubStateEnum.Waiting)
								{
									loadRock = loader.CurrentLoad;
									break;
								}
							}
						}
						if(loadRock == null)
						{
							WorkLocation.ActivityDone(this, false, ID, LastActivityDone,true);
							if(reservedAmountAtDest > 0)
							{
								reservedAmountAtDest -= destLoc.DecreaseReserved2Recieve(this.reservedRockType, reservedAmountAtDest);
							}
							return;
						}
					}
					else
					{
						loadRock = WorkLocation.GetRockAtLoc(false, -1, out topLayer);
						if(loadRock == null)
						{//have to wait in waitlist for someone to dump
							List<MineVehicle> busyLoaders = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master);
							if(busyLoaders != null)
							{
								LoaderVehicle busyLoader = (LoaderVehicle)busyLoaders[0];
								loadRock = busyLoader.CurrentLoad.GetAmount(busyLoader.CurrentLoad.Amount);
							}
						}
					}

					if(loadRock != null && loadRock.Amount > 0)
					{
						// If the rock actually present differs in type or subtype from what was
						// reserved, the reservation is moved to the new rock. The amount is kept
						// the same.
						if(loadRock.RockType != reservedRockType.RockType || loadRock.RockSubType != reservedRockType.RockSubType)
						{
							long amountToMove = reservedAmountAtDest;
							reservedAmountAtDest -= destLoc.DecreaseReserved2Recieve(reservedRockType, reservedAmountAtDest);
							reservedAmountAtDest += destLoc.Reserve2RecieveAmount(loadRock, amountToMove);
							reservedRockType = loadRock;
						}

						ActivityStatus actStat = WorkLocation.CurrentActivityStatus;
						if(actStat.MasterVehiclesNeeded > 0)
						{//need a loader to be able to work.
							if(loader == null)
							{
								for(int i = 0; i < WorkLocation.WaitList.Current; i++)
								{
									if(((MineVehicle)WorkLocation.WaitList[i]).Type == VehicleTypeEnum.Loader
										&& ((LoaderVehicle)WorkLocation.WaitList[i]).LockedVehicle == null)
									{
										loader = (LoaderVehicle)WorkLocation.WaitList[i];
										WorkLocation.WaitList.Order(loader);
										break;
									}
								}
							}
							// The train waits for a loader through the wait list. Waiting substate
							// is set only when others are already queued.
							if(WorkLocation.WaitList.Current > 0)
							{
								ChangeSubState(VehicleSubStateEnum.Waiting);
							}
							WorkLocation.WaitList.Wait(this);
							// If another train heads the queue while this one holds rock, unlocked
							// vehicles are reordered when the location has no rock or the
							// transport method is None. This keeps the queue moving when rock
							// types do not match.
							if(	WorkLocation.WaitList.Current > 0
								&& ((MineVehicle)WorkLocation.WaitList.First()).Type == Type
								&& CurrentLoad.Amount != 0)
							{
								loadRock = WorkLocation.GetRockAtLoc(false, -1, out topLayer);
								if(loadRock == null
								   || LastActivityDone.TheActivity.LTInfo[LastActivityDone.CurrentTransportAlternative, (int)LastActivityDone.TransportRock.RockType].TransportMethod == TransportMethodEnum.None)
								{
									//null as destination combined with fast transport trigger the unmatched rock problem.
									for(int i = 0; i < WorkLocation.WaitList.Current; i++)
									{
										if(((MineVehicle)WorkLocation.WaitList[i]).LockedBy == null)
										{
											WorkLocation.WaitList.Order(WorkLocation.WaitList[i]);
										}
									}
								}
							}

							Hold(GeneralSettings.TurnAroundTime);
						}
						else
						{//can start working right now, may have to wait for other trains
							// No loader is needed here; a loading spot sized for the full train
							// must be reserved first. A location already Empty skips the waiting.
							int loadSpot = WorkLocation.ReserveLoadingSpot(TrammingCapacityPerWagon * wagons);
							if(loadSpot == -1 && WorkLocation.State != LocationStateEnum.Empty)
							{
								ChangeSubState(VehicleSubStateEnum.Waiting);
								WorkLocation.WaitList.Wait(this);
								ChangeSubState(VehicleSubStateEnum.Unknown);
                                ObjectStateEnum Next    = GetNextState(false);
                                // A second reservation is tried only if the vehicle's next state
                                // is still Handle or Work. Otherwise the state will be set on the
                                // next Work call.
                                if (Next == ObjectStateEnum.Handle || Next == ObjectStateEnum.Work)
								{//State will be correctly set when Work() is called again.
									loadSpot = WorkLocation.ReserveLoadingSpot(TrammingCapacityPerWagon * wagons);
								}				
								// Still no spot: the queue is reordered and the schedule gets one
								// more forced search so the train is given another turn later.
								if(loadSpot == -1)
								{
									WorkLocation.WaitList.Order();
									if(WorkTimeSchedule != null)
									{
										WorkTimeSchedule.ForceAllowSearch++;
									}
								}
							}
							if(loadSpot >= 0)
							{
								long loadUntil = 0;
								loadUntil = GetTotalLoadAmountLeft(loadRock.GetFillFactor(false));
								double stopTime = -1;
								double waitedTime = 0;
								double holdUntil2Load = 0;
								SimCore.WaitTime trainWaitDoneMethodSend = null;
								// Loading repeats while rock remains and the train is below its
								// fill-factor target.
								while(WorkLocation.State == LocationStateEnum.Working
									&& CurrentLoad.Amount < loadUntil)
								{
									Load(loadSpot, transportAlternative, false);
									// If the location runs empty before the train is full, the
									// train waits for new rock when WaitTimeIfNotFull is set. A
									// positive value is a total wait budget shared across all
									// waits; a negative value waits with no limit; zero leaves at
									// once.
									if(WorkLocation.State == LocationStateEnum.Empty
										&& CurrentLoad.Amount < TrammingCapacityPerWagon * Wagons
										&& WaitTimeIfNotFull != 0)
									{
										if(stopTime == -1)
										{
											stopTime = Simulator.Instance.CurrentSimulationTime;
										}
										if(WaitTimeIfNotFull > 0)
										{
											holdUntil2Load = WaitTimeIfNotFull - waitedTime;
										}
										else
										{
											holdUntil2Load = -1;
										}

										if(trainWaitDoneMethodSend == null)
										{
											// The timer calls WaitLoading, which reorders the wait
											// list and so releases this train when the budget runs
											// out. It is stopped and dropped after every wake-up
											// so that only one timer is ever active.
											trainWaitDoneMethodSend = new SimCore.WaitTime(WaitLoading, holdUntil2Load, 0);
											trainWaitDoneMethodSend.Activate();
										}					
										WorkLocation.WaitList.Wait(this);
										trainWaitDoneMethodSend.Stop();
										trainWaitDoneMethodSend.terminate();
										trainWaitDoneMethodSend = null;

										// Only the time actually spent waiting is deducted, so the
										// next wait gets what is left of the budget: 600 s with
										// 250 already waited leaves 350 s.
										waitedTime += (Simulator.Instance.CurrentSimulationTime - stopTime);
										stopTime = -1;
									}
								}
							}

							Hold(GeneralSettings.TurnAroundTime);

							// The spot is released and the queue reordered only when a spot was
							// really held.
							if(loadSpot >= 0)
							{
								WorkLocation.ReleaseLoadingSpot(loadSpot);
								WorkLocation.WaitList.Order();
							}
						}
						
						// An empty train still has to release queued trains of its own type, or
						// every train if the transport method is None, so they can try to load.
						if(CurrentLoad.Amount == 0)
						{//Loaded what it can, have to cancle to somehow send a signal to other trains that they can start loading.
							for(int i = 0; i < WorkLocation.WaitList.Current; i++)
							{
								if( (((MineVehicle)WorkLocation.WaitList[i]).LockedBy == null
									&& ((MineVehicle)WorkLocation.WaitList[i]).Type == Type)
									|| LastActivityDone.TheActivity.LTInfo[LastActivityDone.CurrentTransportAlternative, (int)LastActivityDone.TransportRock.RockType].TransportMethod == TransportMethodEnum.None)
								{// None --> unmatched rock problem
									WorkLocation.WaitList.Order(WorkLocation.WaitList[i]);
								}
							}
						}
						if (CurrentLoad.Amount > 0)
						{//never load crap
							DumpLogic();
						}
					}
				}
			}
			WorkLocation.ActivityDone(this, false, ID, LastActivityDone,true);

			// Any reservation still held, for example after loading nothing, is returned here so
			// the destination's reserved amount does not grow without bound.
			if(reservedAmountAtDest > 0)
			{
				reservedAmountAtDest -= destLoc.DecreaseReserved2Recieve(this.reservedRockType, reservedAmountAtDest);
			}
		}

		/// <summary>
		/// Checks the system/class/object in order to find any logical errors that can cause problems when calculating/running the system.
		/// </summary>
		/// <param name="Error">If an error is found, this string contains a description of it, else empty.</param>
		/// <returns>True if no error is found. No guarantee is given that the system will run and produce results, only that all checks that are implemented performed with o result.</returns>
		public override bool Verify(out string Error)
		{
			if (base.Verify(out Error) == false)
				return false;

			// Kept as a second guard: the base check can return true with an error text set.
			if(Error != "")
				return false;

			return true;
		}

		/// <summary>
		/// Set of checks the vehicle will make in order to find a new job. This function must be overridden, all vehicles do not work in the same way.
		/// </summary>
		/// <param name="loc">Determines for which location ot check the jobs.</param>
		/// <param name="actType">The activity type to check.</param>
		/// <param name="force">Passed on to the base check.</param>
		/// <returns>True if a job was found, else false.</returns>
		public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
		{
			// Only locations already accepted by the base check are examined further; with res
			// false the method falls through to return false.
			bool res = base.CheckWork(loc, actType, force);

			int numLoadersReserved = 0;
			bool CanWorkAlone = false;
			List<MineVehicle> reservedVehicles = new List<MineVehicle>();

			if(res == true)
			{
				ActivityStatus actStat = loc.CurrentActivityStatus;
				MineLayout ml = Simulator.Instance.Layout;

				if(loc.Type == BaseLocation.LocationTypeEnum.BTP)
				{//the node is the BTP --> destination
					//the BTP is full?
					if(loc.TransportDestination == null || (DriveWhenFreeAmountExist == false && loc.TransportDestination.FreeAmount < TrammingCapacityPerWagon * Wagons * 0.9))
					{	//automatically do what ever is needed to handle the tonnage, need some free space too
						return false;
					}
				}

				if(actStat.SlaveVehiclesNeeded > 0)//"Normal"
				{
					res = false;
					int numLoadersWorking = loc.CurrentActivityStatus.SlaveVehiclesWorking;
					if(numLoadersWorking < actStat.SlaveVehiclesNeeded)
					{//still need a loader in order to be able to start
						bool topLayer;
						RockInfo rockAvail = loc.GetRockAtLoc(false, -1, out topLayer);
						if(rockAvail != null)
						{
							rockAvail = rockAvail.Clone();
						}
						// When the top layer is returned, the layer below is added if it is the
						// same rock type, so the available amount spans both.
						if(topLayer)
						{//set tonnage as at headlayer + tonnage under (last minavg)
							RockInfo rockAvailBelow = loc.GetRockAtLoc(true, -1, out topLayer);
							// rockAvail is assumed non-null here whenever topLayer is true.
							if(rockAvailBelow.RockType == rockAvail.RockType)
							{
								rockAvail.AddAmount(rockAvailBelow.Amount);
							}
						}
						List<MineVehicle> busyloaders = null;
						if(actStat.MasterVehiclesNeeded > 0)
						{
							busyloaders = Simulator.Instance.Works.GetVehicleListWorkAtLocation(loc, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master);
							if(busyloaders != null)
							{
								LoaderVehicle loader = (LoaderVehicle)busyloaders[0];
								if(loader.CurrentLoad.Amount > 0)
								{
									// A loader's load of the same type adds to what is available.
									// A loader holding another type replaces the estimate with a
									// copy of the loader's load.
									if(rockAvail != null && loader.CurrentLoad.RockType == rockAvail.RockType)
									{
										rockAvail.AddAmount(loader.CurrentLoad.Amount);
									}
									else
									{	//adjust minavg to what it really is
										rockAvail = loader.CurrentLoad.GetAmount(loader.CurrentLoad.Amount);
									}
								}
							}
						}
						
						int fillFactor			= 100;
						int tempProfId			= 0;

						RockProfile rp			= null;
						if(loc.RockProfileID != Guid.Empty)
						{
							rp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
							fillFactor = rp.GetFillFactor(false);
						}

						// The minimum fill grade is a percentage of full train capacity: 12000
						// available against 60000 is 20, so a MinimumFillGrade of 25 rejects the
						// location.
						if(	MinimumFillGrade != 0
							&& (rockAvail == null || MinimumFillGrade > (rockAvail.Amount * 100 / (TrammingCapacityPerWagon * Wagons))))
						{//No load on loader or somewhere in the system. No travel time
							res = false;
						}
						else
						{
                            int numTrucksWorking = actStat.MasterVehiclesWorking;
                            long LoadFreeSpace = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(loc, this.Process, MineVehicle.VehicleTypeEnum.Train, fillFactor);
							if(rockAvail != null)
							{//sanity check
								// The location qualifies when rock exceeds the free space already
								// claimed by other trains, and either the location loads until
								// empty or the rock also covers this train. It also qualifies when
								// a loader is needed, none is working and trucks are.
								if(	(loc.LoadUntilEmpty || (rockAvail.Amount >= (LoadFreeSpace + GetLoadAmountLeft(fillFactor))))
									&& (rockAvail.Amount > LoadFreeSpace)
                                    || (actStat.MasterVehiclesNeeded > 0 && numLoadersWorking == 0 && numTrucksWorking > 0))
								{//stuff present in some waylocation and LoadUntilEmpty > 0
									res = true;
								}
							}
						}

						if(res == true)
						{
							res = false;
							if(actStat.MasterVehiclesNeeded > 0)
							{
								numLoadersWorking = Simulator.Instance.Works.GetVehiclesWorkAtLocation(loc, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master, null);
								if(numLoadersWorking == 0)
								{
									// If no loader is working, one must be reserved for the job to
									// count. The trial reservation call passes true as its seventh
									// argument; the same call is repeated further down with false
									// once the location is finally accepted.
									if((numLoadersReserved = Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master, loc, true, 1, false, true, ref CanWorkAlone, ref reservedVehicles)) > 0)
									{
										res = true;
									}
								}
								else
								{
									res = true;
								}
							}
							else
							{//"BlackHole"-location (no need to load)
								res = true;
							}
						}
					}
				}
			}

			// A found location that differs from the remembered best is only a candidate; res
			// becomes false so the search goes on, unless the location is good enough to stop at
			// once.
			if(res == true && BestWorkLocation != loc)
			{//reserve the best dump station. At this point the train thinks that this is the best alternative for recieveing minavg
				if(PrioritizeMaximumLoad == true)
				{
					double valueThisLoc = 0;
					if(loc.MaximumCapacity > 0)
					{
						valueThisLoc = loc.MaximumCapacity - loc.FreeAmount;
					}
					else
					{
						bool topLayers;
						RockInfo rockAvail = loc.GetRockAtLoc(false, -1, out topLayers);
						valueThisLoc = rockAvail.Amount;
					}
					
					// The fill value is the amount held as a fraction of a full train. 30000
					// against 60000 gives 0.5; at 1 or above the search stops at this location.
					valueThisLoc /= (TrammingCapacityPerWagon * Wagons);

					if(valueThisLoc < 1)
					{
						// double.MaxValue marks that no candidate is stored yet, so the first
						// partial location is always taken.
						if(valueThisLoc > BestWorkLocationValue || BestWorkLocationValue == double.MaxValue)
						{//less than 100% but more but it still seems to be the best location compared with other candidates
							BestWorkLocationValue	= valueThisLoc;
							BestWorkLocation		= loc;
						}
						res = false;
					}
					else
					{//If we find one location that is 100% empty we will consider it as a success and breake out from the loop
						BestWorkLocation = null;
					}
				}
				else
				{//prioritize number of trucks searching for work and not maximum load
					// Without maximum-load priority, a location with other trains already working
					// is kept only as a candidate, ranked by the fewest trains. A location with
					// none is accepted immediately.
					int numWorking = Simulator.Instance.Works.GetVehiclesWorkAtLocation(loc, 
						ActivityTypeEnum.LoadingTransport, 
						ObjectTypeEnum.Slave, this);

					if(numWorking > 0)
					{
						if(numWorking < BestWorkLocationValue)
						{
							BestWorkLocationValue	= numWorking;
							BestWorkLocation		= loc;
						}
						res = false;
					}
				}
			}

			// The loader is reserved for real only after the location is finally accepted.
			if(res == true && numLoadersReserved > 0)
			{
				Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master, loc, true, numLoadersReserved, false, false, ref CanWorkAlone, ref reservedVehicles);
			}

			return res;
		}

		/// <summary>
		/// Special rules can determine if this location some vehicle can work alone
		/// </summary>
		/// <param name="loc"></param>
		/// <returns></returns>
		public override bool CanWorkIndependent(MineLocation loc)
		{
			// The train works alone only when the last activity needs no master vehicle.
			if(LastActivityDone.MasterVehiclesNeeded == 0)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region functions for algorithms
		public long GetTotalLoadAmountLeft(int FillFactor)
		{
            // Capacity is trammingCapacityPerWagon times wagons; with 20000 per wagon and 3 wagons
            // the full train takes 60000 before the fill factor is applied.
            long LeftAmount = trammingCapacityPerWagon * wagons;
			if(UseFillFactor)
				LeftAmount = LeftAmount * FillFactor / 100;
			if (CurrentLoad.Amount > 0)
				LeftAmount -= CurrentLoad.Amount % trammingCapacityPerWagon;//Last load as max can be "xxxx tram per wagon" below max
				
			if(LeftAmount < 0)
				LeftAmount = 0;

			return LeftAmount;
		}

		/// <summary>
		/// Get the amount this wagon can load
		/// </summary>
		/// <param name="FillFactor"></param>
		/// <returns></returns>
		private long GetLoadAmountLeft4Wagon(int FillFactor)
		{
			long LeftAmount = trammingCapacityPerWagon;

			if (UseFillFactor)
				LeftAmount = LeftAmount * FillFactor / 100;
			if (CurrentLoad.Amount > 0 && LeftAmount > 0)
				LeftAmount -= CurrentLoad.Amount % LeftAmount;
				
			if(LeftAmount < 0)
				LeftAmount = 0;

			return LeftAmount;
		}

		/// <summary>
		/// A method that returns the time in seconds to travel and dump between the specified locations. This function is used to calculate penalty.
		/// </summary>
		/// <param name="fromLoc">The location to start from to go to the other location</param>
		/// <param name="toLoc">The location to travel to for dumping</param>
		/// <returns>The time in seconds it would take to travel and dump.</returns>
		public double GetTravelAndDumpTime(MineLocation fromLoc, MineLocation toLoc)
		{
			double time = 0;

			if(fromLoc != null && toLoc != null)
			{
				// This moves the vehicle's current location and temporarily adds 1000 of ore so
				// the loaded travel time is used outbound. The load is emptied again before the
				// empty return trip is timed.
				m_CurrentLocation = fromLoc;
				CurrentLoad.AddAmount(1000);
				CurrentLoad.RockType = RockTypeEnum.Ore;
				time = Travel((BaseLocation)toLoc, true);
				time += DumpingTime;
				CurrentLoad.FetchAmount(CurrentLoad.Amount);
				time += Travel((BaseLocation)fromLoc, true);
			}

			return time;
		}

		/// <summary>
		/// Prepares to restart the system. Clears statistics.
		/// </summary>
		public override void reset()
		{
			base.reset();
			LoadTimes.reset();
			DumpTimes.reset();
			CurrentLoad.Amount	= 0;
			destinationInfo[0]	= 0;
			destinationInfoTravelLoc = null;
			TimesEmpty			= 0;
			TimesEmpty2			= 0;
			TimesFull			= 0;
			StatisticsTimesFullEmpty.Clear();
			StatisticsCancelledTurns.Clear();
			cancelledTurns		= 0;
			StatisticsRunTurns.Clear();
			runTurns			= 0;
			StatisticsLoadedAmount.Clear();
			currentLoadedAmount = 0;
			reservedAmountAtDest = 0;
			lTStatistic			= null;
			WorkQueue			= null;
			timeAtWorkQueue		= -1;
		}

		/// <summary>
		/// New statistic period called by the Simulator
		/// </summary>
		public override void NewStatisticsPeriod()
		{
			base.NewStatisticsPeriod ();
			StatisticsTimesFullEmpty.Add(new int[]{TimesFull, TimesEmpty, TimesEmpty2});
			TimesFull = TimesEmpty = TimesEmpty2 = 0;
			StatisticsCancelledTurns.Add(cancelledTurns);
			cancelledTurns		= 0;
			StatisticsRunTurns.Add(runTurns);
			runTurns			= 0;
			StatisticsLoadedAmount.Add(currentLoadedAmount);
			currentLoadedAmount = 0;
		}

		/// <summary>
		/// Check if something to load.
		/// </summary>
		/// <param name="FillFactor"></param>
		/// <returns></returns>
		public long GetLoadAmountLeft(int FillFactor)
		{
			// Unlike GetTotalLoadAmountLeft, the whole current load is subtracted here, so this is
			// the free space in the full train: 60000 capacity with 45000 loaded leaves 15000.
			long LeftAmount = wagons * trammingCapacityPerWagon;
			if(UseFillFactor)
				LeftAmount = LeftAmount * FillFactor / 100;
			if(CurrentLoad.Amount > 0)
				LeftAmount -= CurrentLoad.Amount;

			if(LeftAmount < 0)
				LeftAmount = 0;

			return LeftAmount;
		}

		/// <summary>
		/// Load this train.
		/// </summary>
		/// <param name="spot"></param>
		/// <param name="OnlyCalculation"></param>
		/// <returns></returns>
		internal double Load(int spot, int transportAlternative, bool OnlyCalculation)
		{
			RockInfo rock = null;
			bool topLayer;

			// When only calculating, one wagon of ore at fill factor 100 stands in for the rock at
			// the spot, and nothing is fetched or held.
			if(OnlyCalculation)
			{
				rock = new RockInfo(RockTypeEnum.Ore, 100);
				rock.AddAmount(trammingCapacityPerWagon);
			}
			else
			{
				rock = WorkLocation.GetRockAtLoc(true, spot, out topLayer);
			}

			if(rock == null)
				return 0;

			// A single call loads at most the rest of the current wagon and never more than the
			// rock present at the spot; Work repeats Load until the train is full or the location
			// is empty.
			long tonnage = GetLoadAmountLeft4Wagon(rock.GetFillFactor(false));
			if(tonnage > rock.Amount)
				tonnage		= rock.Amount;

			double time = GetLoadTime(rock.Fragmentation, tonnage);
			time += WorkLocation.ExtraLoadingTimeInSeconds;
			if(!OnlyCalculation)
			{
				RockInfo loadedRock = WorkLocation.FetchAmount(tonnage, spot, transportAlternative);
				// An empty train takes over the fetched RockInfo, so the load's rock type comes
				// from the first fetch. Later fetches only add to the amount and keep that type.
				if(m_CurrentLoad == null || m_CurrentLoad.Amount == 0)
				{
					m_CurrentLoad = loadedRock;
				}
				else
				{
					m_CurrentLoad.Amount += loadedRock.Amount;
				}
				this.Hold(time);
			}
			return time;
		}

		/// <summary>
		/// Get load time for loader. Might include some randomness.
		/// </summary>
		/// <param name="tonnage"></param>
		/// <returns></returns>
		private double GetLoadTime(int Loadability, long tonnage)
		{
			DistributionInfo distribution = LoadTimes.GetDistribution(-1);
			double time = distribution.GetNextValue();

			// Loadability is a percentage added on top of the sampled time: a sampled 100 s with
			// loadability 30 gives 130 s.
			time += time * (Loadability/100.0);
				return time;
		}


		/// <summary>
		/// Active model. Transport and dump minerals.
		/// </summary>
		private void DumpLogic()
		{
			WorkPhase = WorkPhaseEnum.FromWorkLoc;

			MineLocation destination = LastActivityDone.GetTransportLoc(this.CurrentLoad.RockType, CurrentLocation);
			// The destination changes only when the loaded rock differs from what was reserved.
			// The old reservation is released before the new one is made for the actual load
			// amount.
			if(destination != null && destination != destLoc && reservedRockType.Equals(CurrentLoad) == false)
			{
				reservedAmountAtDest -= destLoc.DecreaseReserved2Recieve(this.reservedRockType, reservedAmountAtDest);
				destLoc = destination;
				reservedRockType = this.CurrentLoad;
				reservedAmountAtDest = destLoc.Reserve2RecieveAmount(reservedRockType, CurrentLoad.Amount);
			}

			if(lTStatistic != null
                && Simulator.Instance.LoadingTransportCollector != null
                && Simulator.Instance.LoadingTransportCollector.CollectRunning == true
				&& WorkLocation is ILoadingTransportStatisticsPeriod)
			{
				lTStatistic.Add(LTStatisticSettings.StatTypeEnum.HauledAmount, WorkLocation.ID, (double)CurrentLoad.Amount);
			}

			Travel(destLoc, false);

			WorkPhase = WorkPhaseEnum.Dumping;
			// The amount is read before dumping, because DumpTime empties the load.
			long dumpAmount = CurrentLoad.Amount;
			Dump2Location(destLoc, true);
			// The received amount is taken off the reservation, and any remainder is released so
			// the destination does not keep space reserved for rock that never came.
			reservedAmountAtDest -= destLoc.ReportRecieve(reservedRockType, dumpAmount);
			if(reservedAmountAtDest > 0)
			{
				reservedAmountAtDest -= destLoc.DecreaseReserved2Recieve(reservedRockType, reservedAmountAtDest);
			}

			runTurns++;
			Hold(GeneralSettings.TurnAroundTime);
		}

		/// <summary>
		/// Dump to a location
		/// </summary>
		/// <param name="loc"></param>
		/// <param name="UpdateHauledTonnage"></param>
		public void Dump2Location(MineLocation loc, bool UpdateHauledTonnage)
		{
			// The dumped amount is counted in this period's loaded amount before the rock is added
			// to the location.
			long Amount = CurrentLoad.Amount;
			currentLoadedAmount += Amount;
			if(lTStatistic != null
                && Simulator.Instance.LoadingTransportCollector != null
                && Simulator.Instance.LoadingTransportCollector.CollectRunning == true
				&& loc is ILoadingTransportStatisticsPeriod)
			{
				lTStatistic.Add(LTStatisticSettings.StatTypeEnum.DumpAmount, loc.ID, (double)CurrentLoad.Amount);
			}
			if(!UpdateHauledTonnage)
			{
				loc.AddRock(CurrentLoad, 1);
			}
			else
			{
				loc.AddRock(CurrentLoad, 0);

			}
			DumpTime(CurrentLoad.Amount);
		}
		
		/// <summary>
		/// Dump and hold.
		/// </summary>
		/// <param name="Tonnage"></param>
		private void DumpTime(long Tonnage)
		{
			DistributionInfo distribution = DumpTimes.GetDistribution(-1);
			double time = distribution.GetNextValue();
			Hold(time);

			// The load is emptied only after the dump time has passed.
			CurrentLoad.FetchAmount(Tonnage);
		}

		/// <summary>
		/// Wait until full time has ellapsed!
		/// </summary>
		/// <param name="status"></param>
		private void WaitLoading(object status)
		{
			WorkLocation.WaitList.Order();
		}

		/// <summary>
		/// Checks status at all loaders and calculates if the sys was emty or not.
		/// </summary>
		private void SetStatisticsFullEmpty()
		{//Entrance to this function = no desti found.
			MineLayout ml = Simulator.Instance.Layout;
			if(ml.ProcessLocations != null)
			{
				MineLocation loc = null;
				bool noLoadOrFull = true;
				// The loop stops at the first location that makes the system count as full.
				for(int pos = 0; noLoadOrFull == true && pos < ml.ProcessLocations.Count; pos++)
				{
					loc = ml.ProcessLocations[pos];
					if(	loc.Type == BaseLocation.LocationTypeEnum.LoadingBay || loc.Type == BaseLocation.LocationTypeEnum.BTP)
					{
						if(CanWorkInArea(loc.Area) && loc.State != LocationStateEnum.Empty)
						{
							if(!(loc is SpecialPassLocation) || ((SpecialPassLocation)loc).AllowedToTransport == true)
							{
								bool topLayer;
								RockInfo rockAvail = loc.GetRockAtLoc(false, -1, out topLayer);
								//determine weighted load of the material. This is due to bad fill factors in the box.
								int fillFactor			= 100;
								if(rockAvail != null)
								{
									fillFactor = rockAvail.GetFillFactor(false);
								}

								if(loc.Type == BaseLocation.LocationTypeEnum.BTP)
								{//the node is the BTP --> destination
									//the BTP is full?
									if(loc.TransportDestination == null || (DriveWhenFreeAmountExist == false && loc.TransportDestination.FreeAmount < TrammingCapacityPerWagon * Wagons * 0.9))
									{	//automatically do what ever is needed to handle the tonnage, need some free space too
										noLoadOrFull = false;
										continue;
									}
								}

								if(rockAvail != null && (MinimumFillGrade == 0 || MinimumFillGrade <= (rockAvail.Amount * 100 / (TrammingCapacityPerWagon * Wagons))))
								{//No load on loader or somewhere in the system. No travel time
									long LoadFreeSpace = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(loc, this.Process, MineVehicle.VehicleTypeEnum.Train, fillFactor);
									if(rockAvail != null)
									{
										if(loc.LoadUntilEmpty || (rockAvail.Amount >= (LoadFreeSpace + GetLoadAmountLeft(fillFactor))))
										{
											if((rockAvail.Amount > LoadFreeSpace))
											{//stuff present in some waylocation and LoadUntilEmpty > 0
												if(loc is SpecialPassLocation)
												{
													if(rockAvail.Amount >= ((SpecialPassLocation)loc).MinimumAllowedAmountToLoad)
													{
														noLoadOrFull = false;
													}
												}
												else
												{
													noLoadOrFull = false;
												}
											}
										}
									}
								}
							}
						}
					}
				}

				if(noLoadOrFull)
				{
					TimesEmpty++;
				}
				else
				{
					TimesFull++;
				}
			}
		} 
		#endregion

		#region init functions
		/// <summary>
		/// Initialize the vehicle
		/// </summary>
		protected override void Init()
		{
			// The work queue is found by GUID among the controller objects before base.Init runs.
			if(WorkQueueGUID != Guid.Empty)
			{
				for(int i = 0; i < Simulator.Instance.ControllerObjects.Count; i++)
				{
					if(((IControlObject)Simulator.Instance.ControllerObjects[i]).GUID.Equals(WorkQueueGUID))
					{
						WorkQueue = (WorkQueueControlObject)Simulator.Instance.ControllerObjects[i];
						break;
					}
				}
			}

			base.Init ();

			// The statistic object exists only when some option is active, so every lTStatistic
			// use must check for null.
			if(lTSettings != null && lTSettings.AnyOptionActive == true)
			{
				lTStatistic = new LTStatistic(lTSettings);
			}
		}
		#endregion

		#region	schedule call back
		/// <summary>
		/// call back from schedular signaling that we should become available of we are available
		/// </summary>
		/// <param name="type"></param>
		protected override void TimeScheduleCallback(TimeSchedule.SignalType type)
		{
			switch(type)
			{
				case TimeSchedule.SignalType.PerformTask:
					if(WorkQueue != null)
					{
						// A train the work queue refuses counts as an empty turn and skips the
						// base callback entirely.
						if(WorkQueue.AddObject(this) == false)
						{
							TimesEmpty++;
							return;
						}
						else
						{
							timeAtWorkQueue = Simulator.Instance.CurrentSimulationTime;
						}
					}
					// While busy, locked or still holding forced searches, the train either counts
					// an empty turn or, when not working and on schedule, adds a forced search so
					// it can finish.
					if( (State != ObjectStateEnum.Work && State != ObjectStateEnum.Idle) || VehicleLocked == true || WorkTimeSchedule.ForceAllowSearch > 0)
					{
						if(WorkTimeSchedule.ForceAllowSearch == 0 && WaitTimeIfNotFull == 0)
						{//The ForceAllowSearch increase already before call 
							TimesEmpty2++;
						}
						else if(State != ObjectStateEnum.Work
							&& State != ObjectStateEnum.Idle
							&& WorkTimeSchedule.IsAccordingToSchedule)
						{//Let trains finish. Is reduced by one when the train is assigned as available for work
							WorkTimeSchedule.ForceAllowSearch++;
						}
					}

					base.TimeScheduleCallback (type);
					break;
				case TimeSchedule.SignalType.CancelledTurn:
					cancelledTurns++;
					break;
			}

		}
		#endregion

		#region Properties
		/// <summary>
		/// Get the current loaded minavg
		/// </summary>
		internal RockInfo CurrentLoad
		{
			get
			{
				return m_CurrentLoad;
			}
		}

		public int TrammingCapacity
		{
			get
			{
				return trammingCapacityPerWagon * wagons;
			}
		}
		
		/// <summary>
		/// Determine tramming capacity per wagon
		/// </summary>
		public int TrammingCapacityPerWagon
		{
			get
			{
				return trammingCapacityPerWagon;
			}
			set
			{
				// The per-wagon capacity is a divisor in the fill-grade and fill-value checks, so
				// zero or below is rejected.
				if(value <= 0) throw new Exception(string.Format("Tramming capacity per wagon out of bounds. Must be above 0!"));
				trammingCapacityPerWagon = value;
			}
		}

		/// <summary>
		/// If inserting into other list we must ditch previous assumption of the best loading place
		/// </summary>
		public override MineLocation WorkLocation
		{
			get
			{
				return base.WorkLocation;
			}
			set
			{
				// A cancelled assignment passes the remembered best location back to the work
				// search. It clears the best candidate and leaves the base work location
				// unchanged.
				if(value == null && BestWorkLocation != null)
				{//transport activity canceled so we may not have found all previous dumping options
					Simulator.Instance.Works.Look4Work(Process, BestWorkLocation);
					BestWorkLocation			= null;
					BestWorkLocationValue		= double.MaxValue;
					return;
				}
				else if(value != base.WorkLocation && value != null && value.CurrentActivityStatus.MasterVehiclesNeeded > 0)
				{
					bool topLayer;
					RockInfo rockRes = value.GetRockAtLoc(true, -1, out topLayer);
					if(rockRes == null)
					{
						List<MineVehicle> busyLoaders = null;
						busyLoaders = Simulator.Instance.Works.GetVehicleListWorkAtLocation(value, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master);
						if(busyLoaders != null)
						{
							LoaderVehicle loader = (LoaderVehicle)busyLoaders[0];
							rockRes = loader.CurrentLoad.GetAmount(loader.CurrentLoad.Amount);
						}
					}
				}
				if(WorkQueue != null)
				{
					// A new assignment takes the train out of the work queue. With no assignment,
					// a train that has been queued for a week or more is removed and counted as
					// empty.
					if(value != null)
					{//breakdown during "wait time" to full and a new assignment of work
						WorkQueue.RemoveObject(this);
						this.timeAtWorkQueue = -1;
					}
					else if(timeAtWorkQueue >= 0 && Simulator.Instance.CurrentSimulationTime - timeAtWorkQueue >= 7 * 24 * 3600) // one week
					{
						WorkQueue.RemoveObject(this);
						this.TimesEmpty++;
						this.timeAtWorkQueue = -1;
					}
				}

				base.WorkLocation = value;
				// A null assignment on schedule either adds a forced search, when trains wait to
				// be full, or records full/empty statistics. A non-null assignment uses up one
				// pending forced search.
				if(value == null && WorkTimeSchedule != null)
				{//This is also triggered when repaired at the same location as we left
					if(WorkTimeSchedule.IsAccordingToSchedule)
					{
						if(WaitTimeIfNotFull > 0)
						{//Spawn trains that are waiting to be full while work near by
							WorkTimeSchedule.ForceAllowSearch++;
						}
						else
						{//calculate the time the system did not have anything to load, i.e. time the system is waiting
							SetStatisticsFullEmpty();
						}
					}
					else if(WorkTimeSchedule.AllowedToPerformTask && WaitTimeIfNotFull > 0)
					{//BestLocation is null and we are right now not active vehicles due to schedule: mark as waitingToLoad							
						// Assigning the property its own value is meant to run the setter's side
						// effects.
						WorkTimeSchedule.ForceAllowSearch = WorkTimeSchedule.ForceAllowSearch;						
					}
				}
                else if (value != null && WorkTimeSchedule != null && WorkTimeSchedule.ForceAllowSearch > 0)
				{
					WorkTimeSchedule.ForceAllowSearch--;
				}

				// The best-candidate state is cleared on every assignment.
				BestWorkLocation			= null;
				BestWorkLocationValue		= double.MaxValue;
			}
		}

		/// <summary>
		/// Number of wagons, 1 or above
		/// </summary>
		public int Wagons
		{
			get
			{
				return wagons;
			}
			set
			{
				if(value < 1) throw new Exception("Number of wagons must be 1 or above!");
				wagons = value;
			}
		}

		public int MinimumFillGrade
		{
			get
			{
				return minimumFillGrade;
			}
			set
			{
				// The grade is compared with a percentage of train capacity, so it must lie in
				// 0..100.
				if(value < 0 || value > 100)
				{
					throw new Exception(string.Format("Fill grade for {0} must be between 0 and 100!", Name));
				}
				minimumFillGrade = value;
			}
		}
		#endregion

		#region ILoadingTransportStatisticsPeriod
		public void NewLoadingTransportStatisticPeriod()
		{
			// Needs lTStatistic, which Init creates only when a settings option is active.
			if(lTStatistic == null)
				return;
			lTStatistic.NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.DumpAmount, 0);
			lTStatistic.NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.HauledAmount, 0);
		}

		#region	Properties
		public override LTStatisticSettings LTSettings
		{
			get
			{
				return lTSettings;
			}
			set
			{
				lTSettings = value;
			}
		}

		public LTStatistic LTStatistic
		{
			get
			{
				return lTStatistic;
			}
			set
			{
				lTStatistic = value;
			}
		}
		#endregion
		#endregion

		#region IControlledObject
		public void StateChanged(bool stop)
		{
		}
		#endregion
	}
}
