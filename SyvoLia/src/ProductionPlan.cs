/*
 * Drives production demand through a discrete-event simulation: ProductionPlan runs as a
 * simulation process whose Body advances simulated time and reports what should be produced
 * through Callback. Body picks the current ProductionPeriod, either one span from Startdate to
 * Enddate when AlwaysRun is set or the first active entry of the added periods. It then hands that
 * period to StartPeriod, which walks the ProductionData intervals overlapping it. For each
 * interval, GetAmountInInterval scales the amounts to the overlap and lists excluded days,
 * SetDayProduction spreads the amounts over the remaining days, and one NewAmount signal per rock
 * type is sent per simulated day. State shared between these steps includes CurrentIntervalIndex,
 * the lazily built easy and advanced rock type lists and one static random source used for
 * cancelled days. Callback and RockTypesInProductionPlan must be set before Body runs.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using SimCore;
using SimBasics;


namespace SyvoLia.Baseclasses
{
	#region ProdPlanClass
	/// <summary>
	/// A simulation process: Body is its process routine, and Hold moves simulated time forward by
	/// the given number of seconds before the next step runs.
	/// </summary>
	[Serializable]
	public class ProductionPlan : CProcess, ISerializable
	{
		/// <summary>
		/// PeriodStart and PeriodEnd carry amount 0 and no rock profile, NewAmount carries a
		/// positive amount, CancelledTurn marks a day lost to the random draw, and UnlimitedAmount
		/// always carries -1.
		/// </summary>
		public enum SignalType{PeriodStart = 0, PeriodEnd = 1, NewAmount = 2, CancelledTurn = 3, UnlimitedAmount = 4};
		/// <summary>
		/// Chooses what Body does once no period remains. DoNothing ends the loop, Unlimited marks
		/// every rock type unlimited and opens an endless period, and AsLastPeriod opens an endless
		/// period reusing the ProductionData interval whose Enddate equals Enddate, or
		/// ProductionData[0] when none matches, because the backward search stops at index 0.
		/// </summary>
		public enum ActionAtEndOfPlanEnum{DoNothing = 0, Unlimited = 1, AsLastPeriod = 2};
		/// <summary>
		/// Callback is invoked without a null check in Body and StartPeriod, so it must be assigned
		/// before the process runs.
		/// </summary>
		public delegate void ProductionPlanCallback(SignalType type, double amount, RockProfile rp, RockTypeEnum rockType);
		public ProductionPlanCallback Callback;
		/// <summary>
		/// Selects which filtered list StartPeriod and IsFinished work on: easy types have
		/// RockTypeID &lt;= 0 and advanced types have RockTypeID &gt; 0.
		/// </summary>
		public bool ProduceEasyRockTypes = true;
		/// <summary>
		/// When true, StartPeriod sends each interval's whole overlap-scaled amount at once with no
		/// daily holds, and GetAmountInInterval skips the exception-day search.
		/// </summary>
		public bool ProduceAllFirstDay = false;
		/// <summary>
		/// Set when Body finishes; IsFinished then reports true until reset clears it.
		/// </summary>
		internal bool ProductionCompleted = false;
		/// <summary>
		/// True uses the single span Startdate..Enddate; false uses the periods added through Add,
		/// which Verify requires to be non-empty.
		/// </summary>
		public bool AlwaysRun = true;

		public bool Enabled = false;

		/// <summary>
		/// StartPeriod uses this to size the calendar interval of an endless period, and to copy
		/// amounts straight into a single day row for OneDay instead of spreading them.
		/// </summary>
		ReportLengthEnum IntervalLength = ReportLengthEnum.OneMonth;

		/// <summary>
		/// Each entry's ProductionInfo holds one amount per rock type, at the same index as in
		/// RockTypesInProductionPlan; StartPeriod looks for the entry containing the current date.
		/// </summary>
		public List<IntervalInfo> ProductionData;
		/// <summary>
		/// GetAmountInInterval shifts DayOfWeek down by one with wraparound, so there index 0 is
		/// read as Monday and index 6 as Sunday.
		/// </summary>
		public bool[] WeekdaysToUse = new bool[7]; //SUNMONTUEWEDTHUFRISAT
		public DateTime Startdate = DateTime.MinValue;			
		public DateTime Enddate   = DateTime.MaxValue;
		/// <summary>
		/// Days falling inside any exception range get no production; the list is sorted on load
		/// and in Verify so GetNextException can step through it forward.
		/// </summary>
		public ExceptionInfoList DateExceptions = null;
		public bool ClearRequestAmountEachPeriod = false;
		public List<RockTypeInfo> RockTypesInProductionPlan;
		public ActionAtEndOfPlanEnum ActionAtEndOfPlan = ActionAtEndOfPlanEnum.DoNothing ;
		/// <summary>
		/// Makes SetDayProduction skip the last day of an interval when the interval has no
		/// exception days and at least two days in the period.
		/// </summary>
		public bool DoNotProduceAtLastDayInInterval = false;

		//Not serialized
		protected List<ProductionPeriod> ProduceOnlyThesePeriods;
		/// <summary>
		/// Index into ProductionData of the interval being produced, or -1 when none; StartPeriod
		/// moves it forward and sets it back to -1 when the next interval lies past the period.
		/// </summary>
		private int CurrentIntervalIndex = -1;
		/// <summary>
		/// Probability that a simulated day is cancelled: a uniform draw in 0..1 at or below this
		/// value cancels the day, and 0 disables the draw.
		/// </summary>
		private double chansToCancelTurn = 0;
		/// <summary>
		/// Static, so one random sequence is shared by every ProductionPlan; it is created only
		/// when a cancel chance above 0 is first used.
		/// </summary>
		private static CDistribution Distr;
		/// <summary>
		/// Built on first access to AdvancedRockTypes and kept afterwards, so later changes to
		/// RockTypesInProductionPlan are not reflected.
		/// </summary>
		private List<RockTypeInfo> advancedRockTypes;
		private List<RockTypeInfo> easyRockTypes;


		/// <summary>
		/// Every weekday starts enabled, so with no further settings production runs on all seven
		/// days.
		/// </summary>
		public ProductionPlan() : base(false)
		{
			for(int i = 0; i < WeekdaysToUse.Length; i++)
			{
				WeekdaysToUse[i] = true;
			}
		}

		/// <summary>
		/// Each stored version reads its own subset of keys, and fields a version lacks keep their
		/// defaults. Version 1 ignores a failure while reading weekdays and exceptions, versions 3
		/// and 4 tolerate a missing clear flag or last-day flag, and any other version throws.
		/// </summary>
		protected ProductionPlan(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			int Version = info.GetInt32("ppVersion");
			// Reset before the switch so versions 1 and 2, which may lack ppWeekday, still produce
			// on every day.
			for(int i = 0; i < WeekdaysToUse.Length; i++)
			{
				WeekdaysToUse[i] = true;
			}

			switch(Version)
			{
				case 1:
					Enabled = info.GetBoolean("ppEnable");
					AlwaysRun = info.GetBoolean("ppAR");
					chansToCancelTurn = info.GetDouble("ppChans");
					IntervalLength = (ReportLengthEnum) info.GetValue("ppIVLength", typeof(ReportLengthEnum));
					Startdate = info.GetDateTime("ppStart");
					Enddate = info.GetDateTime("ppEnd");
					try
					{
						WeekdaysToUse = (bool[]) info.GetValue("ppWeekday", typeof(bool[]));
						DateExceptions = (ExceptionInfoList) info.GetValue("ppDateEx", typeof(ExceptionInfoList));
						if(DateExceptions != null)
						{
							DateExceptions.Sort();
						}
					}
					catch
					{}
					break;
				case 2:
					Enabled = info.GetBoolean("ppEnable");
					AlwaysRun = info.GetBoolean("ppAR");
					chansToCancelTurn = info.GetDouble("ppChans");
					IntervalLength = (ReportLengthEnum) info.GetValue("ppIVLength", typeof(ReportLengthEnum));
					Startdate = info.GetDateTime("ppStart");
					Enddate = info.GetDateTime("ppEnd");
					break;
				case 3:
					Enabled = info.GetBoolean("ppEnable");
					AlwaysRun = info.GetBoolean("ppAR");
					chansToCancelTurn = info.GetDouble("ppChans");
					IntervalLength = (ReportLengthEnum) info.GetValue("ppIVLength", typeof(ReportLengthEnum));
					Startdate = info.GetDateTime("ppStart");
					Enddate = info.GetDateTime("ppEnd");

					WeekdaysToUse = (bool[]) info.GetValue("ppWeekday", typeof(bool[]));
					DateExceptions = (ExceptionInfoList) info.GetValue("ppDateEx", typeof(ExceptionInfoList));
					if(DateExceptions != null)
					{
						DateExceptions.Sort();
					}
					try
					{
						ClearRequestAmountEachPeriod = info.GetBoolean("ppClear"); //Added to 10 July 2008
					}
					catch{}
					break;
				case 4:
					Enabled = info.GetBoolean("ppEnable");
					AlwaysRun = info.GetBoolean("ppAR");
					ProduceEasyRockTypes = info.GetBoolean("ppPER");
					chansToCancelTurn = info.GetDouble("ppChans");
					ProductionData = (List<IntervalInfo>) info.GetValue("ppIVData", typeof(List<IntervalInfo>));
					IntervalLength = (ReportLengthEnum) info.GetValue("ppIVLength", typeof(ReportLengthEnum));
					Startdate = info.GetDateTime("ppStart");
					Enddate = info.GetDateTime("ppEnd");

					WeekdaysToUse = (bool[]) info.GetValue("ppWeekday", typeof(bool[]));
					DateExceptions = (ExceptionInfoList) info.GetValue("ppDateEx", typeof(ExceptionInfoList));
					if(DateExceptions != null)
					{
						DateExceptions.Sort();
					}
					// Sorted with IntervalInfo's own ordering so the forward searches in
					// StartPeriod see the intervals in their stored order.
					if(ProductionData != null)
					{
						ProductionData.Sort();
					}
					ClearRequestAmountEachPeriod = info.GetBoolean("ppClear");
					ProduceOnlyThesePeriods = (List<ProductionPeriod>) info.GetValue("ppTimes", typeof(List<ProductionPeriod>));
					try
					{
						DoNotProduceAtLastDayInInterval = info.GetBoolean("ppDNPLD");
					}
					catch{}
					break;
				default:
					throw new Exception("Version not supported for Production plan class!");
			}
		}


		/// <summary>
		/// Always writes version 4 with every key the version-4 branch of the constructor reads.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("ppVersion", 4);
			info.AddValue("ppEnable", Enabled);
			info.AddValue("ppAR", AlwaysRun);
			info.AddValue("ppPER", ProduceEasyRockTypes);
			info.AddValue("ppChans", chansToCancelTurn);
			info.AddValue("ppIVData", ProductionData);
			info.AddValue("ppIVLength", IntervalLength);
			info.AddValue("ppStart", Startdate);
			info.AddValue("ppEnd", Enddate);
			info.AddValue("ppWeekday", WeekdaysToUse);	
			info.AddValue("ppDateEx", DateExceptions);
			info.AddValue("ppClear", ClearRequestAmountEachPeriod);
			info.AddValue("ppTimes", ProduceOnlyThesePeriods);
			info.AddValue("ppDNPLD", DoNotProduceAtLastDayInInterval);
		}
		/// <summary>
		/// Loops over production periods: picks the current one, waits for it, brackets StartPeriod
		/// with PeriodStart and PeriodEnd signals, and finally marks the plan complete and cancels
		/// the process.
		/// </summary>
		public override void Body()
		{
			int i = 0;
			ProductionPeriod current = null;
			IntervalInfo IntervalAlways = null;
			DateTime dtcurrent;
			double t2, t3;
			DateTime simulationEndDate;

			// This date caps daily production in StartPeriod; MaxValue lets production run until
			// the plan itself ends.
			if(Simulator.Instance.SimulationSettings.SimulateUntilFinished)
			{
				simulationEndDate = DateTime.MaxValue;
			}
			else
			{
				simulationEndDate = Simulator.Instance.SimulationEndDate;
			}


			do
			{
					// Simulated time is counted in seconds from SimulationStartDate, so the
					// current date is that start plus the elapsed seconds.
					dtcurrent = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime);
					
					//Check if we shall run always or check spesific period!
					if(AlwaysRun == true)
					{
						// For example, with Startdate on day 10 and the clock on day 3, it holds 7
						// × 86400 seconds before producing. When the plan already began earlier,
						// the period's start is moved to now so no past days are produced.
						if(Enddate > dtcurrent)
						{
							current = new ProductionPeriod(Startdate, Enddate);
							current.AlwaysRun = true;

							//goto and wait until start period
							if(Startdate > dtcurrent)
							{
								t2 = (current.StartDate - dtcurrent).TotalDays;
								Hold(86400.0 * t2);
							}
							//prod plan started before period start date 
							if(Startdate < dtcurrent)
							{
								current.StartDate = dtcurrent;
							}
						}
						else
						{
							//signal that production period slutt men fortsetter inne i start!
							current = null;
						}
					}
					else
					{
						//Find first active period that is not finished, if anyone! Is there an active peroid?
						if(chansToCancelTurn > 0 && Distr == null) Distr = new CDistribution(CDistribution.MGSeed,
							CDistribution.LCGSeed); //create distribution only when asked for!
						current = null;
						// Takes the first period, in the order added, whose IsActive accepts the
						// current date.
						for(i = 0; i < ProduceOnlyThesePeriods.Count; i++)
						{
							if(ProduceOnlyThesePeriods[i].IsActive(dtcurrent))
							{
								current = ProduceOnlyThesePeriods[i];
								break;
							}
						}
						//Is there a search for next period? if not, stop simulation and generate signal prod plan finished?
						if(current == null)
						{
							//Søk etter om det finnes en periode som vil finne sted etter simuleringstid, om ikke send signal! 
							double minSimDays = double.MaxValue; //Get idea of days left of simulation
							double currIterSimDays = 0; //idea of days left for current iteration!
							ProductionPeriod minPeriod = null; //minimum period is recorded!

							for(i = 0; i < ProduceOnlyThesePeriods.Count; i++)
							{
								current = ProduceOnlyThesePeriods[i];

								//How many days left!
								currIterSimDays = (current.StartDate - dtcurrent).TotalDays;

								//Record if smaller and bigger than 0, can happen!
								if(minSimDays > currIterSimDays && currIterSimDays > 0)
								{
									minSimDays = currIterSimDays;
									minPeriod = current;
								}
							}
							//Go until next event
							if(minPeriod != null)
							{
								current = minPeriod;
								
								Hold(minSimDays * 86400);
								// Sets the date to midnight of that period's start day.
								dtcurrent = minPeriod.StartDate.Add(-minPeriod.StartDate.TimeOfDay); //First day of the year plan!
							}
							else
							{
								current = null;
							}
						}

					}

				// No period to run: wait until Enddate, then apply ActionAtEndOfPlan; with
				// DoNothing current stays null, so nothing is produced and the loop ends.
				if(current == null)
				{
					t3 = (Enddate - dtcurrent).TotalSeconds;
					if(t3 > 0)
					{
						Hold(t3);
					} //InternalProcess and wait untill end date!
					dtcurrent = Enddate;

					switch(ActionAtEndOfPlan)
					{
						case ProductionPlan.ActionAtEndOfPlanEnum.AsLastPeriod:
							//Look for last production period, if equal to production period, create unlimited new: 
							current = new ProductionPeriod(dtcurrent, DateTime.MaxValue);

							for(int j = ProductionData.Count-1; j >= 0; j--)
							{
								IntervalAlways = ProductionData[j];
								//check if on borders right now!
								if(IntervalAlways.Enddate == Enddate)
								{
									break;
								}
							}
							break;
						case ProductionPlan.ActionAtEndOfPlanEnum.Unlimited: //Go unlimited from end of plan and forward
							//Simulate infinetly!

							current = new ProductionPeriod(dtcurrent, DateTime.MaxValue);
							// One -1 per rock type, so the endless interval carries an unlimited
							// marker at every index of RockTypesInProductionPlan.
							List<long> unlimited = new List<long>();//Sep2008

							// Setting Unlimited makes StartPeriod skip NewAmount for these types
							// and makes IsFinished report true.
							for(int m = 0; m < RockTypesInProductionPlan.Count; m++)
							{
								RockTypesInProductionPlan[m].Unlimited = true;
								unlimited.Add(-1);//Sep2008

								// Each entry's own Rock and RockType are passed.
								Callback(SignalType.UnlimitedAmount, -1, RockTypesInProductionPlan[m].Rock, RockTypesInProductionPlan[m].RockType); //new amount for us->we shall know all info?!
							}
							IntervalAlways = new IntervalInfo(dtcurrent, DateTime.MaxValue, unlimited);//Sep2008
							break;
					}//End of switch
				}

				//If we have a current period, alway run, or spesific time, simulate!
				if(current != null)
				{
					Callback(SignalType.PeriodStart, 0, null, RockTypeEnum.None); //generate event that period starts
					if(AlwaysRun == true || current != null) {StartPeriod(current, IntervalAlways, simulationEndDate); 	} //if always run or real simulation on period!!!

					Callback(SignalType.PeriodEnd, 0, null, RockTypeEnum.None); //generate event that period ends
				}
			}while(!Terminated && (AlwaysRun == false && current != null)); //terminated = signal close for production plan, not alwaysrun and more periods continue, just cancel for last!
			// Marks the plan done before asking the simulator to check completion, so IsFinished
			// already reports true during that check.
			ProductionCompleted = true;
			Simulator.Instance.CheckIfFinished();
			Cancel();
		}
		
		/// <summary>
		/// Prepares for a new simulation run; resetting the static random source affects every
		/// ProductionPlan.
		/// </summary>
		public void reset()
		{
			if(Distr != null) Distr.reset();
			CurrentIntervalIndex = -1;
			ProductionCompleted = false;
		}
		/// <summary>
		/// Null periods are ignored, and the list is created on first use.
		/// </summary>
		public void Add(ProductionPeriod period)
		{
			if(period != null)
			{
				if(ProduceOnlyThesePeriods == null) ProduceOnlyThesePeriods = new List<ProductionPeriod>();
				ProduceOnlyThesePeriods.Add(period);
			}
		}
		/// <summary>
		/// Collects every problem into one message, so the result is false exactly when error is
		/// non-empty.
		/// </summary>
		public bool Verify(out string error)
		{
			error = "";
			if(!AlwaysRun)
			{
				if(ProduceOnlyThesePeriods == null || ProduceOnlyThesePeriods.Count == 0)
				{
					error += "When always run is not set, at least 1 period must exist!\n";
				}
			}
			//Check no overlapp for date exceptions!
			if(DateExceptions != null)
			{
				DateExceptions.Sort();
				string UDT_error;
				if(!DateExceptions.Verify(out UDT_error))
				{
					error += UDT_error;
				}
			}
			if(error != "")
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns the Unlimited flag of the first easy type with that RockType, or false when none
		/// matches; reading EasyRockTypes builds the list on first use.
		/// </summary>
		public bool HasUnlimitedAmount(RockTypeEnum rockType)
		{
			for(int i = 0; i < EasyRockTypes.Count; i++)
			{
				if(easyRockTypes[i].RockType == rockType)
				{
					return easyRockTypes[i].Unlimited;
				}
			}
			return false;
		}
		public bool HasUnlimitedAmount(RockTypeInfo rock)
		{
			return rock.Unlimited;
		}
		/// <summary>
		/// Matches advanced types by both the profile's rock type and its SubType.
		/// </summary>
		public bool HasUnlimitedAmount(RockTypeEnum rockType, int subType)
		{
			for(int i = 0; i < AdvancedRockTypes.Count; i++)
			{
				if(advancedRockTypes[i].Rock.Rocktype == rockType && advancedRockTypes[i].Rock.SubType == subType)  
				{
					return advancedRockTypes[i].Unlimited;
				}
			}
			return false;
		}
		/// <summary>
		/// startPeriod is used as the first index into EasyRockTypes, so entries before it are not
		/// searched.
		/// </summary>
		public bool HasProductionOfType(RockTypeEnum rockType, int startPeriod)
		{
			for(int i = startPeriod; i < EasyRockTypes.Count; i++)
			{
				if(easyRockTypes[i].RockType == rockType)  
				{
					return easyRockTypes[i].HasProduction;
				}
			}
			return false;
		}
		/// <summary>
		/// This overload ignores startPeriod and returns the flag that StartPeriod last set on the
		/// entry.
		/// </summary>
		public bool HasProductionOfType(RockTypeInfo rock, int startPeriod)
		{
			return rock.HasProduction;
		}
		/// <summary>
		/// Produces one period interval by interval. It refreshes each rock type's HasProduction
		/// flag, computes the interval's amounts, then either sends them at once or sends daily
		/// amounts with one-day holds. It moves on to the next interval until the period end, the
		/// end of ProductionData or latestDate is reached.
		/// </summary>
		private void StartPeriod(ProductionPeriod currentPeriod, IntervalInfo alwaysThisInterval, DateTime latestDate)
		{
			bool prod = true;
			bool intervalLoop = true;
			int i;
			int planIndex;
			int rockTypeIndex = 0;
			double current = 0;
			DateTime currentSimDate, currentDateForSim;
			IntervalInfo currentInterval = null;
			int[] exceptionDays = null;
			double[,] dayProduction = null;
			long[] tempAmount;
			double rand;

			currentSimDate = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime);

			// With no fixed interval, it finds the ProductionData entry whose half-open range
			// [Startdate, Enddate) holds the current date. If none does, it holds until the period
			// ends and returns without sending any amounts.
			if(alwaysThisInterval == null)
			{
				//Get current interval, production data over, run until end of period or first day!
				if(ProductionData != null) 
				{
					CurrentIntervalIndex = rockTypeIndex = 0;
					for(; rockTypeIndex < ProductionData.Count; rockTypeIndex++)
					{
						currentInterval = ProductionData[rockTypeIndex];
						if(currentInterval.Startdate <= currentSimDate && currentInterval.Enddate > currentSimDate)
						{
							CurrentIntervalIndex = rockTypeIndex;
							break;
						}
					}
				}
				if(ProductionData == null || rockTypeIndex >= ProductionData.Count)
				{
					TimeSpan t1 = currentPeriod.EndDate - currentSimDate;
					current = t1.TotalSeconds;
					Hold(current);
					intervalLoop = false;
					return; //End production period (for now)
				}
			}
			do
			{
				// A type has production when it is unlimited or when any interval from
				// CurrentIntervalIndex onward has a nonzero amount at the type's index in
				// RockTypesInProductionPlan.
				if(ProduceEasyRockTypes)
				{
					for(rockTypeIndex = 0; rockTypeIndex < EasyRockTypes.Count; rockTypeIndex++)
					{
						planIndex = RockTypesInProductionPlan.IndexOf(easyRockTypes[rockTypeIndex]); 
						easyRockTypes[rockTypeIndex].HasProduction = false;
						if(easyRockTypes[rockTypeIndex].Unlimited)
						{
							easyRockTypes[rockTypeIndex].HasProduction = true;
							Callback(SignalType.UnlimitedAmount, -1, easyRockTypes[rockTypeIndex].Rock, easyRockTypes[rockTypeIndex].RockType); //Jun2008
						}
						else
						{
							for(i = CurrentIntervalIndex; i < ProductionData.Count; i++)
							{
								if(ProductionData[i].ProductionInfo[planIndex] != 0)
								{
									easyRockTypes[rockTypeIndex].HasProduction = true;
									break;
								}
							}
						}
					}
				}
				else
				{
					for(rockTypeIndex = 0; rockTypeIndex < AdvancedRockTypes.Count; rockTypeIndex++)
					{
						planIndex = RockTypesInProductionPlan.IndexOf(advancedRockTypes[rockTypeIndex]); 
						advancedRockTypes[rockTypeIndex].HasProduction = false;
						if(advancedRockTypes[rockTypeIndex].Unlimited)
						{
							advancedRockTypes[rockTypeIndex].HasProduction = true;
							Callback(SignalType.UnlimitedAmount, -1, advancedRockTypes[rockTypeIndex].Rock, advancedRockTypes[rockTypeIndex].RockType);//Jun2008
						}
						else
						{
							for(i = CurrentIntervalIndex; i < ProductionData.Count; i++)
							{
								if(ProductionData[i].ProductionInfo[planIndex] != 0)
								{
									advancedRockTypes[rockTypeIndex].HasProduction = true;
									break;
								}
							}
						}
					}
				}
				// An endless period is cut into calendar intervals containing the current date.
				// For example, with OneMonth a date of 17 March gives 1 March to 1 April; with
				// ThreeMonth 20 May steps back to 1 April, since quarters start in months 1, 4, 7
				// and 10, and ends 1 July. AddDays keeps the time of day.
				if(alwaysThisInterval != null)//infinitead< todays date, run until infinitead
				{
					currentInterval = alwaysThisInterval;
					alwaysThisInterval.Startdate = currentSimDate;
					//move simulation to interval report length
					switch(IntervalLength)
					{
						case ReportLengthEnum.OneDay:
							alwaysThisInterval.Enddate = alwaysThisInterval.Startdate.AddDays(1);
							break;
						case ReportLengthEnum.OneMonth:
							alwaysThisInterval.Startdate = alwaysThisInterval.Startdate.AddDays(-(alwaysThisInterval.Startdate.Day-1));
							alwaysThisInterval.Enddate = alwaysThisInterval.Startdate.AddMonths(1);
							break;
						case ReportLengthEnum.OneWeek:
							while(alwaysThisInterval.Startdate.DayOfWeek != DayOfWeek.Monday)
							{
								alwaysThisInterval.Startdate = alwaysThisInterval.Startdate.AddDays(-1);
							}
							alwaysThisInterval.Enddate = alwaysThisInterval.Startdate.AddDays(7);
							break;
						case ReportLengthEnum.OneYear:
							alwaysThisInterval.Startdate = alwaysThisInterval.Startdate.AddDays(-(alwaysThisInterval.Startdate.DayOfYear-1));
							alwaysThisInterval.Enddate = alwaysThisInterval.Startdate.AddMonths(12);
							break;
						case ReportLengthEnum.ThreeMonth:
							alwaysThisInterval.Startdate = alwaysThisInterval.Startdate.AddDays(-(alwaysThisInterval.Startdate.Day-1));
							while((alwaysThisInterval.Startdate.Month % 3) != 1)
							{
								alwaysThisInterval.Startdate = alwaysThisInterval.Startdate.AddMonths(-1);
							}
							alwaysThisInterval.Enddate = alwaysThisInterval.Startdate.AddMonths(3);
							break;
					}
				}
				currentSimDate = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime);
				// The period end is clamped to latestDate first, so the amounts are scaled only to
				// the part that can still be simulated.
				if(ProduceAllFirstDay)
				{
					if(latestDate < currentPeriod.EndDate) currentPeriod.EndDate = latestDate;
					tempAmount = GetAmountInInterval(currentPeriod, currentInterval, out exceptionDays);
					if(tempAmount != null) 
					{
						for(i = 0; i < tempAmount.Length; i++)
						{							
							if(tempAmount[i] > 0 && RockTypesInProductionPlan[i].Unlimited == false) //No unlimited
							{
								Callback(SignalType.NewAmount, tempAmount[i], RockTypesInProductionPlan[i].Rock, RockTypesInProductionPlan[i].RockType);
							}
						}
					}
				}
				else
				{
					tempAmount = GetAmountInInterval(currentPeriod, currentInterval, out exceptionDays);
					if(tempAmount != null)
					{
						if(IntervalLength != ReportLengthEnum.OneDay)
						{
							SetDayProduction(currentPeriod, currentInterval, tempAmount, exceptionDays, out dayProduction);
						}
						else //One day:
						{
							// For daily intervals the interval's amounts are the day's amounts,
							// copied into a single row.
							dayProduction = new double[1, currentInterval.ProductionInfo.Count];
							for(int pos = 0; pos < currentInterval.ProductionInfo.Count; pos++) 
							{ 
								 dayProduction[0, pos] = (double) currentInterval.ProductionInfo[pos];
							}
						}
						// Production starts at the latest of now, the interval start and the
						// period start, and the row index counts whole days from the interval
						// start. For example, an interval starting 1 March with the clock at 4
						// March 08:00 gives row 3.
						currentDateForSim = currentSimDate;
						if(currentInterval.Startdate > currentDateForSim)
						{
							currentDateForSim =  currentInterval.Startdate;
						}
						if(currentPeriod.StartDate > currentDateForSim)
						{
							currentDateForSim = currentPeriod.StartDate;
						}
						rockTypeIndex = 0;
						if(currentInterval.Startdate < currentDateForSim)
						{
							TimeSpan t1 = currentDateForSim - currentInterval.Startdate;
							rockTypeIndex = (int) t1.TotalDays;
						}
						// Each pass covers one day and stops at the earliest of the period end,
						// the interval end and latestDate.
						while(currentDateForSim < currentPeriod.EndDate && currentDateForSim < currentInterval.Enddate && currentDateForSim < latestDate)
						{
							// prod keeps its last value between days and stays true when the
							// cancel chance is 0.
							if(chansToCancelTurn > 0)
							{
								if(Distr == null) Distr = new CDistribution(CDistribution.MGSeed, CDistribution.LCGSeed);
								rand = Distr.Uniform(0, 1);
								if(rand <= chansToCancelTurn)
								{
									prod = false;
								}
								else
								{
									prod = true;
								}
							}
							if(prod)
							{
								for(i = 0; i < dayProduction.GetLength(1); i++)
								{
									if(dayProduction[rockTypeIndex, i] > 0 && RockTypesInProductionPlan[i].Unlimited == false)
									{
										// Rows hold only whole numbers from SetDayProduction or
										// copied amounts; zero and -1 entries are not sent.
										Callback(SignalType.NewAmount, dayProduction[rockTypeIndex, i], RockTypesInProductionPlan[i].Rock, RockTypesInProductionPlan[i].RockType);
									}
								}
							}
							else
							{
								Callback(SignalType.CancelledTurn, 0, null, RockTypeEnum.None); //Multipemineplan-> add fnp and pp
							}
							base.Hold(86400);
							currentDateForSim = currentDateForSim.AddDays(1);
							rockTypeIndex++;
						}
						
						currentSimDate = currentDateForSim;
					}
					else //Jump to next interval or end of periode!
					{
						// No amounts because the interval lies outside the period: skip its whole
						// length in simulated time.
						TimeSpan t1 = currentInterval.Enddate - currentInterval.Startdate;
						current = t1.TotalSeconds;
						if(current > 0)Hold(current);
					}
				}
				//Prepare for next loop->Exit check first!
				if(currentSimDate < latestDate && currentSimDate < currentPeriod.EndDate)
				{
					if(alwaysThisInterval == null)
					{
						if(++CurrentIntervalIndex < ProductionData.Count) 	//not same branch, gets reset!
						{
							currentInterval = ProductionData[CurrentIntervalIndex];
							if(currentInterval.Startdate >= currentPeriod.EndDate)
							{
								//Get back start!
								CurrentIntervalIndex = -1; //reset for next simulation!!										
								intervalLoop = false;
							}
						}
						else
						{
							intervalLoop = false; //should have exited!
						}
					}
				}
				else
				{
					intervalLoop = false;
				}
			}while(intervalLoop);
		}

		public double ChansToCancelTurn
		{
			get
			{
				return chansToCancelTurn;
			}
			set
			{
				chansToCancelTurn = value;
			}
		}
		public int NumberOfPeriods 
		{
			get 
			{
				if(ProduceOnlyThesePeriods == null) return 0;
				return ProduceOnlyThesePeriods.Count;
			}
		}
		/// <summary>
		/// Filters a copy of RockTypesInProductionPlan down to entries with RockTypeID &gt; 0;
		/// RemoveAt(i--) keeps the index on the element that shifted into place. GetRange copies
		/// references, so flags set here are seen through RockTypesInProductionPlan too.
		/// </summary>
		public List<RockTypeInfo> AdvancedRockTypes
		{
			get
			{
				if(advancedRockTypes == null)
				{
					advancedRockTypes = RockTypesInProductionPlan.GetRange(0, RockTypesInProductionPlan.Count);
					for(int i = 0; i < advancedRockTypes.Count; i++)
					{
						if(advancedRockTypes[i].RockTypeID <= 0) 
						{
							advancedRockTypes.RemoveAt(i--);
						}
					}
				}
				
				return advancedRockTypes;
			}
		}
		/// <summary>
		/// Complement of AdvancedRockTypes: keeps entries with RockTypeID &lt;= 0, so each entry
		/// lands in exactly one of the two lists.
		/// </summary>
		public List<RockTypeInfo> EasyRockTypes
		{
			get
			{
				if(easyRockTypes == null)
				{
					easyRockTypes = RockTypesInProductionPlan.GetRange(0, RockTypesInProductionPlan.Count);
					for(int i = 0; i < easyRockTypes.Count; i++)
					{
						if(easyRockTypes[i].RockTypeID > 0) 
						{
							easyRockTypes.RemoveAt(i--);
						}
					}
				}
				return easyRockTypes;
			}
		}
		//Property is finished or not!
		public bool IsFinished
		{
			get
			{
				// True when the plan is disabled or completed, or when any type in the selected
				// list is unlimited; false when that list has not been built yet.
				if(Enabled) 
				{
					if(ProductionCompleted) return true;
					DateTime currentSimulationDate = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime);

					int i;
					if(ProduceEasyRockTypes)
					{
						if(easyRockTypes != null)
						{
							for(i = 0; i < easyRockTypes.Count; i++)
							{
								if(easyRockTypes[i].Unlimited)
								{
									break;
								}
							}
							if(i < easyRockTypes.Count)
							{
								return true;
							}
						}
					}
					else
					{
						if(advancedRockTypes != null)
						{
							for(i = 0; i < advancedRockTypes.Count; i++)
							{
								if(advancedRockTypes[i].Unlimited)
								{
									break;
								}
							}
							if(i < advancedRockTypes.Count)
							{
								return true;
							}
						}
					}
					return false;

				}
				return true;
			}
		}
		/// <summary>
		/// Returns per-type amounts for the part of the interval inside the period, or null when
		/// they do not overlap; an interval ending exactly at the period start still counts. It
		/// also lists excluded day offsets unless ProduceAllFirstDay is set.
		/// </summary>
		private long[] GetAmountInInterval(ProductionPeriod period, IntervalInfo interval, out int[] exceptionDays)
		{
			exceptionDays = null;
			int i;
			long[] tempAmount = new long[interval.ProductionInfo.Count];
			for(i = 0; i < tempAmount.Length; i++)
			{
				tempAmount[i] = interval.ProductionInfo[i];
			}

			//We must set all production data to 0 if production data is outside period data!
			//Also consider production amount if interval data outside period data!
			if(interval.Enddate < period.StartDate || interval.Startdate >= period.EndDate)
			{
				return null;//production interval outside production plan, but not equal! 
			}
			double totalDaysInInterval;
			TimeSpan t1 = interval.Enddate - interval.Startdate;
			totalDaysInInterval = t1.TotalDays;

			// For partial overlap, limited amounts are scaled by the share of days covered and
			// truncated. For example, a 30-day interval with the period starting on day 10 gives
			// 20/30, so 900 becomes 600; unlimited types become -1.
			if(interval.Startdate < period.StartDate || interval.Enddate > period.EndDate)
			{
				double exceptionMissingDays = 0;
				if(interval.Startdate < period.StartDate) 
				{
					TimeSpan t2 = period.StartDate - interval.Startdate;
					exceptionMissingDays += t2.TotalDays;
				}
				if(interval.Enddate > period.EndDate) 
				{
					TimeSpan t3 = interval.Enddate - period.EndDate;
					exceptionMissingDays += t3.TotalDays;
				}
				double multiplier = (totalDaysInInterval - exceptionMissingDays) / totalDaysInInterval;
				for(i = 0; i < tempAmount.Length; i++)
				{
					if(HasUnlimitedAmount(RockTypesInProductionPlan[i])) //Unlimited
					{
						tempAmount[i] = -1;
					}
					else if(tempAmount[i] > 0) //Limited
					{
						tempAmount[i] = (long) (tempAmount[i] * multiplier);
					}
				}
				totalDaysInInterval -= exceptionMissingDays;
			}
			// Offsets count days from the interval start, so when the period starts later the
			// first checked day is offset by startday. The offsets come out in ascending order,
			// which SetDayProduction relies on.
			if(!ProduceAllFirstDay)
			{
				//Get exceptiondays for days in production interval
				ArrayList tempDayList = new ArrayList(5); //get sizeable array later ok!
				ExceptionInfo currentException = null;
				int startday = 0;
				DateTime currDate = interval.Startdate;
				if(period.StartDate > currDate)
				{
					TimeSpan t3 = period.StartDate - currDate;
					startday = (int) t3.TotalDays;
					currDate = period.StartDate;
				}
				int weekday = 0;
				bool check0 = true;

				// Stopping before the end means some weekday is disabled, so each day must be
				// checked against WeekdaysToUse.
				for(i = 0; i < WeekdaysToUse.Length; i++)
				{
					if(WeekdaysToUse[i] != true) break;
				}
				if(i < WeekdaysToUse.Length)
				{
					check0 = false;
					weekday = (int) currDate.DayOfWeek; //+- 1 to medfører en verdi vi kan fortsette rundt i array i for day plassem, race++ hvis vil fortsette selv
					if(--weekday < 0) weekday += 7; //Sunday is 0/-1, should be -7 ->shold be monday, its monday first = 0
				}
				if(DateExceptions != null) currentException = DateExceptions.GetNextException(currDate);
				if(currentException != null || !check0) //Either exception or weekday verifiction needed! 
				{
					for(i = 0; i < totalDaysInInterval; i++)
					{
						if(!check0)
						{
							// A day on a disabled weekday is recorded and skips the exception
							// check, so it is never listed twice.
							if(WeekdaysToUse[weekday++] == false)
							{
								tempDayList.Add(i + startday);
								currDate = currDate.AddDays(1);
								weekday = weekday % 7;
								continue;
							}
						}
						if(currentException != null)
						{
							// Moves to the next exception once the current one has ended, which
							// depends on DateExceptions being sorted.
							if(currentException.Enddate <= currDate)
							{
								currentException = DateExceptions.GetNextException(currDate);
							}
							if(currentException != null && currentException.Startdate <= currDate && currentException.Enddate > currDate) //Found exception!
							{
								tempDayList.Add(i + startday);
							}
						}
						currDate = currDate.AddDays(1);
						weekday = weekday % 7;
					}
				}
				if(tempDayList.Count > 0)
				{
					exceptionDays = new int[tempDayList.Count];
					tempDayList.CopyTo(exceptionDays, 0);
				}
			}
			return tempAmount;
		}
		/// <summary>
		/// Fills one row per interval day between the period bounds, spreading each positive amount
		/// evenly over working days. Working days are the days in range minus the exception days;
		/// the remainder goes one unit each to the earliest working days. For example, 100 over 7
		/// working days gives 14 each, with the first two days getting 15. Exception days and
		/// non-positive amounts stay 0.
		/// </summary>
		private void SetDayProduction(ProductionPeriod currentPeriod, IntervalInfo currentInterval, long[] totalAmount, int[] exceptionDays, out double[,] dayProduction)
		{
			//Start index->but might be more than 0 because period:
			//days in intervals:
			dayProduction = new double[currentInterval.TotalDays, currentInterval.ProductionInfo.Count];
			int startDayIndex = 0;
			int endDayIndex = 0;
			int exceptionIndex = 0;
			int j, i;
			long[] totalWorkingDays;
			long[] rest;
			if(currentInterval.Startdate < currentPeriod.StartDate)
			{
				TimeSpan t1 = currentPeriod.StartDate - currentInterval.Startdate;
				startDayIndex = (int) t1.TotalDays;

			}
			endDayIndex = currentInterval.TotalDays;
			if(currentInterval.Enddate > currentPeriod.EndDate)
			{
				TimeSpan t2 = currentInterval.Enddate - currentPeriod.EndDate;
				endDayIndex -= (int) t2.TotalDays;

			}
			if(exceptionDays != null)
			{
				exceptionIndex = endDayIndex - exceptionDays.Length;
			}
			else exceptionIndex = endDayIndex;
			// Dropping the last day shortens both the divisor and the filled range, so the full
			// amount is spread over one fewer day.
			if(DoNotProduceAtLastDayInInterval && exceptionIndex == endDayIndex && startDayIndex < exceptionIndex-1) //more than 2 working days
			{
				exceptionIndex--;  //DO NOT WORK LAST DAY OF INTERVAL->if not exception day and we have clearance!
				endDayIndex--;
			}

			totalWorkingDays = new long[totalAmount.Length];
			rest = new long[totalAmount.Length];
			//Calculate working days and the rest that cannot be divided without reminder!
			for(i = 0; i < totalAmount.Length; i++)
			{
				if(totalAmount[i] > 0 && exceptionIndex > startDayIndex)
				{
					totalWorkingDays[i] = totalAmount[i] / (exceptionIndex - startDayIndex);
					rest[i] = totalAmount[i] % (exceptionIndex - startDayIndex);
				}
			}

			// Reused as a cursor over the ascending exception offsets, so each one is matched as
			// the day loop reaches it.
			exceptionIndex = 0;
			for(i = startDayIndex; i < endDayIndex; i++)
			{
				if(exceptionDays != null && exceptionIndex < exceptionDays.Length && exceptionDays[exceptionIndex] == i) //Day is exception day
				{
					exceptionIndex++;
					continue;
				}
				for(j = 0; j < totalAmount.Length; j++)
				{
					dayProduction[i, j] = totalWorkingDays[j];
					if(rest[j] > 0) 
					{
						dayProduction[i, j]++;
						rest[j]--;
					}
				}
			}
		}
	}
	#endregion ProdPlanClass
	/// <summary>
	/// A half-open date range [StartDate, EndDate) with an AlwaysRun flag that makes IsActive
	/// accept every date; Body may move StartDate forward to the current date.
	/// </summary>
	[Serializable]
	public class ProductionPeriod : ISerializable
	{
		public bool AlwaysRun = false;

		public DateTime StartDate = DateTime.Now;
		public DateTime EndDate = DateTime.Now;
		public object Value;

		/// <summary>
		/// Throws unless end is strictly later than start, so a period always spans some time.
		/// </summary>
		public ProductionPeriod(DateTime start, DateTime end)
		{
			if(end <= start)
			{
				throw new Exception("Start date must be earlier than end date for production period!");
			}
			StartDate = start;
			EndDate = end;
		}
		public ProductionPeriod(DateTime start, DateTime end, int periodIndex) : this(start, end)
		{
			// PeriodIndex is not written by GetObjectData, so a deserialized period has -1.
			PeriodIndex = periodIndex;
		}
		/// <summary>
		/// Index of the plan interval this period covers.
		/// </summary>
		public int PeriodIndex = -1;
		/// <summary>
		/// Number of whole or started days in the period.
		/// </summary>
		public int TotalDays
		{
			// Partial days round up: a 36-hour span gives 2.
			get { return (int)Math.Ceiling((EndDate - StartDate).TotalDays); }
		}
		protected ProductionPeriod(SerializationInfo info, StreamingContext context)
		{
			// Only version 1 is readable; any other stored version throws.
			int Version = info.GetInt32("tspVer");
			
			switch(Version)
			{
				case 1:
					AlwaysRun = info.GetBoolean("tspAlways");
					StartDate = info.GetDateTime("tspStart");
					EndDate = info.GetDateTime("tspEnd");
					Value = info.GetValue("tspVal", typeof(object));
					break;
				default:
					throw new Exception("Version not supported for Schedule period class!");
			}
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("tspVer", 1);
			info.AddValue("tspAlways", AlwaysRun);
			info.AddValue("tspStart", StartDate);
			info.AddValue("tspEnd", EndDate);
			info.AddValue("tspVal", Value);

		}
		//To Check if active period
		public bool IsActive(DateTime date)
		{
			// Otherwise the period is active from StartDate up to, but not including, EndDate.
			if(AlwaysRun) return true;
			if(date >= StartDate && date < EndDate)
			{ 
				return true;
			}
			return false;
		}
	}
}
