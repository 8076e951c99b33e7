/*
 * Models a processing station that takes in rock of several input types, converts it in fixed
 * proportions into output rock and pushes that output straight into configured downstream
 * locations. Body runs once at start: it waits until the layout and any master objects allow
 * activation, builds the per-slot input buffers and output arrays, and records which receivers can
 * take rock. Each AddRock adds to the matching input buffer and immediately calls ProcessRock,
 * which consumes as much as the input ratios and the receivers' free space allow. The station's
 * availability is reported to the layout as its buffers fill, and as receivers become unavailable
 * or available again through the destination callbacks.
 */
using System;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
	public class ProcessLocation : MineLocation
	{
		/// <summary>
		/// One flag per output rock slot, at the same index as OutputLocations; true when that
		/// receiver can take rock, or when the slot has a zero relative number and needs no
		/// receiver.
		/// </summary>
		private bool[] OutputDestinationsAvailable;
		private ProcessLocationData LocationDataForProcessLocation;

		/// <summary>
		/// Buffered input per input rock slot; an entry stays null until the first rock for that
		/// slot arrives.
		/// </summary>
		private RockInfo[]  CurrentInAmount;
		/// <summary>
		/// Receiver per output slot; null for slots whose relative number is zero.
		/// </summary>
		private MineLocation[] OutputLocations;

		/// <summary>
		/// The location data must be a ProcessLocationData, because the cast throws otherwise.
		/// </summary>
		public ProcessLocation(LocationData locationData) : base(BaseLocation.LocationTypeEnum.ProcessLocation,locationData,false)
		{
			LocationDataForProcessLocation = (ProcessLocationData)locationData;
			// The wait-time list is created on first construction and emptied when it already
			// exists, so each run starts with no entries.
			if (statisticWaitTimesForActivities == null)
			{
				statisticWaitTimesForActivities = new InfoList();
			}
			else
			{
				statisticWaitTimesForActivities.Clear();
			}
		}

		#region Class 'MineLocation' impplementation ...
		public override void Body()
		{
			InitLocation();
			InternalMode = InternalModeEnum.NotAvail;
			// When the layout says this location cannot be available, the process waits once until
			// it is resumed.
			AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
			if (!AvailableInLayout)
				olLogic.Wait(this);
			// Blocks until every master object linked by SignalActivate is done; a null dependency
			// list skips the wait.
			while (DependentMasterObjects!=null&&!DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.SignalActivate))
				olLogic.Wait(this);

			State = LocationStateEnum.Idle;
			// New arrays are built on every Body run, so buffered input from an earlier run is not
			// carried over.
			CurrentInAmount = new RockInfo[LocationDataForProcessLocation.InputRock.NumberOfRockTypes];
			OutputLocations = new MineLocation[LocationDataForProcessLocation.OutputRock.NumberOfRockTypes];
			OutputDestinationsAvailable = new bool[LocationDataForProcessLocation.OutputRock.NumberOfRockTypes];
			for (int i = 0; i < LocationDataForProcessLocation.OutputRock.NumberOfRockTypes; i++)
			{
				// Only slots with a non-zero output share get a receiver, looked up by the ID at
				// the same index and probed with a rock of that slot's type from no area and an
				// empty location ID.
				if (LocationDataForProcessLocation.OutputRock.GetRelativeNumber(i) != 0)
				{
					OutputLocations[i] = (MineLocation)Simulator.Instance.Layout.FindLocation(LocationDataForProcessLocation.OutputLocationIDs[i]);
					OutputDestinationsAvailable[i] = OutputLocations[i].CanRecieveRock(
						new RockInfo(LocationDataForProcessLocation.OutputRock.GetRockType(i).RockType,100), -1, Guid.Empty, WorkAreaType) == TransportDestinationStatus.OK;
				}
				else
				{
					OutputDestinationsAvailable[i] = true;
				}
			}
			// With every output available the station is announced, as NewDestinationHasBecomeAvailable does.
			if (Array.IndexOf(OutputDestinationsAvailable, false) < 0)
				Simulator.Instance.Layout.DestLocationGotAvailable(this);

			// Cancel is called once setup is done; the remaining work happens in AddRock and the
			// callbacks, which rely on the arrays built above.
			Cancel();
		}

		/// <summary>
		/// Ignores non-positive amounts. Finds the input slot from the rock type number when
		/// UseEasyRock is set, or else by matching type and subtype in RockAmounts. Adds the amount
		/// to statistics and to the buffer, runs ProcessRock, and then reports the station
		/// unavailable when any buffer with a positive max capacity has reached that capacity.
		/// </summary>
		public override void AddRock(RockInfo rock, byte updateStatistics)
		{
			if (rock.Amount > 0)
			{
				int iRockIndex = -1;
				if (LocationDataForProcessLocation.InputRock.UseEasyRock)
				{
					iRockIndex = (int)rock.RockType;
				}
				else
				{
					for (int i = 0; i < LocationDataForProcessLocation.InputRock.RockAmounts.Count; i++)
					{
						if (LocationDataForProcessLocation.InputRock.RockAmounts[i].Rock.Rocktype == rock.RockType &&
							LocationDataForProcessLocation.InputRock.RockAmounts[i].Rock.SubType == rock.RockSubType)
						{
							iRockIndex = i;
							break;
						}
					}
				}
				// Statistics are indexed by rock type, not by input slot.
				StatisticTotalRecievedKilos[(int)rock.RockType] += rock.Amount;
				StatisticCurrentRecievedKilos[(int)rock.RockType] += rock.Amount;
				
				// The first rock for a slot creates its buffer entry and copies type, subtype and
				// fragmentation from the incoming rock; the type given to the constructor is
				// overwritten on the next line.
				if (CurrentInAmount[iRockIndex]==null)
				{
					CurrentInAmount[iRockIndex] = new RockInfo(RockTypeEnum.Koppar,rock.FillFactors);
					CurrentInAmount[iRockIndex].RockType = rock.RockType;
					CurrentInAmount[iRockIndex].Fragmentation = rock.Fragmentation;
					CurrentInAmount[iRockIndex].RockSubType = rock.RockSubType;
				}

				CurrentInAmount[iRockIndex].Amount += rock.Amount;
				// Processing runs before the capacity check, so only what stays buffered after
				// conversion counts toward being full. Example: capacity 1000, buffer 900 and 200
				// incoming; if ProcessRock consumes 300, the buffer holds 800 and the station
				// stays available.
				ProcessRock();

				
				long maxcap = 0;
				bool becomeUnavail = false;
				for (int i = 0; i < CurrentInAmount.Length;i++)
				{
					maxcap = (long)LocationDataForProcessLocation.InputRock.GetMaxCapacity(i);
					if (CurrentInAmount[i]!=null && maxcap>0 && (maxcap - CurrentInAmount[i].Amount)<=0) becomeUnavail = true;
				}
				if (becomeUnavail)
				{
					Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
				}
			}
		}
	

		//is called at the end of each simulation everytime, so all variabels etc are reseted
		public override void terminate()
		{
			base.terminate();
		}

		public override void CollectStatistics()
		{
			base.CollectStatistics();
		}

		#endregion

		#region Interface destinationCheckableLocation implementation

		/// <summary>
		/// For a known output receiver, marks its slot available and announces this station once
		/// every slot is available; with newPath set, only the cached destination search is
		/// dropped.
		/// </summary>
		public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
		{
			if (loc == this) return;
			//If all the OutputLocations are available, then this itself can work again

			if (!newPath)
			{
				int i = Array.IndexOf(OutputLocations,loc);
				if (i>=0)
				{
					OutputDestinationsAvailable[i] = true;
					// After this loop, i equals the array length only when no slot was false.
					for (i = 0; i < OutputDestinationsAvailable.Length;i++)
					{
						if (!OutputDestinationsAvailable[i]) break;
					}
					if (i>=OutputDestinationsAvailable.Length) Simulator.Instance.Layout.DestLocationGotAvailable(this);
				}
			}
			else
			{
				DestinationsSearchedInfo = null;	//clear searches so it will search again
			}
			
		}

		public override void DestinationHasBecomeUnAvailable(MineLocation loc)
		{
			if (loc == this) return;
			//if any output becomes unavailable, this process becomes unavail by itself

			int i = Array.IndexOf(OutputLocations,loc);
			if (i>=0)
			{
				// The slot stays false until NewDestinationHasBecomeAvailable is called for the
				// same receiver.
				OutputDestinationsAvailable[i] = false;
				Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
			}
		}

		#endregion

		/// <summary>
		/// The base check always gets area -1 and an empty location ID, whatever the caller passed.
		/// If it returns OK, the input slot is found the same way as in AddRock, and the result
		/// becomes NotEnough when buffered plus reserved amount for this type and subtype exceeds
		/// the slot's positive max capacity. Example: capacity 1000, buffered 700 and reserved 400
		/// give 1100, so NotEnough.
		/// </summary>
		public override TransportDestinationStatus CanRecieveRock(RockInfo rock, int fromArea, System.Guid fromOtherLocationID, WorkAreaTypeEnum workAreaType)
		{
			TransportDestinationStatus result = base.CanRecieveRock(rock, -1, Guid.Empty, workAreaType);
			if (result == TransportDestinationStatus.OK)
			{
				int i = 0;
				if (LocationDataForProcessLocation.InputRock.UseEasyRock)
				{
					i = (int)rock.RockType;
				}
				else
				{
					// The empty loop body leaves i at the first matching slot, or at
					// NumberOfRockTypes when no slot matches.
					for (i = 0; i < LocationDataForProcessLocation.InputRock.NumberOfRockTypes &&
						!(LocationDataForProcessLocation.InputRock.RockAmounts[i].Rock.Rocktype == rock.RockType &&
						LocationDataForProcessLocation.InputRock.RockAmounts[i].Rock.SubType == rock.RockSubType); i++)
					{
					}
					// A rock that no input slot takes has no capacity of its own to check.
					if (i >= LocationDataForProcessLocation.InputRock.NumberOfRockTypes)
						return result;
				}
				double maxCapInputRock = LocationDataForProcessLocation.InputRock.GetMaxCapacity(i);
				long resAmount = this.ReservedAmount(rock.RockType, rock.RockSubType);
				
				if (CurrentInAmount[i]!=null && maxCapInputRock>0 && maxCapInputRock < CurrentInAmount[i].Amount + resAmount) result = TransportDestinationStatus.NotEnough;
			}

			return result;
		}

		#region Private functions ...
		/// <summary>
		/// This functions takes a 'ProcessLocation' and process it based on its settings
		/// </summary>
		/// 
		private bool ProcessRock()
		{
			// Converts buffered input into output in one batch; it returns false with nothing
			// changed when some limited receiver has no free room.
			int i;
			double maxcap = 0.0;

			double[] FreeOutputAmount = new double[OutputLocations.Length];
			// Receivers with unlimited capacity get the largest free amount in this array.
			for (i = 0; i < OutputLocations.Length; i++)
			{
				// Null receivers, which belong to zero-share slots, are also treated as unlimited.
				if (OutputLocations[i] != null && 
					!OutputLocations[i].LocationData.UnlimitedCapacity)
				{
					FreeOutputAmount[i] = OutputLocations[i].FreeAmount;
					if (FreeOutputAmount[i] <= 0.0)
					{
						break;
					}
				}
				else
				{
					FreeOutputAmount[i] = double.MaxValue;
				}
			}
			// Reached only when the loop broke on a full limited receiver, which leaves i below
			// the length.
			if (i < OutputLocations.Length)
			{
				return false;
			}

			//InAmount in compare with CurrentAmount
			double[] InToProcess = new double[LocationDataForProcessLocation.InputRock.NumberOfRockTypes];
			double SmallestInAmount= double.MaxValue;
			// Each slot's buffer is scaled by the total relative amount over the slot's own
			// relative number, giving the batch that slot alone could feed; the smallest value
			// over slots with a positive share sets the batch. Example: relative numbers 2 and 1
			// (total 3) with buffers 100 and 80 give 150 and 240, so the batch is 150.
			for (i = 0; i < CurrentInAmount.Length; i++)
			{
				if (LocationDataForProcessLocation.InputRock.GetRelativeNumber(i) > 0)
				{
					if (CurrentInAmount[i] != null)
					{
						InToProcess[i] = CurrentInAmount[i].Amount * 
							LocationDataForProcessLocation.InputRock.TotalRelativeAmount / 
							LocationDataForProcessLocation.InputRock.GetRelativeNumber(i);
					}
					else
					{
						InToProcess[i] = 0;
					}
					
					if (InToProcess[i] < SmallestInAmount)
					{
						SmallestInAmount = InToProcess[i];
					}
				}
			}

			//Adjust InToProcess in compare with each other
			if (SmallestInAmount > 0.0)
			{
				// Splits the batch back into per-slot shares: a batch of 150 gives 100 and 50.
				for (i = 0; i < CurrentInAmount.Length; i++)
				{
					InToProcess[i] = SmallestInAmount * LocationDataForProcessLocation.InputRock.GetRelativeNumber(i) 
						/ LocationDataForProcessLocation.InputRock.TotalRelativeAmount;
				}
			}
			
			//out in compare with in
			double OutProcessAmount;
			// InOutFactor turns the input batch into an output batch; with factor 0.5, a batch of
			// 150 gives 75.
			OutProcessAmount = SmallestInAmount * LocationDataForProcessLocation.InOutFactor;

			//Now we check if OutProcessAmount is too big per each outputrocktype relative to FreeOutputAmount
			for (i = 0; i < LocationDataForProcessLocation.OutputRock.NumberOfRockTypes; i++)
			{
				if (FreeOutputAmount[i] -
					OutProcessAmount * LocationDataForProcessLocation.OutputRock.GetRelativeNumber(i) / 
					LocationDataForProcessLocation.OutputRock.TotalRelativeAmount < 0.0)
				{
					OutProcessAmount = 
						FreeOutputAmount[i] * LocationDataForProcessLocation.OutputRock.TotalRelativeAmount /
						LocationDataForProcessLocation.OutputRock.GetRelativeNumber(i);
				}
			}

			//If the output needed to be adjusted, we need to adjust the input accordingly
			if (OutProcessAmount != SmallestInAmount * LocationDataForProcessLocation.InOutFactor)
			{
				// factor is the original output batch over the reduced one, so dividing each input
				// share by it scales the input down in step. Continuing the example, 75/60 = 1.25
				// turns 100 and 50 into 80 and 40, and the batch becomes 120.
				double factor = (SmallestInAmount / OutProcessAmount) * LocationDataForProcessLocation.InOutFactor;
				SmallestInAmount = OutProcessAmount / LocationDataForProcessLocation.InOutFactor;
				for (i = 0; i < CurrentInAmount.Length; i++)
				{
					InToProcess[i] = InToProcess[i] / factor;
				}
			}


			// Subtract amount from InputRock
			bool anyUnAvailable = false;
			if (SmallestInAmount > 0.0)
			{
				for (i = 0; i < CurrentInAmount.Length; i++)
				{
					maxcap = LocationDataForProcessLocation.InputRock.GetMaxCapacity(i);
					if (CurrentInAmount[i]!=null)
					{
						// A slot counts as full when less than 1 unit of its positive max capacity
						// was free before this subtraction; the cast truncates each removal to
						// whole units.
						if (maxcap>0 && maxcap - CurrentInAmount[i].Amount < 1) anyUnAvailable = true;
						CurrentInAmount[i].Amount -= (long)InToProcess[i];
					}
				}
			}

			// A slot that was full before this batch now has room, so the station is announced to
			// the layout again.
			if (anyUnAvailable)
			{
				Simulator.Instance.Layout.DestLocationGotAvailable(this);
			}


			// Add amount to OutputRock
			anyUnAvailable = false;
			// One RockInfo object is passed to every receiver, with its type and amount set per
			// slot.
			RockInfo OutRock = new RockInfo((RockTypeEnum)(-1),100);
			for (i = 0; i < OutputLocations.Length; i++)
			{
				if (OutputLocations[i] != null)
				{
					OutRock.RockType = LocationDataForProcessLocation.OutputRock.GetRockType(i).RockType;
					OutRock.Amount = (long)LocationDataForProcessLocation.OutputRock.GetAmountOfRockType(i, OutProcessAmount);

					OutputLocations[i].AddRock(OutRock, 1);
					// The flag is set once any receiver still has free room after its add, and
					// then triggers olLogic.Order below while the process is in Free mode.
					if (!anyUnAvailable && OutputLocations[i].FreeAmount > 0) anyUnAvailable = true;
				}
			}
			//If processsed AND no new work was generated, try to run ProcessRock again
			//If work WAS generated, the FetchAmount event would have tried to run ProcessRock earlier again
			if (InternalMode == InternalModeEnum.Free)
			{
				if (anyUnAvailable) olLogic.Order();
			}
			return true;
		}

		#endregion

		#region public properties ...
		public override bool AnymoreWork
		{
			get
			{
				return true;  //eliminated the bug of getting 'CanRecieveFromSpot == 0' a few times
			}
		}

		public override bool HasWork
		{
			get
			{	// Will always respond that it has no work in stock to retrieve
				return false;
			}
		}

		/// <summary>
		/// Returns double.MaxValue for unlimited capacity. Otherwise it sums, over input slots, the
		/// location-wide maximum capacity minus what the slot holds, so each slot is counted as
		/// having the full capacity. Example: capacity 1000 with slots holding 300 and nothing
		/// gives 700 + 1000 = 1700.
		/// </summary>
		public override double FreeAmount
		{
			get
			{
				if (this.LocationData.UnlimitedCapacity) return double.MaxValue;
				double result = 0;
				for (int i = 0; i < LocationDataForProcessLocation.InputRock.NumberOfRockTypes; i++)
				{
					if (CurrentInAmount[i]!=null)
					{
						result += (LocationData.MaximumCapacityKilo) - CurrentInAmount[i].Amount;
					}
					else
					{
						result += LocationData.MaximumCapacityKilo;
					}
				}
				return result;
			}
		}

		#endregion
	}
}
