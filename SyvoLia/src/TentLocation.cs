/*
 * Models a storage tent that holds rock, loads it out to a transport destination and records how
 * long it stays empty and how long it stays full. Body sets up once: it waits for layout and
 * master activation, adds the start amount, builds the activity cycle and starts the optional
 * failure model. It then loops forever, halting when the cycle can finish, when outside the yearly
 * transport window, when loading is stopped or when no destination is set, and otherwise running
 * DoWorkLoop. AddRock and FetchAmount wrap the base versions to time empty and full periods,
 * report availability changes to the layout and recompute priority. Failure and Repair, driven by
 * CMTBF, take the tent out of the layout's destinations and bring it back.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	public class TentLocation : LoadingBayLocation, ILoadingTransportStatisticsCollector
	{
		private TentLocationData LocationDataForTent;
		private CMTBF MTBF;
		private WaitPauseObject MTBFWait;
		/// <summary>
		/// Indexes into StatisticsEmptyTime and StatisticsFullTime: total, shortest and longest
		/// period in simulation time, and number of periods.
		/// </summary>
		private const int TOTALTIME = 0;
		private const int MINTIME = 1;
		private const int MAXTIME = 2;
		private const int COUNT = 3;

		public double[] StatisticsEmptyTime = new Double[4];
		public double[] StatisticsFullTime = new double[4];
		public List<double> StatisticPeriodicFreeAmountKilos = new List<double>();
		/// <summary>
		/// -2 means no empty period has started yet and -1 that none is running; any other value is
		/// the time the current empty period began.
		/// </summary>
		private double StartTimeEmpty =-2;
		/// <summary>
		/// Time the current full period began; set to -1 when that period ends.
		/// </summary>
		private double StartTimeFull;

		/// <summary>
		/// When set, the start amount is created with this rock's type, subtype and fill factors.
		/// </summary>
		public RockInfo AllowedRockType;

		/// <summary>
		/// The location data must be a TentLocationData; the wait-time list is created or emptied
		/// as in other locations.
		/// </summary>
		public TentLocation(LocationData locationData) : base(locationData)
		{
			this.LocationDataForTent = (TentLocationData)locationData;
			if (statisticWaitTimesForActivities==null)
			{
				statisticWaitTimesForActivities = new InfoList();
			}
			else
			{
				statisticWaitTimesForActivities.Clear();
			}

		}


		#region Class 'LocationCycle' impplementation ...

		public override void Body()
		{
			InitLocation();
			//Reinit in StateCollector
			StatisticsFullTime[MINTIME] = Double.MaxValue;
			StatisticsEmptyTime[MINTIME] = Double.MaxValue;
			InternalMode = InternalModeEnum.NotAvail;
			AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
			if (!AvailableInLayout)
				olLogic.Wait(this);
			while (DependentMasterObjects!=null&&!DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.SignalActivate))
				olLogic.Wait(this);

			// The state is Done before the start amount is added. If the base AddRock moves it to
			// Working, the tent's AddRock treats this as leaving Done, but with StartTimeEmpty
			// still -2 it records no empty period and only sets StartTimeEmpty to -1.
			State = LocationStateEnum.Done;

			// Get the start amount of rock
			if (LocationDataForTent.StartAmountInKilos > 0)
			{
				RockInfo rockInitialAmount = null;
				if (AllowedRockType != null)
				{
					rockInitialAmount = new RockInfo(AllowedRockType.RockType, AllowedRockType.FillFactors, 
						AllowedRockType.RockSubType, LocationDataForTent.StartAmountInKilos);
				}
				else
				{
					rockInitialAmount = new RockInfo(RockTypeEnum.EKG, 100);
					rockInitialAmount.Amount = LocationDataForTent.StartAmountInKilos;
				}
				this.AddRock(rockInitialAmount, 1);
			}
			this.ActivityCycleStatus = new ActivityCycleStatus(LoadingAndTransportActivity, 
				AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);
			InWorkList = new byte[this.ActivityCycleStatus.Count];
			CurrentActivityStatus = this.ActivityCycleStatus.CurrentStatus;
			// For each of LTInfo indexes 0 and 1, when both rock types use ShareDependent
			// transport, one slave vehicle is required for each type and the vehicle lock is set.
			for (int i = 0; i < 2; i++)
			{
				if (currentActivityStatus.TheActivity.LTInfo[i, RockTypeEnum.Koppar].TransportMethod == TransportMethodEnum.ShareDependent && 
					currentActivityStatus.TheActivity.LTInfo[i, RockTypeEnum.EKG].TransportMethod == TransportMethodEnum.ShareDependent)
				{
					currentActivityStatus.SetSlaveVehiclesNeeded(i, 1, RockTypeEnum.Koppar);
					currentActivityStatus.SetSlaveVehiclesNeeded(i, 1, RockTypeEnum.EKG);
					currentActivityStatus.VehicleNeededLock = true;
				}
			}


			//Start MTBF
			if (LocationDataForTent.MTBFInSeconds > 0)
			{
				// The failure model exists only for a positive MTBF and has Failure as its
				// callback; a model left terminated is un-terminated before it is activated.
				MTBF = new CMTBF(new CMTBF.MTBFDelegate(Failure), true);
				MTBF.MTTRSeconds = LocationDataForTent.MTTRInSeconds;
				MTBF.MTTRdev = LocationDataForTent.MTTRDeviation;
				MTBF.MTBFSeconds = LocationDataForTent.MTBFInSeconds;
				if (MTBF.Terminated)
				{
					MTBF.UnTerminate();
				}
				MTBF.Activate();
			}

			// Any non-zero free amount announces the tent to the layout; only exactly zero skips
			// it.
			if (this.FreeAmount < 0 || this.FreeAmount > 0)
			{
				//route possibliities need to be recalculated
				MineLayout layout = Simulator.Instance.Layout;
				layout.DestLocationGotAvailable(this);
			}
			
			while (true)
			{
				// A Done tent whose cycle can finish is removed from the work list and waits; a
				// finished cycle is counted and reset first.
				if (this.State == LocationStateEnum.Done && currentActivityStatus.CanLoadingAndTransportFinishNow(false))
				{
					if (currentActivityStatus.ActivityFinished)
					{
						currentWorkCyclesDone += 1;
						currentActivityStatus.ResetBetweenRounds(false);
					}

					InternalMode = InternalModeEnum.LoadingHalted;
					Simulator.Instance.Works.RemoveLocation(this, null);
					olLogic.Wait(this);
					continue;
				}

				// Transport allowed or not will be turn on and off
				if (LocationDataForTent.AlwaysTransport == false)
				{
					DateTime now = Simulator.Instance.CurrentSimulationDate;
					if (!IsWithinStartAndEndDates(now, LocationDataForTent.TransportDates[0], LocationDataForTent.TransportDates[1]))
					{
						Simulator.Instance.Works.RemoveLocation(this, null);
						double holdTime = 0;
						DateTime nextStart;

						// On or after the start day the next start is in the following year;
						// otherwise it is in this year. Example: window from May 1 to Oct 1 with
						// today Nov 5 gives May 1 of next year.
						if (now.Month > LocationDataForTent.TransportDates[0].Month ||
							(now.Month == LocationDataForTent.TransportDates[0].Month && 
							now.Day >= LocationDataForTent.TransportDates[0].Day))
						{
							nextStart = new DateTime(now.Year+1, LocationDataForTent.TransportDates[0].Month, LocationDataForTent.TransportDates[0].Day);
						}
						else
						{
							nextStart = new DateTime(now.Year, LocationDataForTent.TransportDates[0].Month, LocationDataForTent.TransportDates[0].Day);
						}
						// Hold is given the gap to the next start date in seconds; after it, a
						// finished cycle is counted and reset as in the other halt branches.
						holdTime = (nextStart - now).TotalSeconds;
						Hold(holdTime);
						if (currentActivityStatus.ActivityFinished)
						{
							currentWorkCyclesDone += 1;
							currentActivityStatus.ResetBetweenRounds(false);
						}
					}
				}

				// While loading is stopped the tent is Closed and waits; on resume it goes to
				// Working and restarts the loop, so every check above runs again.
				if (this.StopLoading == true)
				{
					State = LocationStateEnum.Closed;
					InternalMode = InternalModeEnum.LoadingHalted;
					olLogic.Wait(this);
					State = LocationStateEnum.Working;

					// Check if activity cycle has been completed and ready to start over
					if (currentActivityStatus.ActivityFinished)
					{
						currentWorkCyclesDone += 1;
						currentActivityStatus.ResetBetweenRounds(false);
					}
					continue;
				}

				// Without a destination the tent keeps waiting, and each wake-up checks
				// TransportDestination again.
				while (TransportDestination == null)
				{
					InternalMode = InternalModeEnum.LoadingHalted;
					olLogic.Wait(this);
				}

				DoWorkLoop();
			}
		}

		public override void AddRock(RockInfo rock, byte updateStatistics)
		{
			// State and free amount are taken before the base add, so that leaving Done and
			// becoming full can be detected afterwards.
			LocationStateEnum lastState = State;
			double lastRockFreeKilos = FreeAmount;

			base.AddRock(rock, updateStatistics);

			// Leaving Done ends an empty period: once one has been recorded (StartTimeEmpty not
			// -2), a destination is fetched again and the period length updates total, max and
			// min. Example: empty from 500 and refilled at 800 adds 300.
			if (lastState == LocationStateEnum.Done && State == LocationStateEnum.Working)
			{
				if (StartTimeEmpty != -2)
				{
					GetDestination();
				
					// Set statistics time for empty location
					double diff = Simulator.Instance.CurrentSimulationTime - StartTimeEmpty;
					StatisticsEmptyTime[TOTALTIME] += diff;
					if (diff > StatisticsEmptyTime[MAXTIME])
					{
						StatisticsEmptyTime[MAXTIME] = diff;
					}
					if (diff < StatisticsEmptyTime[MINTIME])
					{
						StatisticsEmptyTime[MINTIME] = diff;
					}
				}
				StartTimeEmpty = -1;
			}

			// A full period starts when the add takes free amount from above zero to zero or
			// below; the tent then leaves the layout's destinations.
			if (lastRockFreeKilos > 0)
			{
				lastRockFreeKilos = FreeAmount;
				if (lastRockFreeKilos <= 0)
				{
					StartTimeFull = Simulator.Instance.CurrentSimulationTime;
					StatisticsFullTime[COUNT] += 1;

					{
						Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
					}
				}
			}

			CalculatePriority();
		}


		//helperclass's override
		public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
		{
			// The free amount before the fetch decides whether a full period ends and whether the
			// trigger level was crossed.
			double lastRockFreeKilos = FreeAmount;
			RockInfo rockFetched = base.FetchAmount(amount, spot, 
				transportAlternative, rockType);

			// A Done state after a fetch starts and counts an empty period; olLogic.Order is
			// called when the process is Free and the cycle can finish.
			if (this.State == LocationStateEnum.Done)
			{
				StartTimeEmpty = Simulator.Instance.CurrentSimulationTime;
				StatisticsEmptyTime[COUNT] += 1;

				if (InternalMode == InternalModeEnum.Free && currentActivityStatus.CanLoadingAndTransportFinishNow(false))
				{
					olLogic.Order();
				}
			}

			// Going from no free room to some free room ends the full period and records its
			// length.
			if (lastRockFreeKilos <= 0 && FreeAmount > 0)
			{
				double diff = Simulator.Instance.CurrentSimulationTime - StartTimeFull;
				StartTimeFull = -1;
				StatisticsFullTime[TOTALTIME] += diff;
				if (diff > StatisticsFullTime[MAXTIME])
				{
					StatisticsFullTime[MAXTIME] = diff;
				}
				if (diff < StatisticsFullTime[MINTIME])
				{
					StatisticsFullTime[MINTIME] = diff;
				}
			}

			//Check if there is a route now or the location WAS lacking free capacity
			if (!LocationData.UnlimitedCapacity && 
				lastRockFreeKilos <= LocationData.MaximumCapacityKilo -
				LocationData.MaximumCapacityKilo * this.LocationDataForTent.TriggerFillLevel / 100 &&
				FreeAmount > LocationData.MaximumCapacityKilo -
				LocationData.MaximumCapacityKilo * this.LocationDataForTent.TriggerFillLevel / 100)
			{
				//Possible destination becomeavailable can affect on the location, to recieve into it, to get rid of its rock
				Simulator.Instance.Layout.DestLocationGotAvailable(this);
			}
			// The announcement above fires only when the free amount rises past capacity times
			// (100 - TriggerFillLevel)/100. Example: capacity 1000 and level 80 give 200, so going
			// from 150 to 250 free announces the tent.
			CalculatePriority();

			return rockFetched;
		}
	

		//Called whenever a destination becomes unavailable
		public override void DestinationHasBecomeUnAvailable(MineLocation loc)
		{
			// When the lost destination is the current one, and it is a LoadingBay2Location that
			// cannot take the first held rock, the destination is cleared and the last alternative
			// is reset; Body then waits until a new destination is set.
			base.DestinationHasBecomeUnAvailable(loc);
			if (this.TransportDestination == loc)
			{
				//Check if we must go on
				if (this.RockData.RockInfoList!= null && this.RockData.RockInfoList.Count>0 && loc is LoadingBay2Location &&
					((LoadingBay2Location)loc).CanRecieveRock(this.RockData.RockInfoList[0], -1, Guid.Empty, WorkAreaType) != TransportDestinationStatus.OK)
				{
					this.TransportDestination = null;
					currentActivityStatus.ResetLastAlternative();
				}
				
			}
		}

		public override void CollectStatistics()
		{
			base.CollectStatistics();

			// A running empty period adds its time so far to the total and restarts from now, so
			// each statistics period gets its share; count, min and max stay unchanged.
			if (StartTimeEmpty >= 0)
			{
				StatisticsEmptyTime[TOTALTIME] += Simulator.Instance.CurrentSimulationTime - StartTimeEmpty;
				StartTimeEmpty = Simulator.Instance.CurrentSimulationTime;
			}

			this.StatisticPeriodicFreeAmountKilos.Add(FreeAmount);
		}

		//is called at the finish of each simulation everytime, better way is described in 'simulator.cs'
		public override void terminate()
		{
			// The failure model and any pending repair wait are stopped before base cleanup.
			if (MTBF != null)
			{
				MTBF.terminate();
				if (MTBFWait != null) MTBFWait.terminate();
			}

			base.terminate();
		}

		/// <summary>
		/// Priority grows linearly with the first held rock's share of capacity: MaxPriority 50 and
		/// 400 of 1000 kilos give 50 × 0.4 / 100 = 0.2. No rock or unlimited capacity gives 0.
		/// </summary>
		public override double CalculatePriority()
		{
			if (RockData.RockInfoList.Count > 0 && !LocationData.UnlimitedCapacity)
			{
				Priority = (double)LocationDataForTent.MaxPriority * ((double)RockData.RockInfoList[0].Amount / LocationData.MaximumCapacityKilo)/100;
				return Priority;
			}
			else
			{
				Priority = 0;
				return 0;
			}
		}

		#endregion

		#region internal functions
		/// <summary>
		/// Takes the next transport location from the activity status and rejects it, resetting the
		/// last alternative, when it is a LoadingBay2Location that cannot take the first held rock.
		/// </summary>
		private MineLocation GetDestination()
		{
			this.TransportDestination = currentActivityStatus.GetTransportLoc();

			//Check if we must go on
			if (this.TransportDestination is LoadingBay2Location&&
				((LoadingBay2Location)this.TransportDestination).CanRecieveRock(this.RockData.RockInfoList[0],-1,Guid.Empty,WorkAreaType) != TransportDestinationStatus.OK)
			{
				this.TransportDestination = null;
				currentActivityStatus.ResetLastAlternative();
			}

			return this.TransportDestination;
		}
		#endregion

		#region CycleFunctions

		/// <summary>
		/// On breakdown the tent leaves the layout's destinations if it was available, any earlier
		/// repair wait is ended, and a new wait of the model's repair time calls Repair when it
		/// finishes.
		/// </summary>
		private void Failure(bool failure, AvailabilitySourceEnum source)
		{
			if (this.AvailableToRecieveRock)
				Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);

			//Check repair time
			if (MTBFWait != null) MTBFWait.terminate();
			MTBFWait = new WaitPauseObject(MTBF.Time2Repair, 0, new WaitPauseObject.WaitDoneDelegate(this.Repair));
			MTBFWait.Activate();
		}
		/// <summary>
		/// Marks the model repaired, starts a new period before the next failure and announces the
		/// tent again.
		/// </summary>
		private void Repair(WaitPauseObject obj, object data)
		{
			MTBF.RepairNow();
			MTBF.NewMTBFPeriod();
			
			Simulator.Instance.Layout.DestLocationGotAvailable(this);
		}
	

		/// <summary>
		/// Tests whether date lies in a yearly window by moving start and end into date's year.
		/// When start falls after end the window wraps over the new year, so the two are swapped
		/// and the result inverted: for Nov 1 to Mar 1, Jan 10 is outside Mar 1 to Nov 1 and
		/// therefore inside.
		/// </summary>
		private bool IsWithinStartAndEndDates(DateTime date, DateTime start, DateTime end)
		{
			// Force same year
			start = start.AddYears(date.Year - start.Year);
			end = end.AddYears(date.Year - end.Year);
			
			bool algorithmTest = false;
			if (start > end)
			{
				DateTime holder = start;
				start = end;
				end = holder;
				algorithmTest = true;
			}
			if (date >= start && date < end)
				return !algorithmTest;
			return algorithmTest;
		}

		#endregion

		#region public properties ...
		public override bool AnymoreWork
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// A tent with no free room or a broken failure model reports false even when the base flag
		/// is true; the setter only writes the base flag.
		/// </summary>
		public override bool AvailableToRecieveRock
		{
			get
			{
				//Either it is false already
				//Or it should be evaluated 
				if (base.AvailableToRecieveRock == true)
				{
					if (this.FreeAmount <= 0 ||
						(this.MTBF != null && this.MTBF.Broken)) return false;
				}
				return base.AvailableToRecieveRock;
			}
			set
			{
				base.AvailableToRecieveRock = value;
			}
		}

		bool stopLoading;

		/// <summary>
		/// Changing to true wakes a Free process, clears availableToRecieveRock and removes the
		/// tent from the work list. Changing back to false wakes a LoadingHalted process only when
		/// a destination and held rock exist, then sets the field again. Setting the same value
		/// does nothing.
		/// </summary>
		private bool StopLoading
		{
			get
			{
				return stopLoading;
			}
			
			set
			{
				if (stopLoading != value)
				{
					stopLoading = value;

					if (stopLoading == true)
					{
						if (InternalMode == InternalModeEnum.Free)
						{
							olLogic.Order();
						}

						availableToRecieveRock = false;
						Simulator.Instance.Works.RemoveLocation(this, null);
					}
					else
					{
						if(this.InternalMode == InternalModeEnum.LoadingHalted &&
							this.TransportDestination != null && 
							this.RockData.RockInfoList != null &&
							this.RockData.RockInfoList.Count > 0)
						{
							olLogic.Order();
						}

						availableToRecieveRock = true;
					}
				}
			}
		}

		internal override bool IsActivityCycleStarted
		{
			get
			{
				return currentActivityStatus.HasStarted;
			}
		}

		#endregion public properties

		#region ILoadingAndTransportAcitivityStatisticsCollector Members

		public override void NewLoadingTransportStatisticPeriod()
		{
			double perCent = 0;
			// Fill level is the used share of capacity, capped at 1: capacity 1000 with 250 free
			// gives 0.75. Unlimited capacity records 0.
			if (!LocationData.UnlimitedCapacity)
			{
				double theFreeAmount = FreeAmount;
				perCent = LocationData.MaximumCapacityKilo;
				perCent = (perCent - theFreeAmount) / perCent;
				if (perCent > 1)
				{
					perCent = 1;
				}
			}
			this.lTStatistic.Add(LTStatisticSettings.StatTypeEnum.StatCurrentAmountKilos, Guid.Empty, TotalAmount);
			this.lTStatistic.Add(LTStatisticSettings.StatTypeEnum.StatCurrentFillLevel, Guid.Empty, perCent);
		}


		#endregion

	}
}
