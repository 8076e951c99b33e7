using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for ProductionPlanProcess.
	/// </summary>
	public class ProductionPlanProcess : CProcess
	{
		/// <summary>
		/// Plan data is held by reference, so changes to it made elsewhere are seen on the next
		/// period.
		/// </summary>
		private ProductionPlanData PlanData;
		public ProductionPlanCallback Callback;
		// to determine if any exceptions for weekdays, used for optimization
		private bool hasWeekdayExceptions;
		/// <summary>
		/// Created lazily on the first unlimited rock, one flag per rock entry, so each unlimited
		/// request is signalled at most once for the life of this process.
		/// </summary>
		private bool[] hasProducedUnlimitedPerRockType;
		internal bool ProductionCompleted;

		/// <summary>
		/// One status per distinct rock GUID and rock type pair, created on first lookup and never
		/// removed.
		/// </summary>
		private List<RockInfoStatus> RockTypeInfoStatusList = new List<RockInfoStatus>();

		/// <summary>
		/// PeriodStart, PeriodEnd, CancelledTurn and Completed are sent with amount 0, no profile
		/// and rock type cast from -1; UnlimitedAmount is sent with amount -1.0.
		/// </summary>
		public enum SignalType {PeriodStart, PeriodEnd, NewAmount, CancelledTurn, UnlimitedAmount, Completed};
		public delegate void ProductionPlanCallback(SignalType type, double amount, RockProfile rp, RockTypeEnum rockType);

		/// <summary>
		/// Inits all variables
		/// </summary>
		/// <param name="thePlan">a PlanData object with data about plan</param>
		public ProductionPlanProcess(ProductionPlanData thePlan)
			: base(false)
		{
			PlanData = thePlan;
		}

		/// <summary>
		/// The process body
		/// </summary>
		public override void Body()
		{
			// move behind trucks
			Priority = 210;
			DateTime currentDate;
			ProductionPeriod newPeriod = null;
			int counter = -1, currentPeriodIndex = 0;
			// Normally the loop stops at the simulation end date; with SimulateUntilFinished it
			// runs until the plan itself runs out.
			DateTime latestDate = Simulator.Instance.SimulationEndDate;

			// sets the global variable, is used for optimization in GetExcludedDays
			hasWeekdayExceptions = (PlanData.WeekdaysToUse.Where(o => !o).Any());
			// the production plan shuld only be run if rock shuld be produced during the simulation
			// plan start time
			if (HasAnyProduction(Simulator.Instance.CurrentSimulationDate, currentPeriodIndex))
			{
				if (Simulator.Instance.SimulationSettings.SimulateUntilFinished)
				{
					latestDate = DateTime.MaxValue;
				}
				do
				{
					currentDate = Simulator.Instance.CurrentSimulationDate;
					switch (PlanData.PeriodType)
					{
						case PeriodTypeEnum.Repeating:
							// has the plan already finished
							if (PlanData.Enddate > currentDate)
							{
								// has the plan already started
								if (PlanData.Startdate > currentDate)
								{
									// Measured from the simulation start, so it can be compared
									// directly with the current simulation time in seconds.
									TimeSpan timeUntilStart = PlanData.Startdate - Simulator.Instance.Settings.SimStartDate;
									double timeCountDown = timeUntilStart.TotalSeconds;
									// there seems to be a rounding problem with the sim time
									// so we have to have this nasty loop in order not to have
									// rounding errors occuring
									while (timeCountDown > Simulator.Instance.CurrentSimulationTime)
									{
										// A single Hold can land a fraction short of the target
										// time, so holding repeats until the clock reaches the
										// plan start.
										Hold(timeCountDown - Simulator.Instance.CurrentSimulationTime);
									}
									currentDate = Simulator.Instance.CurrentSimulationDate;
								}
								var productionIndex = PlanData.GetProductionIndexForPeriod(currentDate);
								if (productionIndex >= 0)
								{
									currentPeriodIndex = productionIndex;
									DateTime[] periodDates = DateUtil.GetPeriodDates(PlanData.Startdate, productionIndex, PlanData.IntervalLength);
									newPeriod = new ProductionPeriod(periodDates[0], periodDates[1], productionIndex);
									newPeriod.AlwaysRun = true;
									// make sure we don't produce with a time differing from the current sim date
									if (PlanData.Startdate < currentDate)
									{
										// A period already under way when it is picked up is cut
										// to start now, so no amounts are issued for time already
										// gone.
										newPeriod.StartDate = currentDate;
									}
									if (newPeriod.EndDate > PlanData.Enddate.AddDays(1))
									{
										// Enddate is treated as an inclusive day, so the period
										// may run until midnight after it; for example, an Enddate
										// of the 10th caps the period at 00:00 on the 11th.
										newPeriod.EndDate = PlanData.Enddate.AddDays(1);
									}
								}
								else
								{
									newPeriod = null;
								}
							}
							else
							{
								newPeriod = null;
							}
							break;
						case PeriodTypeEnum.Flexible:
							// Flexible periods are always one interval long starting now, and
							// their index counts up from 0 with each loop.
							DateTime theEndDate = DateUtil.AdvanceDateOnePeriod(currentDate, PlanData.IntervalLength);
							newPeriod = new ProductionPeriod(currentDate, theEndDate, currentPeriodIndex);
							counter = currentPeriodIndex;
							break;
					}
					if (newPeriod == null)
					{
						// end of plan reached
						double countDown = (PlanData.Enddate - currentDate).TotalSeconds;
						if (countDown > 0)
						{
							Hold(countDown);
						}
						// Only the local date is moved; the simulation clock stays where the Hold
						// left it.
						currentDate = PlanData.Enddate;
						switch (PlanData.ActionAtEndOfPlan)
						{
							case ProductionPlanData.ActionAtEndOfPlanEnum.NoAction:
								break;
							case ProductionPlanData.ActionAtEndOfPlanEnum.RequestMore:
								// Only the first rock entry gets the unlimited request; with an
								// empty rock list this index throws.
								RockProfile profile = Simulator.Instance.RockProfiles.FindProfile(PlanData.RockTypesInProductionPlan[0].RockTypeGUID);
								Callback(SignalType.UnlimitedAmount, -1.0, profile, PlanData.RockTypesInProductionPlan[0].RockType);
								break;
							case ProductionPlanData.ActionAtEndOfPlanEnum.RepeatLastPeriod:
								DateTime[] periodDatesReplay = DateUtil.GetPeriodDates(PlanData.Startdate, currentPeriodIndex, PlanData.IntervalLength);
								// No index is passed here, so the real index comes from the
								// counter below, and StartPeriod reads the counter before the
								// period's own index.
								newPeriod = new ProductionPeriod(periodDatesReplay[0], periodDatesReplay[1]);

								// if we have RepeatLastPeriod then we shuolgrow the last period with a PL of one, and
								// therewith get replaying it
								if (counter < 0)
								{
									// With the counter left at the last period index, the last
									// period's amounts are issued again on every later loop.
									counter = PlanData.ProductionPeriods - 1;
								}
								break;
						}		// end switch
					}
					if (newPeriod != null)
					{
						Callback(ProductionPlanProcess.SignalType.PeriodStart, 0, null, ((RockTypeEnum)(-1)));
						// newPeriod is never null inside this branch, so this test always passes.
						if (PlanData.AlwaysRun || newPeriod != null)
						{
							StartPeriod(newPeriod, counter, latestDate);
							if (newPeriod.EndDate > Simulator.Instance.CurrentSimulationDate)
							{
								// If no later period has production, the rest of this period is
								// not waited out and the loop ends after this pass.
								if (HasAnyProduction(currentDate, currentPeriodIndex + 1))
								{
									Hold((newPeriod.EndDate - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
								}
								else
								{
									newPeriod = null;
								}
							}
						}
						Callback(ProductionPlanProcess.SignalType.PeriodEnd, 0, null, ((RockTypeEnum)(-1)));
						// In Repeating mode the next loop sets the index again from the date, so
						// this increment only matters to Flexible mode and to the production
						// check.
						currentPeriodIndex++;
					}
				} while (!Terminated && newPeriod != null && Simulator.Instance.CurrentSimulationDate < latestDate);
			}
			// plan has finished
			ProductionCompleted = true;
			
			// Completed is sent on every exit, including when the plan never had any production.
			Callback(SignalType.Completed, 0, null, ((RockTypeEnum)(-1)));
			Simulator.Instance.CheckIfFinished();
			// The process cancels itself, so Body runs only once per activation.
			Cancel();
		}

		public void Reset()
		{
			ProductionCompleted = false;
		}

		/// <summary>
		/// checks if the plan contains an unlimited amount of a type of rock
		/// </summary>
		/// <param name="rockType">the type of rock to check for</param>
		/// <returns>true if the plan contains an unlimited amount of the sepcific type, false if not</returns>
		public bool HasUnlimitedAmount(RockTypeEnum rockType)
		{
			for (int i = 0; i < PlanData.RockTypesInProductionPlan.Count; i++)
			{
				if (PlanData.RockTypesInProductionPlan[i].RockType == rockType)
				{
					return PlanData.RockTypesInProductionPlan[i].Unlimited;
				}
			}
			return false;
		}

		public bool HasUnlimitedAmount(RockTypeInfo rock)
		{
			return rock.Unlimited;
		}

		/// <summary>
		/// checks if the plan contains a limited amount of a type of rock, and that there is an produciton amount
		/// that is not zero
		/// </summary>
		/// <param name="rockType">the type of rock to check for</param>
		/// <returns>returns true if the plan produces rock of the specific type, false if not</returns>
		public bool HasProductionOfType(RockTypeEnum rockType, int startPeriod)
		{
			RockInfoStatus ris = null;
			// startPeriod is used as a start index into the rock list, not into the periods, so
			// entries before it are skipped.
			for (int i = startPeriod; i < PlanData.RockTypesInProductionPlan.Count; i++)
			{
				if (PlanData.RockTypesInProductionPlan[i].RockType == rockType)
				{
					// find the rock stat object
					ris = GetRockStatus(PlanData.RockTypesInProductionPlan[i]);
					// Gives back the flag left by the last StartPeriod call, not a fresh look at
					// the plan data.
					return ris.HasProduction;
				}
			}
			return false;
		}

		public bool HasProductionOfType(RockTypeInfo rock, int startPeriod)
		{
			RockInfoStatus ris = GetRockStatus(rock);
			return ris.HasProduction;
		}

		/// <summary>
		/// used to determine whether we should run the process or not
		/// </summary>
		/// <param name="afterDate">date to start the search after</param>
		/// <param name="currentPeriodIndex">the current period index</param>
		/// <returns>returns true if this plan will produce rocks after afterDate, false if not</returns>
		private bool HasAnyProduction(DateTime afterDate, int currentPeriodIndex)
		{
			// Unlimited rock counts as production at once, whatever the dates.
			int i;
			// determine if we have any production at all w.r.t at the specific point of time
			bool hasProduction = false;
			for (i = 0; i < PlanData.RockTypesInProductionPlan.Count && !hasProduction; i++)
			{
				// if the plan has at least one unlimited rock, we have atleast some production
				if (PlanData.RockTypesInProductionPlan[i].Unlimited)
				{
					hasProduction = true;
					break;
				}
				// determine the current period index
				int productionPeriodIndex = 0;
				switch (PlanData.PeriodType)
				{
					case PeriodTypeEnum.Repeating:
						productionPeriodIndex = PlanData.GetProductionIndexForPeriod(afterDate);
						// if we are before the start date, then set the index to the first production period
						// we then have to make sure, no deliveries are made before the startdate
						if (productionPeriodIndex < 0 && afterDate < PlanData.Startdate)
						{
							productionPeriodIndex = 0;
						}
						break;
					case PeriodTypeEnum.Flexible:
						productionPeriodIndex = currentPeriodIndex;
						break;
				}
				if (productionPeriodIndex >= 0 && PlanData.RockTypesInProductionPlan[i].ProductionData != null)
				{
					// evaluate all periods following this
					for (int j = productionPeriodIndex; j < PlanData.RockTypesInProductionPlan[i].ProductionData.Count; j++)
					{
						if (PlanData.RockTypesInProductionPlan[i].ProductionData[j] != 0)
						{
							hasProduction = true;
							break;
						}
					}
				}
			}
			return hasProduction;
		}

		/// <summary>
		/// returns an array list containg all the indices of the days in the specified production period, during which
		/// no production shall take place (on these days neither exception dates, nor weekdays are to be produced)
		/// </summary>
		/// <param name="currentPeriod">custom production period</param>
		/// <returns>list of int's in which each element represents, an day that shall not be produced:
		///  1 = the first day of the period etc...</returns>
		private List<int> GetExcludedDays(ProductionPeriod currentPeriod)
		{
			if (PlanData.DateExceptions == null && !hasWeekdayExceptions)
			{
				// Null means no excluded days; callers must handle null and never get an empty
				// list.
				return null;
			}

			List<int> excludeDays = new List<int>(10);
			ExceptionInfo exception = null;
			List<ExceptionInfo> exceptionList = null;
			if (PlanData.DateExceptions != null)
			{
				// only use the exceptions that end after the start of the period
				ExceptionInfoList elist = PlanData.DateExceptions;
				// Exceptions are taken in start order, so one cursor can walk them alongside the
				// days.
				exceptionList = elist.Cast<ExceptionInfo>().Where(o => o.Enddate > currentPeriod.StartDate).OrderBy(o => o.Startdate).ToList();
				if (exceptionList != null && exceptionList.Count > 0)
				{
					exception = exceptionList[0];
				}
			}
			// iterate through all dates in the current period, and save the 
			// dates which shall not be produced to the array each element represents a day until currentDate = currentPeriod.EndDate
			DateTime currentDate = currentPeriod.StartDate;
			int excludeDayCounter = 0;
			while (currentDate < currentPeriod.EndDate)
			{
				// Date exceptions win over weekday rules, and a day already inside an exception is
				// not checked again by weekday.
				if (exception != null && currentDate >= exception.Startdate && currentDate < exception.Enddate)
				{
					excludeDays.Add(excludeDayCounter);
					// Moves to the next exception once this one covers no later day; with
					// overlapping exceptions, a later one starting before this point is only
					// matched from the next day on.
					if (currentDate.AddDays(1) >= exception.Enddate)
					{
						exceptionList.RemoveAt(0);
						if (exceptionList.Count > 0)
						{
							exception = exceptionList[0];
						}
						else
						{
							exception = null;
						}
					}
				}
				else if (hasWeekdayExceptions)
				{
					// WeekdaysToUse is indexed Monday = 0 to Sunday = 6, while DayOfWeek has
					// Sunday = 0, so Sunday maps to 6.
					if (!PlanData.WeekdaysToUse[(int)currentDate.DayOfWeek == 0 ? 6 : (int)currentDate.DayOfWeek - 1])
					{
						excludeDays.Add(excludeDayCounter);
					}
				}
				currentDate = currentDate.AddDays(1);
				excludeDayCounter++;
			}
			// Indices count from 0 for the period's first day, and the list comes out in ascending
			// order, which SetDayProduction needs.
			return (excludeDays.Count == 0 ? null : excludeDays);
		}

		/// <summary>
		/// Sends messages that define the production plan
		/// </summary>
		private void StartPeriod(ProductionPeriod currentPeriod, int productionInterval, DateTime latestDate)
		{
			bool sendMessages = true;
			int i, j;
			DateTime theStartDate = Simulator.Instance.CurrentSimulationDate;
			// A counter of 0 or more overrides the period's own index; RepeatLastPeriod uses this
			// to replay the last period.
			int _productionInterval = (productionInterval >= 0 ? productionInterval : currentPeriod.PeriodIndex);
			List<int> exceptionDays = GetExcludedDays(currentPeriod);
			double[,] prodDays = null;
			if (productionInterval < 0)
			{
				if (PlanData.RockTypesInProductionPlan == null || _productionInterval >= PlanData.ProductionPeriods)
				{
					double countDown = (currentPeriod.EndDate - theStartDate).TotalSeconds;
					// With no data for this index the rest of the period is waited out here, and
					// the rock loop below still runs afterwards.
					Hold(countDown);
				}
			}
			ProductionPlanProcess.RockInfoStatus rkStat = null;
			bool hasProduction = false;
			RockProfile rp = null;
			// determine which of the rocks shall be unlimited
			for (i = 0; i < PlanData.RockTypesInProductionPlan.Count; i++)
			{

				rp = Simulator.Instance.RockProfiles.FindProfile(PlanData.RockTypesInProductionPlan[i].RockTypeGUID);

				// determine the rock status
				rkStat = GetRockStatus(PlanData.RockTypesInProductionPlan[i]);
				// Status flags are cleared first so an entry with no amount in this period reads
				// as no production.
				rkStat.HasProduction = false;
				if (PlanData.RockTypesInProductionPlan[i].Unlimited)
				{
					// An unlimited rock is requested only once; in later periods it reports no
					// production.
					if (hasProducedUnlimitedPerRockType == null || hasProducedUnlimitedPerRockType[i] == false)
					{
						if (hasProducedUnlimitedPerRockType == null)
						{
							hasProducedUnlimitedPerRockType = new bool[PlanData.RockTypesInProductionPlan.Count];
						}
						hasProducedUnlimitedPerRockType[i] = true;
						rkStat.HasProduction = true;
						Callback(SignalType.UnlimitedAmount, -1.0, rp, PlanData.RockTypesInProductionPlan[i].RockType);
					}
				}
				else
				{
					if (PlanData.RockTypesInProductionPlan[i].ProductionData != null &&
						PlanData.RockTypesInProductionPlan[i].ProductionData.Count > _productionInterval &&
						PlanData.RockTypesInProductionPlan[i].ProductionData[_productionInterval] != 0)
					{
						hasProduction = true;
						rkStat.HasProduction = true;
					}
				}
			}
			if (hasProduction)
			{
				// IDH sends each whole period amount at once without day spreading and returns
				// without waiting, so the caller's Hold covers the period.
				if (PlanData.ProductionCreationMethod == ProductionPlanData.PructionCreationEnum.IDH)
				{
					if (latestDate < currentPeriod.EndDate)
					{
						currentPeriod.EndDate = latestDate;
					}
					for (j = 0; j < PlanData.RockTypesInProductionPlan.Count; j++)
					{
						if (PlanData.RockTypesInProductionPlan[j].ProductionData != null &&
							PlanData.RockTypesInProductionPlan[j].ProductionData.Count > _productionInterval && PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval] > 0 &&
							!PlanData.RockTypesInProductionPlan[j].Unlimited)
						{
							if (PlanData.RockTypesInProductionPlan[j].RockTypeGUID != Guid.Empty)
							{
								rp = Simulator.Instance.RockProfiles.FindProfile(PlanData.RockTypesInProductionPlan[j].RockTypeGUID);
								Callback(SignalType.NewAmount, PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval],
									rp, PlanData.RockTypesInProductionPlan[j].RockType);
							}
							else
							{
								Callback(SignalType.NewAmount, PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval],
									null, PlanData.RockTypesInProductionPlan[j].RockType);
							}
						}
					}
					return;
				}
				if (PlanData.IntervalLength != ReportLengthEnum.OneDay)
				{
					prodDays = SetDayProduction(currentPeriod, productionInterval, exceptionDays);
				}
				else
				{
					// Daily intervals hold one row only, and every day sends the full period
					// amount.
					prodDays = new double[1, PlanData.RockTypesInProductionPlan.Count];
					bool produceThisPeriod = true;
					if (PlanData.ProduceOnlyThesePeriods != null && PlanData.ProduceOnlyThesePeriods.Count > 0)
					{
						// determine all days that belong to this production period
						List<ProductionPeriod> productionPeriodsForThisPeriod =
							PlanData.ProduceOnlyThesePeriods.Where(o => o.EndDate > currentPeriod.StartDate && o.StartDate < currentPeriod.EndDate).ToList();
						if (productionPeriodsForThisPeriod.Count == 0)
						{
							produceThisPeriod = false;
						}
					}
					if (produceThisPeriod)
					{
						for (j = 0; j < PlanData.RockTypesInProductionPlan.Count; j++)
						{
							// Entries with no data for this index keep 0.
							if (PlanData.RockTypesInProductionPlan[j].ProductionData != null &&
								PlanData.RockTypesInProductionPlan[j].ProductionData.Count > _productionInterval)
							{
								prodDays[0, j] = PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval];
							}
						}
					}
				}
				DateTime theEndDate = theStartDate;
				if (currentPeriod.StartDate > theEndDate)
				{
					theEndDate = currentPeriod.StartDate;
				}
				i = 0;
				bool hasFraction = false;
				if (currentPeriod.StartDate.TimeOfDay.TotalMinutes != 0)
				{
					hasFraction = true;
				}
				// am i currently in the middle of this period and therefore should only produce the remaingin part of the period
				// before next period, then we set the day as the nr of days since the beginning of this period -1
				if (currentPeriod.StartDate < theEndDate)
				{
					// Skips rows for days already gone when starting mid-period; for example,
					// joining 3 days in starts at row 3.
					i = (int)(theEndDate - currentPeriod.StartDate).TotalDays;
				}

				while (theEndDate < currentPeriod.EndDate && theEndDate < latestDate && i < prodDays.GetLength(0))
				{
					// has probability for cancelling turn been set
					if (PlanData.ChansToCancelTurn > 0)
					{
						// do a toss and see if this turn shuold be cancelled
						double toss = Simulator.GlobalDistribution.Uniform(0, 1);
						// Each day is cancelled with probability ChansToCancelTurn; a cancelled
						// day sends CancelledTurn instead of amounts.
						if (toss <= PlanData.ChansToCancelTurn)
						{
							sendMessages = false;
						}
						else
						{
							sendMessages = true;
						}
					}
					if (sendMessages)
					{
						for (j = 0; j < prodDays.GetLength(1); j++)
						{
							// Rows are indexed by day number, so the Daily path's single row only
							// holds while the period is one day long.
							if (prodDays[i, j] > 0 && !PlanData.RockTypesInProductionPlan[j].Unlimited)
							{
								rp = Simulator.Instance.RockProfiles.FindProfile(
									PlanData.RockTypesInProductionPlan[j].RockTypeGUID);
								Callback(ProductionPlanProcess.SignalType.NewAmount, prodDays[i, j],
									rp, PlanData.RockTypesInProductionPlan[j].RockType);
							}
						}
					}
					else
					{
						Callback(SignalType.CancelledTurn, 0, null, ((RockTypeEnum)(-1)));
					}

					if (hasFraction)
					{
						// we have to try to synchronize with the truck speeds
						double countDown = 86400 - theEndDate.TimeOfDay.TotalSeconds;
						do
						{
							Hold(countDown);
							theEndDate = theEndDate.AddSeconds(countDown);
							// Holding then keeps going in sub-second steps until the simulation
							// time is a whole second.
							if (Simulator.Instance.CurrentSimulationTime % 1 == 0)
							{
								countDown = 0;
							}
							else
							{
								countDown = 1 - Simulator.Instance.CurrentSimulationTime % 1;
							}
						} while (countDown != 0);
					}
					else
					{
						Hold(86400);
						theEndDate = theEndDate.AddDays(1);
					}
					i++;
				}
				theStartDate = theEndDate;
			}
		}

		/// <summary>
		/// Sets the daily production to match the custom prodcution period
		/// </summary>
		/// <param name="currentPeriod">custom production period</param>
		/// <param name="productionInterval">period index to use</param>
		/// <param name="exceptionDays">list of days to exclude from production ie. it's a list of date indices</param>
		/// <returns>2 dimentional double table representing each day during the period, with it's production needs</returns>
		private double[,] SetDayProduction(ProductionPeriod currentPeriod, int productionInterval, List<int> exceptionDays)
		{
			// One row per day and one column per rock entry; excluded and unfilled days stay 0.
			double[,] dayProduction = new double[currentPeriod.TotalDays, PlanData.RockTypesInProductionPlan.Count];
			// first determine the day range
			int firstDay = 0, lastDay = 0;
			int i, j, h, k;
			long[] baseValue;
			long[] mod;
			int _productionInterval = (productionInterval >= 0 ? productionInterval : currentPeriod.PeriodIndex);
			int totalDays = currentPeriod.TotalDays;
			lastDay = totalDays;
			// determine the lastDay from the exception days
			if (exceptionDays != null)
			{
				// The amount is spread only over the days that are left; for example, 7 days with
				// 2 excluded spread over 5.
				lastDay = (lastDay - (exceptionDays.Count));
			}
			// we shouldSend an extra signal so compensate by decreasing the number of days, during which we are to produce
			if (PlanData.ProductionCreationMethod == ProductionPlanData.PructionCreationEnum.VLDH && lastDay == totalDays
				&& firstDay < lastDay - 1)
			{
				// In VLDH with no excluded days, the last day gets no share, so the amount goes to
				// the days before it.
				lastDay--;
				totalDays--;
			}
			{
				int days = lastDay - firstDay;

				baseValue = new long[PlanData.RockTypesInProductionPlan.Count];
				mod = new long[PlanData.RockTypesInProductionPlan.Count];
				// determine the basevalue for production
				for (j = 0; j < PlanData.RockTypesInProductionPlan.Count; j++)
				{
					if (days > 0 && PlanData.RockTypesInProductionPlan[j].ProductionData != null &&
						PlanData.RockTypesInProductionPlan[j].ProductionData.Count > _productionInterval
						&& PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval] > 0)
					{
						// Whole units per day, rounded down; for example, 23 over 5 days gives 4
						// each with a remainder of 3.
						baseValue[j] = PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval] / days;
						// determines the over load of the production need, which is to be distributed over the days

						mod[j] = PlanData.RockTypesInProductionPlan[j].ProductionData[_productionInterval] % days;
					}
				}
				// iterate through all days in the desired intervall
				k = 0;
				for (h = firstDay; h < totalDays; h++)
				{
					// only schedule production for the days which are not exceptions
					if (exceptionDays != null && k < exceptionDays.Count && exceptionDays[k] == h)
					{
						k++;
					}
					else
					{
						// for each rock type in the production plan
						for (j = 0; j < PlanData.RockTypesInProductionPlan.Count; j++)
						{
							// we add the base production value to the elemnt
							dayProduction[h, j] = baseValue[j];
							// and iterate the overload so much that the over load get distributed over the days
							if (mod[j] > 0)
							{
								// The remainder goes one unit at a time to the earliest days: 23
								// over 5 days gives 5, 5, 5, 4, 4.
								dayProduction[h, j]++;
								mod[j]--;
							}
						}
					}
				}
			}

			// do we only have to use specific periods
			if (PlanData.ProduceOnlyThesePeriods != null && PlanData.ProduceOnlyThesePeriods.Count > 0)
			{
				List<ProductionPeriod> productionPeriodsForThisPeriod =
					PlanData.ProduceOnlyThesePeriods.Where(o => o.EndDate > currentPeriod.StartDate && o.StartDate < currentPeriod.EndDate).ToList();
				// Only the days that fall inside an allowed window are copied; all other days
				// become 0, so their share is lost, not moved to other days.
				double[,] dayProdTempTable = new double[dayProduction.GetLength(0), dayProduction.GetLength(1)];

				foreach (ProductionPeriod p in productionPeriodsForThisPeriod)
				{
					DateTime theStartDate = currentPeriod.StartDate < p.StartDate ? p.StartDate : currentPeriod.StartDate;
					DateTime theEndDate = currentPeriod.EndDate < p.EndDate ? currentPeriod.EndDate : p.EndDate;
					int overlapDays = (int)(theEndDate - theStartDate).TotalDays;
					if (theStartDate < theEndDate)
					{
						// calculate the offset in days
						int offset = (int)(theStartDate - currentPeriod.StartDate).TotalDays;
						//fill in values from the first index
						for (i = offset; i < dayProduction.GetLength(0) && i < offset + overlapDays; i++)
						{
							for (j = 0; j < PlanData.RockTypesInProductionPlan.Count; j++)
							{
								dayProdTempTable[i, j] = dayProduction[i, j];
							}
						}
					}
				}
				dayProduction = dayProdTempTable;
			}
			return dayProduction;
		}

		public bool ProduceEasyRockTypes
		{
			get
			{
				return PlanData.ProduceEasyRockTypes;
			}
		}

	    public bool ClearRequestAmountEachPeriod
	    {
			get
			{
				return PlanData.ClearRequestAmountEachPeriod;
			}
		}
		/// <summary>
		/// Always returns false.
		/// </summary>
		private bool HasMoreProduction()
		{
			return false;
		}

		private RockInfoStatus GetRockStatus(RockTypeInfo rti)
		{
			// Lookup needs both the GUID and the rock type to match, so entries with the same GUID
			// but different types keep separate statuses.
			RockInfoStatus ris = RockTypeInfoStatusList.Find(delegate(RockInfoStatus risObject) { return risObject.RockType.RockTypeGUID.Equals(rti.RockTypeGUID) && risObject.RockType.RockType == rti.RockType; });
			if (ris == null)
			{
				ris = new RockInfoStatus(rti);
				RockTypeInfoStatusList.Add(ris);
			}
			return ris;
		}

		/// <summary>
		/// returns true if the process is finished
		/// </summary>
		public bool IsFinished
		{
			get
			{
				// if the plan isn't enabled, always return true
				if (PlanData.Enabled)
				{
					// A plan holding unlimited rock counts as finished even while its process
					// still runs, so it never holds the simulation open.
					if (ProductionCompleted)
					{
						return true;
					}
					// if this production plan contains unlimited rock, then it must be finished
					return PlanData.RockTypesInProductionPlan.Any(o => o.Unlimited);
				}
				return true;
			}
		}

		public class RockInfoStatus
		{
			public bool HasProduction;
			public RockTypeInfo RockType;

			public RockInfoStatus(RockTypeInfo rti)
			{
				RockType = rti;
			}
		}
	}
}
