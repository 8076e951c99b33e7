/*
 * Models a production source whose rock comes either from a production plan process or from a
 * fixed number of direct ore fills. Body waits for the layout and its dependencies, initialises
 * (which creates a new plan process), builds the activity cycle and starts the chosen producer. It
 * then loops: it fixes boulders, halts while production remains and the cycle can finish, waits
 * for a destination and runs the work loop, until production is done. After that it marks itself
 * Depleted, cleans up and cancels. ProdPlanEvent turns plan signals into AddRock calls, Fill adds
 * one turn and schedules the next, and FetchAmount keeps unlimited rock types topped up.
 */
using System;
using System.Linq;
using SyvoLia.Baseclasses;
using Troschuetz.Random;

namespace SyvoLia.Baseclasses
{
	public class ProductionPlanLocation : MineLocation
	{
		/// <summary>
		/// Created anew by every InitLocation call; terminate and Reset skip it while it is null.
		/// </summary>
		private ProductionPlanProcess ProdPlanProcess;
		private ProductionPlanLocationData LocationDataForProductionPlan;
		private bool AllProductionDone;
		/// <summary>
		/// Direct-fill turns still to come; Fill decrements it, and 0 ends FillLocationDirect
		/// production.
		/// </summary>
		private int ProductionAmountTimesLeft;

		public ProductionPlanLocation(ProductionPlanLocationData locationData)
			: base(LocationTypeEnum.Production, locationData, false)
		{
			LocationDataForProductionPlan = locationData;

			if (statisticWaitTimesForActivities == null)
				statisticWaitTimesForActivities = new InfoList();
			else
				statisticWaitTimesForActivities.Clear();
		}

		public override void Body()
		{
			// Copied into the activity before the activity cycle is built from it.
			LocationDataForProductionPlan.LoadingAndTransportActivity.CanSeveralMastersWorkWithActivity = SeveralLHDCanBeUsed;

			InternalMode = InternalModeEnum.NotAvail;

			AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
			if (!AvailableInLayout)
				olLogic.Wait(this);

			// Unlike the availability check above, this condition is re-checked after each
			// wake-up.
			while (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Location))
				olLogic.Wait(this);

			// Runs after the waits; it creates ProdPlanProcess, which the switch below needs.
			InitLocation();

			State = LocationStateEnum.Released;

			InternalMode = InternalModeEnum.Free;
			this.ActivityCycleStatus = new ActivityCycleStatus(LocationDataForProductionPlan.LoadingAndTransportActivity, AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);
			CurrentActivityStatus = this.ActivityCycleStatus.CurrentStatus;
			InWorkList = new byte[this.ActivityCycleStatus.Count];

			AllProductionDone = false;
			// do production

			double start;

			switch (LocationDataForProductionPlan.ProductionMode)
			{
				case ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan:
					ProdPlanProcess.Callback = new ProductionPlanProcess.ProductionPlanCallback(ProdPlanEvent);
					// A terminated plan process is revived and activated; otherwise it is
					// reactivated.
					if (ProdPlanProcess.Terminated)
					{
						ProdPlanProcess.UnTerminate();
						ProdPlanProcess.Activate();
					}
					else
						ProdPlanProcess.ReActivate();

					break;

				case ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect:
					ProductionAmountTimesLeft = LocationDataForProductionPlan.ProductionAmountSettings.NumberOfProductionTurns;
					// Zero turns marks production as done at once, so the main loop never runs.
					if (ProductionAmountTimesLeft == 0)
						AllProductionDone = true;
					else
					{
						start = Simulator.Instance.CurrentSimulationTime;
						// With a blast schedule, the first fill waits for the next blast. Example:
						// now 1000 and next blast 1600 means Fill is scheduled 600 later; a blast
						// time equal to now fills immediately.
						if (LocationDataForProductionPlan.ProductionAmountSettings.UseBlastSchedule)
							start = GeneralSettings.BlastTimes.GetNextBlastTime(this.Area, Simulator.Instance.SimulationStartDate, Simulator.Instance.CurrentSimulationTime);

						if (start == Simulator.Instance.CurrentSimulationTime)
							Fill(LocationDataForProductionPlan.ProductionAmountSettings.AmountToProducePerTurnInKilos);
						else
							Simulator.Instance.GlobalWaitProcess.AddWaitObject(ID, 0, Fill, LocationDataForProductionPlan.ProductionAmountSettings.AmountToProducePerTurnInKilos, start - Simulator.Instance.CurrentSimulationTime);
					}
					break;
			}

			// Hold(0.0) runs once before the main loop starts.
			Hold(0.0);
			while (!AllProductionDone)
			{
				if (BoulderStatus != null && BoulderStatus.HasBoulder && BoulderStatus.ShallFixBoulderNow)
					DoBoulderLoop();

				// Halts while production remains and the cycle can finish. Each mode decides on
				// its own when all production is done.
				while (!AllProductionDone && State == LocationStateEnum.Released &&
					currentActivityStatus.CanLoadingAndTransportFinishNow(false))
				{
					switch (LocationDataForProductionPlan.ProductionMode)
					{
						case ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan:
							// For a plan, production ends when the process reports it complete;
							// otherwise the location leaves the works list, invalidates its
							// activity and waits.
							if (ProdPlanProcess.ProductionCompleted)
								AllProductionDone = true;
							else
							{
								Simulator.Instance.Works.RemoveLocation(this);
								InternalMode = InternalModeEnum.LoadingHalted;
								CheckAndInvalidateActivity(null, Guid.Empty);
								olLogic.Wait(this);
							}
							break;
						case ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect:
							// For direct filling, production ends when no turns are left.
							if (ProductionAmountTimesLeft == 0)
								AllProductionDone = true;
							else
							{
								Simulator.Instance.Works.RemoveLocation(this);
								InternalMode = InternalModeEnum.LoadingHalted;
								CheckAndInvalidateActivity(null, Guid.Empty);
								olLogic.Wait(this);
							}
							break;
					}
					// Handle activity cycle
					if (currentActivityStatus.ActivityFinished)
					{
						currentWorkCyclesDone++;
						currentActivityStatus.ResetBetweenRounds(false);
					}
				}

				// Handle ordiary activity
				if (!AllProductionDone)
				{
					// Parks until a destination exists, then runs one work loop.
					while (TransportDestination == null)
					{
						InternalMode = InternalModeEnum.LoadingHalted;
						olLogic.Wait(this);
						// Handle activity cycle
						if (currentActivityStatus.ActivityFinished)
						{
							currentWorkCyclesDone++;
                            currentActivityStatus.ResetBetweenRounds(false);
						}
					}
					DoWorkLoop();
				}
			}
			// Runs only after production is done: the location is marked Depleted, cleaned up, the
			// simulator checks whether it has finished, and the process cancels.
			State = LocationStateEnum.Depleted;

			CleanUpWhenDone();

			Simulator.Instance.CheckIfFinished();
			this.Cancel();

		}

        /// <summary>
        /// Fetches the amount.
        /// </summary>
        /// <param name="amount">The amount in kilo</param>
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
		{
			// Passes the requested rockType through to the base fetch.
			RockInfo infoFetched = base.FetchAmount(amount, spot, transportAlternative, rockType);

			switch (LocationDataForProductionPlan.ProductionMode)
			{
				case ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan:
					// For a type that the plan marks unlimited, resets the first stock entry to
					// long.MaxValue so fetching never drains it.
					if (ProdPlanProcess.HasUnlimitedAmount(infoFetched.RockType))
						RockData.RockInfoList[0].Amount = long.MaxValue;
					break;
				case ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect:
					break;
				default:
					break;
			}

			// Calls olLogic.Order only when the location is released, free and the cycle can
			// finish now.
			if (State == LocationStateEnum.Released && InternalMode == InternalModeEnum.Free && currentActivityStatus.CanLoadingAndTransportFinishNow(false))
				olLogic.Order();

			return infoFetched;
		}

		public override void terminate()
		{
			// Ends the plan process before the base termination.
			if (ProdPlanProcess != null)
				ProdPlanProcess.terminate();
			base.terminate();
		}

		public override void Reset()
		{
			base.Reset();
			// Resets the base first, then the plan process.
			if (ProdPlanProcess != null)
				ProdPlanProcess.Reset();
		}

		protected override bool InitLocation()
		{
			ProdPlanProcess = new ProductionPlanProcess(LocationDataForProductionPlan.ProdPlan);
			return base.InitLocation();
		}

		private void ProdPlanEvent(ProductionPlanProcess.SignalType type,
				double amountInKilos, RockProfile rp, RockTypeEnum rockType)
		{
			RockInfo rockInfo = null;

			// A zero amount builds no RockInfo, so only a Completed signal is acted on in that
			// case.
			if (amountInKilos != 0)
			{
				// Easy rock types use a plain RockInfo with 100 as the second argument; otherwise
				// the profile's type, fill factors and subtype are used.
				if (ProdPlanProcess.ProduceEasyRockTypes)
				{
					rockInfo = new RockInfo(rockType, 100);
					rockInfo.Amount = (long)amountInKilos;
				}
				else
					rockInfo = new RockInfo(rp.Rocktype, rp.FillFactors, rp.SubType, (long)amountInKilos);
			}

			if (rockInfo != null)
			{
				switch (type)
				{
					// A Completed signal with a non-zero amount also lands in default and does
					// nothing.
					case ProductionPlanProcess.SignalType.CancelledTurn:
						// Do nothing
						break;

					// Only positive amounts are added.
					case ProductionPlanProcess.SignalType.NewAmount:
						if (amountInKilos > 0)
							AddRock(rockInfo, 1);
						break;

					case ProductionPlanProcess.SignalType.UnlimitedAmount:
						if (ProdPlanProcess.ProduceEasyRockTypes)
						{
							// The added amount is long.MaxValue minus the stored amount minus 1,
							// so the sum stays below the maximum. Example: 500 stored gives
							// MaxValue-501, for a total of MaxValue-1.
							long amountLeft = 0;
							RockInfo ri = RockData.RockInfoList.FindRock(rockType);
							if (ri != null)
								amountLeft = long.MaxValue - ri.Amount - 1;
							else
								amountLeft = long.MaxValue;
							rockInfo.Amount = amountLeft;
						}
						else
						{
							long amountLeft = 0;
							RockInfo ri = RockData.RockInfoList.FindRock(rp);
							if (ri != null)
								amountLeft = long.MaxValue - ri.Amount - 1;
							else
								amountLeft = long.MaxValue;

							rockInfo.Amount = amountLeft;
						}
						AddRock(rockInfo, 1);
						break;
					default:
						break;
				}
			}
			else if (type == ProductionPlanProcess.SignalType.Completed)
			{
				// Calls olLogic.Order only while Body is halted in LoadingHalted.
				if (InternalMode == InternalModeEnum.LoadingHalted)
					olLogic.Order();
			}
		}

		#region Direct filling handling
		/// <summary>
		/// Takes an object because the global wait process calls it back. The boxed value must be a
		/// long, since unboxing in C# does not convert types.
		/// </summary>
		private void Fill(object amountInKilos)
		{
			long amount = (long)amountInKilos;
			// Each turn adds ore only.
			RockInfo rockInfo = new RockInfo(RockTypeEnum.Ore, 100);
			rockInfo.Amount = amount;
			AddRock(rockInfo, 1);

			ProductionAmountTimesLeft--;
			if (ProductionAmountTimesLeft > 0)
			{
				double turnTime = 0.0;
				// With a blast schedule, the next blast is looked up from the start date shifted
				// by TimeBetweenProduction. Without one, the next fill is at now plus that
				// interval: now 5000 and interval 3600 give 8600, a delay of 3600.
				if (LocationDataForProductionPlan.ProductionAmountSettings.UseBlastSchedule)
					turnTime = GeneralSettings.BlastTimes.GetNextBlastTime(this.Area, Simulator.Instance.SimulationStartDate.AddSeconds(LocationDataForProductionPlan.ProductionAmountSettings.TimeBetweenProduction), Simulator.Instance.CurrentSimulationTime);
				else
					turnTime = Simulator.Instance.CurrentSimulationTime + LocationDataForProductionPlan.ProductionAmountSettings.TimeBetweenProduction;

				Simulator.Instance.GlobalWaitProcess.AddWaitObject(ID, 0, Fill, LocationDataForProductionPlan.ProductionAmountSettings.AmountToProducePerTurnInKilos, turnTime - Simulator.Instance.CurrentSimulationTime);
			}
		}



		#endregion
		public override bool AnymoreWork
		{
			get { return true; }
		}

		public override bool IsFinished
		{
			get
			{
				// In plan mode: no process counts as finished, an empty stock defers to the
				// process, and remaining stock means not finished. Direct mode ends when all turns
				// are done; other modes report false.
				switch (LocationDataForProductionPlan.ProductionMode)
				{
					case ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan:
						if (ProdPlanProcess == null)
							return true;
						if (RockData.RockInfoList.Count == 0)
							return ProdPlanProcess.IsFinished;
						break;
					case ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect:
						return AllProductionDone;
				}

				return false;
			}
		}
		internal override bool IsActivityCycleStarted
		{
			get { return currentActivityStatus.HasStarted; }
		}


	}
}
