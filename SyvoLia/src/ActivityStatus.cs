/*
 * Tracks the live progress of one activity within a cycle: its phase, drilled length, rounds,
 * interval counter and the vehicles working at or reserved for it, plus, for loading activities,
 * the chosen transport destination and truck load location. The constructor seeds the interval and
 * vehicle needs from the Activity. ActivityDone advances the phase and, once the activity is
 * finished, computes the length done this round; ResetBetweenRounds then wraps interval counters
 * and clears per-round state. Vehicle counts move through Start/Stop and Reserve/Remove calls,
 * which throw when a count drops below zero. SetTransportLoc walks the transport alternatives
 * through CanLocationBeDestination and the private GetTransportLoc, writing results into the
 * shared LTStatus and the loader checkpoint cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using System.Collections.Specialized;
using System.Diagnostics;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public partial class ActivityStatus
    {
        public bool IsInWorkMode = true;
        /// <summary>
        /// Bits are set by SetSlaveVehiclesNeeded as 1 &lt;&lt; rock type and cleared all at once
        /// by SetTransportLoc when the chosen alternative or destination changes; the Manual branch
        /// of SlaveVehiclesNeeded reads them to decide whether a stored count is still valid.
        /// </summary>
        public byte SlaveVehiclesCalculated = 0; //Bit 0 = 1 means Common - Bit 1 = 1 means Gold - Bit 2 = 1 means Platinum
        public Activity TheActivity;
        /// <summary>
        /// When not null, the parameterless GetTransportLoc returns element 1 of this list and
        /// ignores LTStatus entirely, so the list needs at least two entries.
        /// </summary>
        public List<MineLocation> WorkLocationInfo = null;
        private bool hasStarted = false;
        /// <summary>
        /// For drilling types this is added to AccumulatedDrillLength and to the cycle total, then
        /// zeroed, when ActivityDone finishes the activity. DoneLengthThisRound reports it live
        /// until then.
        /// </summary>
        public double Information = 0; //Drill length done

        /// <summary>
        /// -1 means not started; ResetBetweenRounds sets it back to -1.
        /// GetRemainingCureOrVentilationTime measures elapsed time from this value.
        /// </summary>
        public double TimeStarted = -1;

        /// <summary>
        /// For ExtraTimeRunning and ExtraTimeAndIntervalRunning it starts negative, so extra time
        /// has to be worked off before the counter reaches the interval; ResetBetweenRounds wraps
        /// it once it reaches TheActivity.Interval.
        /// </summary>
        internal double CurrentInterval = 0;


        /// <summary>
        /// Starts at 1, is stepped by ActivityDone according to the activity type and returns to 1
        /// when a finished round is reset. GetVehiclesNeededAsNumber and
        /// GetRemainingCureOrVentilationTime compare it against fixed phase numbers.
        /// </summary>
        public byte CurrentPhase = 1; //Begin, output and decon for drilling - start of shotcrete, end of shotcrete for shotcreting
        /// <summary>
        /// Set by ActivityDone and ForceDone; the PhaseDone setter can only clear it, and only
        /// while the activity is not finished.
        /// </summary>
        public bool phaseDone = false;
        /// <summary>
        /// Accumulated drill length at the end of the last counted round. The difference between
        /// AccumulatedDrillLength and this value is the length still owed to the next round, both
        /// in ActivityDone and in GetTimeToPerformActivity.
        /// </summary>
        public double LastDoneAtAccumulatedLength = 0;
        private double lastDoneAtAccumulatedLength = 0;
        /// <summary>
        /// Backing value for m_ActivityFinished. DoneLengthThisRound reads it directly, and
        /// SaveState and LoadState persist it.
        /// </summary>
        protected bool mm_ActivityFinished;

        /// <summary>
        /// StartVehicleWork and StopVehicleWork change it, and ActivityDone zeroes it together with
        /// the slave and reserved counts when the activity finishes.
        /// </summary>
        internal int MasterVehiclesWorking = 0; //Masters are front vehicles - mechanics - serviceman
        internal int SlaveVehiclesWorking = 0; //Slaves are rear vehicles - helpers        

        /// <summary>
        /// Defaults to one master; LoadState can overwrite it. MasterVehiclesNeeded returns it
        /// except for Loading with conveyor belt, truck or manual transport.
        /// </summary>
        protected int m_MasterVehiclesNeeded = 1;
        /// <summary>
        /// Indexed by [alternative, rock type as int], so it holds two alternatives by three rock
        /// types. Activity types other than loading only use [0,0]. The constructor sets [0,0] to 1
        /// for Shotcreting.
        /// </summary>
        protected int[,] m_SlaveVehiclesNeeded = new int[2, 3] ;
        /// <summary>
        /// Starts true, so the first finished round counts the whole accumulated length.
        /// ResetBetweenRounds sets it to false after each finished round, which makes later rounds
        /// follow the interval-type rules in ActivityDone.
        /// </summary>
        public bool DoFullLength = true;

        /// <summary>
        /// Stays null until AddPerformerID receives a non-empty ID; duplicates are never added.
        /// ResetBetweenRounds sets it back to null.
        /// </summary>
        public List<Guid> PerformedBy = null;
                
        /// <summary>
        /// Written only through AccumulatedDrillLength (rounded to two decimals) or by LoadState.
        /// </summary>
        private double accumulatedDrillLength = 0;
        /// <summary>
        /// Created lazily by CheckAndSetCheckpointForTruckLoading. It maps a destination location
        /// ID to the checkpoint found for it, so the route intersection is computed once per
        /// destination until ClearCachedTransportInfo empties it.
        /// </summary>
        private Dictionary<Guid, BaseLocation> loaderCheckpointList = null;

        /// <summary>
        /// May be null. When set, ActivityDone adds each finished drilling length to its
        /// DoneDrillLengthSinceLastReset.
        /// </summary>
        private ActivityCycleStatus MyCycle = null;
        /// <summary>
        /// Signature of ActivityPhaseDoneCallback.
        /// </summary>
        public delegate void ActivityDoneDelegate();

        /// <summary>
        /// Reservations are counted apart from vehicles actually working; the Total...AtLocation
        /// properties add the two together.
        /// </summary>
        private int MasterVehiclesReserved = 0;
        internal int SlaveVehiclesReserved = 0;

        /// <summary>
        /// A negative value means no override. When it is 0 or more, ActivityDone uses it as the
        /// round length for the Drillings and running interval types, then resets it to -1.
        /// GetTimeToPerformActivity uses it as the length when DoFullLength is false.
        /// </summary>
        public double OverrideMetersToDo = -1;

        /// <summary>
        /// Set back to 0 when ResetBetweenRounds wraps the interval or finishes a Cycles activity.
        /// IsEqual compares it between statuses.
        /// </summary>
        public int DoneRounds = 0;
        /// <summary>
        /// Filled by ActivityDone when the activity finishes, by
        /// SetReportedDoneMetersForCurrentRound, or by LoadState. It is cleared when the round is
        /// reset.
        /// </summary>
        public double DoneLengthThisRoundForFinishedActivity = 0;
        /// <summary>
        /// While unfinished this reports the live Information value; once finished it reports the
        /// length counted for the round.
        /// </summary>
        public double DoneLengthThisRound
        {            
            get { if (mm_ActivityFinished) { return DoneLengthThisRoundForFinishedActivity; } else { return Information; } }
        }

        public double ActivatedTime = 0;
        
        public Activity.RunTypeEnum CurrentRunType;
        
        public ParallelActivityInfo ParallelInfo = null;

        /// <summary>
        /// ActivityDone calls this once at its end and then clears it, so a new callback has to be
        /// assigned for each phase that should report.
        /// </summary>
        public ActivityStatus.ActivityDoneDelegate ActivityPhaseDoneCallback = null;
        /// <summary>
        /// Holds the result of GetTimeToPerformActivity. -1 means not yet computed, and it is reset
        /// to -1 between rounds. Reusing it keeps the randomly drawn time fixed for the rest of the
        /// round.
        /// </summary>
        double PrecalculatedPerformanceTimeForNonVehicleTask = -1;

        public CProcess ActivityPerformer = null; //Used to find its worker ID

        /// <summary>
        /// Created only for Loading and LoadingTransport in the constructor and null otherwise. The
        /// transport members that read it without a null check therefore require one of those two
        /// types.
        /// </summary>
        public LoadingTransportStatus LTStatus = null;

        public bool PrioritizedActivity = false;

        public int Index = -1;

        /// <summary>
        /// tttSlave and tttMaster take the simulation time when their count goes from 0 to 1 and go
        /// back to -1 when it returns to 0.
        /// </summary>
        private double tttSlave = -1;//Time to go towork for slave vehicles
        private double tttMaster = -1;//Time to go towork for master vehicles
        private double tttSlaveReserved = -1;//Time to go towork for reserved slave vehicles
       
        /// <summary>
        /// Set from the activity only for Drilling and ControlDrilling. GetTimeToPerformActivity
        /// uses it as the length multiplier for LongHoleDrilling.
        /// </summary>
        public double CurrentDrillLengthWithoutVehicle = 0;
        /// <summary>
        /// While true, SetSlaveVehiclesNeeded leaves the loading counts untouched but still sets
        /// the calculated bit.
        /// </summary>
        public bool VehicleNeededLock = false; //When true, VehicleNeeded and LTInfo is locked
        private double statisticCurrentTime2WorkList = 0;
        /// <summary>
        /// Goes through CurrentLoadingTransportInfo, so it needs a current transport rock and an
        /// alternative of 0 or more. It returns Int32.MaxValue when the default limit applies and
        /// unlimited trucks are allowed.
        /// </summary>
        public int MaximumTrucksToAssign
        {
            get
            {
                if (CurrentLoadingTransportInfo.UseDefaultMaximumNumberOfTrucks)
                {
                    if (Simulator.Instance.Settings.TruckSettings.AllowUnlimitedTrucksPerLocation)
                    { return Int32.MaxValue; }
                    else
                    { return Simulator.Instance.Settings.TruckSettings.MaximumTrucksToAssign; }
                }
                else
                { return CurrentLoadingTransportInfo.MaximumNumberOfTrucks; }
            }
          
        }

        /// <summary>
        /// GetVehiclesNeededAsEnum returns only Unknown, One or Several; Unknown also covers the
        /// case where no vehicle is needed.
        /// </summary>
        public enum AmountEnum { Unknown = 0, One = 1, Several = 2, None }

		/// <summary>
		/// Only the running extra-time interval types get a starting interval, and the vehicle and
		/// transport setup depends on the activity type. Other types keep CurrentInterval 0 and no
		/// LTStatus.
		/// </summary>
		public ActivityStatus(ActivityCycleStatus myCycle, Activity act, LoadingTransportLockModeEnum ltLockMode)
		{
		    MyCycle = myCycle;
		    if (act.IntervalType == Activity.IntervalTypeEnum.ExtraTimeRunning || act.IntervalType == Activity.IntervalTypeEnum.ExtraTimeAndIntervalRunning)
		    {
		        // ExtraTime is divided by 60 and negated. For example, ExtraTime 90 gives -1.5, so
		        // 1.5 interval units must accumulate before the counter reaches 0.
		        CurrentInterval = -(act.ExtraTime / 60);
		        CurrentInterval = Math.Round(CurrentInterval, 2);
		    }
		    TheActivity = act;
		    CurrentRunType = TheActivity.RunType;
		    switch (act.Type)
		    {
		        case ActivityTypeEnum.Shotcreting:
		            m_SlaveVehiclesNeeded[0,0] = 1;
		            break;
		        case ActivityTypeEnum.Loading:
		        case ActivityTypeEnum.LoadingTransport:
		            LTStatus = new LoadingTransportStatus(ltLockMode);
		            break;
		        case ActivityTypeEnum.Drilling:
		        case ActivityTypeEnum.ControlDrilling:
		            CurrentDrillLengthWithoutVehicle = act.DrillLengthWithoutVehicle;
		            break;
		    }
		}

	    /// <summary>
	    /// Returns the place where trucks are loaded for this alternative and rock type. A cached
	    /// value in LTStatus is reused until the layout reports a meeting point becoming available
	    /// after the value was stored; then the location is looked up again and the result, null
	    /// included, is cached.
	    /// </summary>
	    public BaseLocation GetTruckLoadLocation(LoadingTransportInfo lt, MineLocation sourceLoc, int alternative, RockInfo rock)
	    {
	        LocationInfoForTransportAlternative ltloc_Start;
	        BaseLocation loc;
	        if ((ltloc_Start = LTStatus.GetTruckLoadLocation(alternative, rock.RockType)) != null)
	        { loc = ltloc_Start.Location; }
	        else
	        { loc = null; }
	        // For example, a value cached at time 50 is stale if a meeting point became available
	        // at 60, while one cached at 70 is returned as is, even when it is null.
	        if ((ltloc_Start == null || ltloc_Start.TimeWhenLocationWasSet < Simulator.Instance.Layout.LastEvents.LastTimeMeetingPointBecamaAvailableInLayout))
	        {
	            if (ltloc_Start != null)
	            {
	                // A stale entry for a fixed Location keeps its location; only its timestamp is
	                // refreshed, so no new lookup is made.
	                if (lt.TruckLoadingLocationType == DestinationEnum.Location && ltloc_Start.Location != null)
					{
						ltloc_Start.TimeWhenLocationWasSet = Simulator.Instance.CurrentSimulationTime; //To not clutter cache
						return ltloc_Start.Location;
					}
	            }

	            FoundLocationInfo fli = null;
	            switch (lt.TruckLoadingLocationType)
	            {
	                case DestinationEnum.TruckClosestBay:
	                case DestinationEnum.TruckClosestLoadingBay:
	                    DestinationInfoList testedDestinationsNotUsed = null;
	                    // The tested-destination list from the search is not used further here.
	                    fli = Simulator.Instance.Layout.FindClosestLocation(sourceLoc, lt.TruckLoadingLocationType, lt, rock, sourceLoc.Area, true, alternative, null, ref testedDestinationsNotUsed);
	                    break;
	                case DestinationEnum.Location:
	                    loc = Simulator.Instance.Layout.FindLocation(lt.TruckLoadingLocation);
	                    // A fixed location that is not available in the layout yields null, which
	                    // callers treat as having no load place yet.
	                    if (!loc.AvailableInLayout)
	                    { loc = null; }
	                    break;
	                default:
	                    throw new System.Exception("Not a valid truck load location type!");
	            }
	            if (fli != null)
	            { loc = fli.FoundLocation; }
	            // The result is stored with the current time even when it is null, so a failed
	            // search is not repeated until a meeting point becomes available later.
	            LTStatus.SetTruckLoadLocation(alternative, rock.RockType, loc);
	        }
	        return loc;
	    }

	  
        /// <summary>
        /// Writes a format version, then the progress fields in a fixed order that LoadState reads
        /// back in the same order. Vehicle counts, performers and transport state are not written.
        /// </summary>
        public byte[] SaveState()
        {
	        Framework.Serialization.SerializationWriter ret = new Framework.Serialization.SerializationWriter();
		
            ret.WriteOptimized((Int16)1);
		//other info
            ret.Write(new BitVector32());
            ret.Write(accumulatedDrillLength);
            ret.Write(ActivatedTime);            
            ret.WriteOptimized((Int16)CurrentPhase);
            ret.WriteOptimized((Int32)CurrentRunType);
            ret.Write(DoFullLength);
            // This writes the property, which is Information while the activity is unfinished.
            // LoadState places the value in DoneLengthThisRoundForFinishedActivity, which the
            // property reports only once finished.
            ret.Write(DoneLengthThisRound);
            ret.WriteOptimized(DoneRounds);
            ret.Write(hasStarted);
            ret.Write(Information);
            ret.WriteOptimized(m_MasterVehiclesNeeded);
            ret.Write(mm_ActivityFinished);
            ret.Write(OverrideMetersToDo);
            ret.Write(LastDoneAtAccumulatedLength);
            ret.Write(TimeStarted);

			byte[] data = ret.ToArray();
            ret.Close();
            return data;
        }

        /// <summary>
        /// Only version 1 is read; for any other version number every field keeps its current
        /// value.
        /// </summary>
        public void LoadState(byte[] data)
        {
	        Framework.Serialization.SerializationReader sr = new Framework.Serialization.SerializationReader(data);
            Int16 version = sr.ReadOptimizedInt16();
            switch (version)
            {
                case 1:
                    {
					    sr.ReadBitVector32();
                    // This goes to the private field directly, so the stored value is not rounded
                    // again.
                    accumulatedDrillLength = sr.ReadDouble();
                    ActivatedTime = sr.ReadDouble();                    
                    CurrentPhase = (byte)sr.ReadOptimizedInt16();
                    CurrentRunType = (Activity.RunTypeEnum)sr.ReadOptimizedInt32();
                    DoFullLength = sr.ReadBoolean();
                    DoneLengthThisRoundForFinishedActivity = sr.ReadDouble();
                    DoneRounds = sr.ReadOptimizedInt32();
                    hasStarted = sr.ReadBoolean();
                    Information = sr.ReadDouble();
                    m_MasterVehiclesNeeded = sr.ReadOptimizedInt32();
                    mm_ActivityFinished = sr.ReadBoolean();
                    OverrideMetersToDo = sr.ReadDouble();
                    LastDoneAtAccumulatedLength = sr.ReadDouble();
                    TimeStarted = sr.ReadDouble();
                        break;
                    }
            }
        }

        /// <summary>
        /// Run after a round to wrap the interval counter and, if the activity finished, clear the
        /// per-round state for the next round. It returns true only for a finished Once activity,
        /// whose state is then left as it is.
        /// </summary>
        public virtual bool ResetBetweenRounds(bool resetAccumulatedDrillLength)
        {
            switch (TheActivity.IntervalType)
            {
                case Activity.IntervalTypeEnum.Drillings:
				case Activity.IntervalTypeEnum.ExtraTimeFixed:
                    // These types restart from zero, so any overshoot is dropped. With Interval 3
                    // and CurrentInterval 3.5 the counter becomes 0.
                    if (CurrentInterval >= TheActivity.Interval)
                    {
						CurrentInterval = 0;
                        DoneRounds = 0;
                    }
                    break;
                case Activity.IntervalTypeEnum.ExtraTimeRunning:
				case Activity.IntervalTypeEnum.ExtraTimeAndIntervalRunning:
                    if (CurrentInterval >= TheActivity.Interval)
                    {
						// The running types keep the overshoot. With Interval 3 and
						// CurrentInterval 7.4, Floor(7.4 / 3) = 2, so 6 is removed and 1.4 carries
						// into the next round; the result is rounded to two decimals to limit
						// drift.
						double extraMoney = (Math.Floor(CurrentInterval / TheActivity.Interval) * TheActivity.Interval);
						CurrentInterval -= extraMoney;
                        CurrentInterval = Math.Round(CurrentInterval, 2);
                        DoneRounds = 0;
                    }
                    break;
                case Activity.IntervalTypeEnum.Cycles:
                    // For Cycles, DoneRounds restarts only after the activity has finished.
                    if (ActivityFinished)
                    {
                        DoneRounds = 0;
                    }
                    break;
            }

            if (m_ActivityFinished)
            {
                Information = 0;
                CurrentPhase = 1;
                PerformedBy = null;
                TimeStarted = -1;
                hasStarted = false;
                // Later rounds do not count the full accumulated length any more; ActivityDone
                // then picks the round length by interval type.
                DoFullLength = false;
                // A FirstCycle activity becomes LastCycle for its next run.
                switch (CurrentRunType)
                {
                    case Activity.RunTypeEnum.FirstCycle:
                        CurrentRunType = Activity.RunTypeEnum.LastCycle;
                        break;
                    case Activity.RunTypeEnum.Once:
                        // Returning here skips the rest of the reset, so a Once activity keeps
                        // m_ActivityFinished true and its transport state.
                        return true;
                }
                if (LTStatus != null)
                { LTStatus.Clear(); }
                OverrideMetersToDo = -1;
                phaseDone = false;
                m_ActivityFinished = false;                
                DoneLengthThisRoundForFinishedActivity = 0;

                PrecalculatedPerformanceTimeForNonVehicleTask = -1;
                ActivityPerformer = null;
            }
            return false;
        }

        /// <summary>
        /// Any call marks the activity as started, even one with Guid.Empty, which is otherwise
        /// ignored. Each non-empty ID is stored once.
        /// </summary>
        public void AddPerformerID(Guid id)
        {
            hasStarted = true;

            if (id == Guid.Empty)
            {
                return;
            }

            if (PerformedBy == null)
            {
                PerformedBy = new List<Guid>();
                PerformedBy.Add(id);
                return;
            }

            if (!PerformedBy.Contains(id))
            {
                PerformedBy.Add(id);
            }
        }

        /// <summary>
        /// Removing performers never clears HasStarted.
        /// </summary>
        public void RemovePerformerID(Guid id)
        {
            if (id == Guid.Empty || PerformedBy == null)
            {
                return;
            }

            PerformedBy.Remove(id);
        }

        /// <summary>
        /// Marks the current phase done and advances the phase by activity type. Once the activity
        /// is finished it releases all vehicle counts and works out the round length. It then fires
        /// and clears the phase callback.
        /// </summary>
        public virtual void ActivityDone()
        {
            phaseDone = true;

            switch (TheActivity.Type)
            {
                // Drilling finishes in one call; the drilled length moves from Information into
                // the accumulated and cycle totals before Information is zeroed.
                case ActivityTypeEnum.Drilling:
                case ActivityTypeEnum.ControlDrilling:
                    m_ActivityFinished = true;
                    AccumulatedDrillLength += Information;

                    if (MyCycle != null)
                    {
                        MyCycle.DoneDrillLengthSinceLastReset += Information;
                    }
                    Information = 0; 
                    break;
                case ActivityTypeEnum.CharmingDrilling:
                    // The phase starts at 1: the first call reaches 2, and the second call reaches
                    // 3, which finishes only when ExtraTime is 0. With extra time, a third call
                    // reaches 4 and finishes.
                    CurrentPhase++;
                    if ((CurrentPhase == 3 && TheActivity.ExtraTime == 0) || CurrentPhase == 4)
                    {
                        m_ActivityFinished = true;
                    }
                    break;
                case ActivityTypeEnum.Shotcreting:
                    // The first call moves phase 1 to 2 and finishes right away when ExtraTime is
                    // 0. Otherwise the second call moves to 3 and finishes.
                    if (++CurrentPhase > 2 || TheActivity.ExtraTime == 0)
                    {
                        m_ActivityFinished = true;
                    }
                    break;
                case ActivityTypeEnum.Cure:
                    // One call (phase 2) is enough without extra time; with extra time the second
                    // call (phase 3) finishes.
                    CurrentPhase++;
                    if ((CurrentPhase > 1 && TheActivity.ExtraTime == 0) || CurrentPhase > 2)
                    {
                        m_ActivityFinished = true;
                    }
                    break;
                case ActivityTypeEnum.APAD:
                    // Two calls finish (phase 3) without extra time, three calls (phase 4) with
                    // it.
                    CurrentPhase++;
                    if ((CurrentPhase > 2 && TheActivity.ExtraTime == 0) || CurrentPhase > 3)
                    {
                        m_ActivityFinished = true;
                    }
                  
                    break;
                case ActivityTypeEnum.LongHoleDrilling:
                    m_ActivityFinished = true;
                    AccumulatedDrillLength += Information;

                    if (MyCycle != null)
                    {
                        MyCycle.DoneDrillLengthSinceLastReset += Information;
                    }
                    Information = 0;
                    break;
                case ActivityTypeEnum.Ventilation:
                    // Always takes two calls, whatever the extra time.
                    if (++CurrentPhase > 2)
                    {
                        m_ActivityFinished = true;
                    }
                    break;
                default:
                    m_ActivityFinished = true;
                    break;

            }

            if (m_ActivityFinished)
            {
                // Reservations are cleared too, but the tttMaster and tttSlave times are left as
                // they were.
                SlaveVehiclesWorking = MasterVehiclesWorking = 0;
	            MasterVehiclesReserved = SlaveVehiclesReserved = 0;

                if (DoFullLength)
				{
					// For example, accumulated 12.5 and last counted 8.0 give 4.5 for this round,
					// and 12.5 becomes the new base.
					DoneLengthThisRoundForFinishedActivity = accumulatedDrillLength - LastDoneAtAccumulatedLength;
					LastDoneAtAccumulatedLength = AccumulatedDrillLength;
				}
                else	
                {
                    switch (TheActivity.IntervalType)
                    {
                        case Activity.IntervalTypeEnum.ExtraTimeRunning:
                            {
                                // The round length is the current interval counter itself, for
                                // example 1.4, which also advances the base.
                                double amount = CurrentInterval;
                                DoneLengthThisRoundForFinishedActivity = amount;
                                LastDoneAtAccumulatedLength += amount;
								break;
                            }
                        case Activity.IntervalTypeEnum.Drillings:
                            // An override, if set, is used as the round length once and then
                            // cleared.
                            if (OverrideMetersToDo >= 0)
                            {
                                DoneLengthThisRoundForFinishedActivity = OverrideMetersToDo;
                                LastDoneAtAccumulatedLength += OverrideMetersToDo;
                                OverrideMetersToDo = -1;
                            }
                            else
                            {
                                DoneLengthThisRoundForFinishedActivity = accumulatedDrillLength - LastDoneAtAccumulatedLength;
                                LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                            }
                            break;
                        case Activity.IntervalTypeEnum.ExtraTimeFixed:
                            DoneLengthThisRoundForFinishedActivity = accumulatedDrillLength - LastDoneAtAccumulatedLength;
                            LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                            break;
                        case Activity.IntervalTypeEnum.ExtraTimeAndIntervalRunning:
                            if (OverrideMetersToDo >= 0)
                            {
                                DoneLengthThisRoundForFinishedActivity = OverrideMetersToDo;
                                LastDoneAtAccumulatedLength += OverrideMetersToDo;
                                OverrideMetersToDo = -1;
                            }
                            else
                            {
                                // Once the counter exceeds the interval, exactly one interval is
                                // counted. For example, with Interval 3 and CurrentInterval 4.2
                                // the round is 3 and the base advances by 3; otherwise the round
                                // is the length drilled since the base.
                                if (CurrentInterval > TheActivity.Interval)
                                {
                                    DoneLengthThisRoundForFinishedActivity = TheActivity.Interval;
                                    LastDoneAtAccumulatedLength += TheActivity.Interval;
                                }
                                else
                                {
                                    DoneLengthThisRoundForFinishedActivity = accumulatedDrillLength - LastDoneAtAccumulatedLength;
                                    LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                                }
                            }
                            break;
                        case Activity.IntervalTypeEnum.ExtraTimeRunningMaximized:
                            if (OverrideMetersToDo >= 0)
                            {
                                DoneLengthThisRoundForFinishedActivity = OverrideMetersToDo;
                                LastDoneAtAccumulatedLength += OverrideMetersToDo;
                                OverrideMetersToDo = -1;
                            }
                            else
                            {
                                DoneLengthThisRoundForFinishedActivity = accumulatedDrillLength - LastDoneAtAccumulatedLength;
                                LastDoneAtAccumulatedLength = AccumulatedDrillLength;
                            }
                            break;
                        default:
                            // All other interval types count exactly one interval per round,
                            // whatever was drilled.
                            DoneLengthThisRoundForFinishedActivity = TheActivity.Interval;
                            LastDoneAtAccumulatedLength += TheActivity.Interval;
                            break;
                    }
                }
            }

            if (ActivityPhaseDoneCallback != null)
            {
                // The callback is cleared only after it returns, so a new callback it assigns
                // during the call is cleared as well.
                ActivityPhaseDoneCallback();
                ActivityPhaseDoneCallback = null;
            }
        }

        public virtual bool ActivityFinished
        {
            get { return m_ActivityFinished; }
        }

        /// <summary>
        /// Derived classes set finished state through this property, while the public
        /// ActivityFinished is read-only and virtual.
        /// </summary>
        protected bool m_ActivityFinished
        {
            get { return mm_ActivityFinished; }
            set
            {
                if (value != mm_ActivityFinished)
                { mm_ActivityFinished = value; }
            }
        }

        public int VehiclesWorking
        {
            get { return MasterVehiclesWorking + SlaveVehiclesWorking; }
        }

        /// <summary>
        /// For typed activities the enum name is used; only Other activities use their configured
        /// name.
        /// </summary>
        public string ActivityName
        {
            get
            {
                if (TheActivity.Type != ActivityTypeEnum.Other)
                { return TheActivity.Type.ToString(); }
                return TheActivity.ActivityName;
            }
        }

        public double AccumulatedDrillLength
        {
            get { return accumulatedDrillLength; }
            // Values are rounded to two decimals on every write, so 12.3456 is stored as 12.35.
            set { accumulatedDrillLength = Math.Round(value, 2); }
        }

        public bool IsActivityDrillActivity
        {
            get { return TheActivity.Type == ActivityTypeEnum.Drilling || TheActivity.Type == ActivityTypeEnum.LongHoleDrilling || TheActivity.Type == ActivityTypeEnum.ControlDrilling; }
        }

        internal virtual double StatisticCurrentTime2WorkList
        {
            get { return statisticCurrentTime2WorkList; }
            set { statisticCurrentTime2WorkList = value; }
        }

        /// <summary>
        /// Adds a working vehicle: LH counts as a master, TH as a slave, and LHD as both. The first
        /// vehicle of each kind stamps the time it started.
        /// </summary>
        public void StartVehicleWork(ObjectTypeEnum objectType)
        {
            if (objectType == ObjectTypeEnum.LH)
            {
                // A second LH is refused only when the activity does not allow several masters.
                // LHD skips this check.
                if (MasterVehiclesWorking > 0 && !TheActivity.CanSeveralMastersWorkWithActivity)
                {
                    throw new Exception(String.Format("A master vehicle is already working at activity!"));
                }
            }

            if (objectType == ObjectTypeEnum.LH || objectType == ObjectTypeEnum.LHD)
            {
                if (MasterVehiclesWorking == 0)
                { tttMaster = Simulator.Instance.CurrentSimulationTime; }
                MasterVehiclesWorking++;
            }
            if (objectType == ObjectTypeEnum.TH || objectType == ObjectTypeEnum.LHD)
            {
                if (SlaveVehiclesWorking == 0)
                { tttSlave = Simulator.Instance.CurrentSimulationTime; }
                SlaveVehiclesWorking++;
            }
        }

        /// <summary>
        /// Undoes StartVehicleWork with the same type mapping and throws once a count goes below
        /// zero.
        /// </summary>
        public void StopVehicleWork(ObjectTypeEnum objectType)
        {
            if (objectType == ObjectTypeEnum.LH || objectType == ObjectTypeEnum.LHD)
            {
                if (--MasterVehiclesWorking < 0)
                {
                    throw new Exception("Cannot stop working at an activity which hasn't been started yet!");
                }
                if (MasterVehiclesWorking == 0)
                { tttMaster = -1; }
            }
            if (objectType == ObjectTypeEnum.TH || objectType == ObjectTypeEnum.LHD)
            {
                if (--SlaveVehiclesWorking < 0)
                {
                    throw new Exception("Cannot stop working at an activity which hasn't been started yet!");
                }
                if (SlaveVehiclesWorking == 0)
                { tttSlave = -1; }
            }
        }

        /// <summary>
        /// Sets "TransportAlternative" to the first valid destination.
        /// </summary>
        public bool SetTransportLoc(RockInfo rock, MineLocation sourceLoc, MineLocation onlyThisDest, bool transportMustBePossible, out DestinationInfoList testedDestinations)
        {
            // Remembers the current destination and alternative so the method can report whether
            // the selection changed.
            testedDestinations = null;
            MineLocation loc = null, orgLoc = null;
            if (LTStatus.CurrentTransportRock != null && LTStatus.TransportAlternative >= 0)
            { orgLoc = LTStatus.TransportDestinations[LTStatus.TransportAlternative, (int)LTStatus.CurrentTransportRock.RockType]; }
            int orgAlternative = -1;
            if (LTStatus.CurrentTransportRock != null)
            { orgAlternative = LTStatus.TransportAlternative; }
            bool energyUsed = false;
            // A new or different rock type counts as a change even if the same destination is
            // found again.
            if (LTStatus.CurrentTransportRock == null || LTStatus.CurrentTransportRock.RockType != rock.RockType)
            { energyUsed = true; }
            LTStatus.TransportRock = rock;
            TransportDestinationFoundStatusEnum foundStatus = TransportDestinationFoundStatusEnum.FoundAndAssigned;
            // Alternatives are tried in order until one yields a usable location; an alternative
            // configured the same as the one before it is skipped, because it would give the same
            // result.
            for (int alternative = 0, numOfAlternatives = TheActivity.LTInfo.GetAlternatives(rock.RockType); alternative < numOfAlternatives && loc == null; alternative++)
            {
                if (alternative == 0 || !TheActivity.IsAlternativeEqual(rock.RockType, alternative - 1, alternative))
                {
                    LoadingTransportInfo lt = TheActivity.LTInfo[alternative, (int)rock.RockType];
                    // With a required destination, an alternative is searched only if that
                    // destination passes CanLocationBeDestination for it.
                    if (onlyThisDest == null || CanLocationBeDestination(onlyThisDest, alternative, rock, lt, sourceLoc.Area, sourceLoc.WorkAreaType) == TransportDestinationStatus.OK)
                    {
                        loc = GetTransportLoc(rock, sourceLoc, alternative, onlyThisDest, lt, transportMustBePossible, out foundStatus, ref testedDestinations);
                        if (loc != null && loc.AvailableToRecieveRock)
                        {
                            if (lt.TransportMethod == TransportMethodEnum.Truck && lt.TruckLoadingLocationType != DestinationEnum.None)
                            {
                                BaseLocation loadLoc = GetTruckLoadLocation(lt, sourceLoc, alternative, rock);
                                // When trucks have no load place yet, the source waits for a
                                // meeting point event and this alternative is dropped, so the loop
                                // goes on to the next one.
                                if (loadLoc == null)
                                {
                                    Simulator.Instance.Layout.WaitForEvent(sourceLoc, MineLayout.WaitEventTypeEnum.MeetingPointAvailable);
                                    loc = null;
                                }
                                else if (lt.TruckLoadingLocationType == DestinationEnum.TruckClosestLoadingBay || lt.TruckLoadingLocationType == DestinationEnum.TruckClosestBay)
                                {
                                    // A closest-bay load place is kept, but the source still
                                    // registers for the meeting point event.
                                    Simulator.Instance.Layout.WaitForEvent(sourceLoc, MineLayout.WaitEventTypeEnum.MeetingPointAvailable);
                                }

                            }
                            // The alternative is recorded even when the load place check cleared
                            // loc, which leaves loc null and keeps the loop going.
                            LTStatus.TransportAlternative = alternative;
                        }
                        else
                        {
                            loc = null;
                        }
                    }
                    else //CanLocationBeDestination was not OK
                    {
                        // A rejected required destination is still logged once in
                        // testedDestinations: with distance Double.MaxValue for area-rule failures
                        // and with distance 0 for other reasons.
                        loc = null;
                        if (testedDestinations == null)
                        { testedDestinations = new DestinationInfoList(); }
                        if (testedDestinations.FindIndex(onlyThisDest.ID) < 0)
                        {
                            if (CanLocationBeDestination(onlyThisDest, alternative, rock, lt, sourceLoc.Area, sourceLoc.WorkAreaType) == TransportDestinationStatus.LocationIsNotAvailableDueToMineAreaRule || CanLocationBeDestination(onlyThisDest, alternative, rock, lt, sourceLoc.Area, sourceLoc.WorkAreaType) == TransportDestinationStatus.MineAreaForSourceIsInvalid)
                            { testedDestinations.Add(new DestinationInfo(onlyThisDest, rock.RockType, alternative, Double.MaxValue)); }
                            else
                            { testedDestinations.Add(new DestinationInfo(onlyThisDest, rock.RockType, alternative, 0)); }
                        }
                    }
                }
            }
            // A free search that finds nothing clears the alternative. A search for a required
            // destination returns false at once and leaves the previous selection in place.
            if (loc == null)
            {
                if (onlyThisDest == null)
                { LTStatus.TransportAlternative = -1; }
                else
                {
                    return false;
                }
            }
            else
            {
                LTStatus.TransportDestinations[LTStatus.TransportAlternative, (int)rock.RockType] = loc;
            }
            if (loc != null)
            {
                // A different alternative or destination ID makes the stored slave counts stale,
                // so all calculated bits are cleared.
                if (orgAlternative != LTStatus.TransportAlternative || LTStatus.LastTransportDestinations[(int)rock.RockType] != loc.ID)
                {
                    if (sourceLoc != null && loc != null)
                    {
                        SlaveVehiclesCalculated = 0;
                    }
                }
            }
            if (loc != null)
            {
                LTStatus.LastTransportDestinations[(int)rock.RockType] = loc.ID;
            }

            // The available status becomes 1 whenever a destination is found; a failed search
            // moves it from 0 to 2 only. ResetLastAlternative turns 2 back into 0.
            if (loc != null && LTStatus.TransportDestinationAvailableStatus != 1)
            { LTStatus.TransportDestinationAvailableStatus = 1; }
            else if (loc == null && LTStatus.TransportDestinationAvailableStatus == 0)
            { LTStatus.TransportDestinationAvailableStatus = 2; }
            LTStatus.FoundStatus = (byte)foundStatus;


            // True is returned only when the destination object differs from the one at entry or
            // the rock type changed; only then are the change time, last found ID and loader
            // checkpoint updated.
            if (loc != null || orgLoc != null)
            {
                if (loc != orgLoc || energyUsed)
                {
                    LTStatus.LastDestinationChangeTime = Simulator.Instance.CurrentSimulationTime;
                    if (loc != null)
                    { LTStatus.LastTransportDestinationFound = loc.ID; }
                    CheckAndSetCheckpointForTruckLoading(sourceLoc, loc);
                    return true;
                }
            }
            return false;
        }

	    /// <summary>
	    /// Sets a known destination directly for a rock and alternative, without searching. It
	    /// returns true when anything changed and false when nothing did or an exception was
	    /// caught.
	    /// </summary>
	    public bool SetTransportLoc(MineLocation sourceLoc, RockInfo rock, int alternative, MineLocation loc)
	    {
            try
            {
                if (LTStatus.CurrentTransportRock == null || LTStatus.CurrentTransportRock.RockType != rock.RockType || LTStatus.TransportAlternative != alternative || LTStatus.TransportDestinations[alternative, (int)rock.RockType] != loc)
                {

                    int newAlternative = alternative;
                    if (loc != null)
                    { LTStatus.LastTransportDestinations[(int)rock.RockType] = loc.ID; }
                    else
                    { newAlternative = -1; }
                    // A destination that cannot take rock is still stored, but the active
                    // alternative is set to -1.
                    if (loc != null && !loc.AvailableToRecieveRock)
                    {
                        newAlternative = -1;
                    }
                    if (loc != null && LTStatus.TransportDestinationAvailableStatus != 1)
                    { LTStatus.TransportDestinationAvailableStatus = 1; }
                    else if (loc == null && LTStatus.TransportDestinationAvailableStatus == 0)
                    { LTStatus.TransportDestinationAvailableStatus = 2; }
                    LTStatus.LastDestinationChangeTime = Simulator.Instance.CurrentSimulationTime;
                    LTStatus.SetTransportRockAndAlternative(rock, newAlternative);
                    if (loc != null)
                    { LTStatus.LastTransportDestinationFound = loc.ID; }
                    LTStatus.TransportDestinations[alternative, (int)rock.RockType] = loc;
                    CheckAndSetCheckpointForTruckLoading(sourceLoc, loc);
                    return true;
                }
            }
            catch(Exception e)
            { Console.WriteLine(e.Message); }
		    return false;
	    }		

        /// <summary>
        /// When WorkLocationInfo is null this returns the destination for the active alternative
        /// and current rock, or null when no alternative is active.
        /// </summary>
        public MineLocation GetTransportLoc()
        {
            if (this.WorkLocationInfo != null)
                return this.WorkLocationInfo[1];
            else if (LTStatus.TransportAlternative >= 0)
            { return LTStatus.TransportDestinations[LTStatus.TransportAlternative, (int)LTStatus.CurrentTransportRock.RockType]; }
            else
            { return null; }
        }

        /// <summary>
        /// Returns false only for truck transport with vehicles needed. Without oneVehicleCanExist
        /// the activity must be finished; with it, at most one master may still be working.
        /// </summary>
        public bool CanLoadingAndTransportFinishNow(bool oneVehicleCanExist)
        {
            if (LTStatus.CurrentTransportRock != null && CurrentTransportAlternative >= 0)
            {
                if (TheActivity.LTInfo[CurrentTransportAlternative, LTStatus.CurrentTransportRock.RockType].TransportMethod == TransportMethodEnum.Truck && TheActivity.AreVehiclesNeeded)
                {
                    if ((!oneVehicleCanExist && !ActivityFinished) || (oneVehicleCanExist && MasterVehiclesWorking > 1))
                    { return false; }
                }
            }
            return true;
        }   

        /// <summary>
        /// Drops the active alternative so the next SetTransportLoc searches again, and lets a
        /// failed-search status start fresh.
        /// </summary>
        public void ResetLastAlternative()
        {
            if (LTStatus != null && LTStatus.CurrentTransportRock != null)
            {
                LTStatus.TransportAlternative = -1;
                if (LTStatus.TransportDestinationAvailableStatus == 2)
                { LTStatus.TransportDestinationAvailableStatus = 0; }
            }
        }

        public bool HasStarted
        {
            get { return hasStarted; }
        }

        /// <summary>
        /// Only false is accepted, and only while the activity is unfinished. Setting true has no
        /// effect; ForceDone does that.
        /// </summary>
        public bool PhaseDone
        {
            get { return phaseDone; }
            set
            {
                if (value == false)
                { if (!m_ActivityFinished) phaseDone = value; }
            }
        }

        /// <summary>
        /// Stores the slave count for an activity type. Shotcreting must be 1, loading types store
        /// it per alternative and rock unless VehicleNeededLock is set, and every other type must
        /// be 0.
        /// </summary>
        public void SetSlaveVehiclesNeeded(int alternative, int count, RockTypeEnum rockType)
        {
            if (count < 0)
            { throw new System.Exception("Number of slaves must be 0 or above!"); }
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.Shotcreting:
                    if (count != 1)
                    { throw new System.Exception("Exact 1 slave vehicle can be for shotcreting!"); }
                    m_SlaveVehiclesNeeded[0, 0] = count;
                    break;
                case ActivityTypeEnum.Loading:
                case ActivityTypeEnum.LoadingTransport:
                    // Conveyor belts need no slaves, so the method returns before the calculated
                    // bit is set.
                    switch (TheActivity.LTInfo[alternative, rockType].TransportMethod)
                    {
                        case TransportMethodEnum.ConveyorBelt:
                            return;
                        case TransportMethodEnum.Truck:
                        default:
                            if (!VehicleNeededLock)
                            {
                                m_SlaveVehiclesNeeded[alternative, (int)rockType] = count;
                            }
                            break;
                    }
                    break;
                case ActivityTypeEnum.Cure:
                default:
                    if (count != 0)
                    { throw new System.Exception(String.Format("The activity type {0} doesn't allow any slave vehicles!", TheActivity.Type)); }
                    m_SlaveVehiclesNeeded[0, 0] = count;
                    break;
            }
            // For rock type 2 this sets bit value 4, leaving the bits of other rock types alone.
            SlaveVehiclesCalculated |= (byte)(1 << (int)rockType);
        }

        /// <summary>
        /// Same rules as the overload above, with the rock type taken from the RockInfo.
        /// </summary>
        public void SetSlaveVehiclesNeeded(int alternative, int count, RockInfo rock)
        {
            if (count < 0)
            { throw new System.Exception("Number of slaves must be 0 or above!"); }
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.Shotcreting:
                    if (count != 1)
                    { throw new System.Exception("Exact 1 slave vehicle can be for shotcreting!"); }
                    m_SlaveVehiclesNeeded[0, 0] = count;
                    break;
                case ActivityTypeEnum.Loading:
                case ActivityTypeEnum.LoadingTransport:
                    int rockType = (int)rock.RockType;
                    switch (TheActivity.LTInfo[alternative, rock.RockType].TransportMethod)
                    {                        
                        case TransportMethodEnum.ConveyorBelt:
                            return;
                        case TransportMethodEnum.Truck:
                        default:
                            if (!VehicleNeededLock)
                            {
                                m_SlaveVehiclesNeeded[alternative, rockType] = count;
                            }
                            break;
                    }
                    break;
                case ActivityTypeEnum.Cure:
                default:
                    if (count != 0)
                    { throw new System.Exception(String.Format("The activity type {0} doesn't allow any slave vehicles!", TheActivity.Type)); }
                    m_SlaveVehiclesNeeded[0, 0] = count;
                    break;
            }
            SlaveVehiclesCalculated |= (byte)(1 << (int)rock.RockType);
        }

        /// <summary>
        /// Returns a fixed vehicle count for a phase, or -1 when any number of vehicles can work,
        /// such as with trucks, manual transport or conveyors that allow several masters.
        /// </summary>
        public int GetVehiclesNeededAsNumber(byte activityPhase)
        {
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.Loading:
                case ActivityTypeEnum.LoadingTransport:
                    if (!TheActivity.AreVehiclesNeeded)
                    { return 0; }
                    // Before a rock or an alternative is chosen, one vehicle is assumed.
                    if (LTStatus.CurrentTransportRock == null)
                    { return 1; }
                    if (LTStatus.TransportAlternative < 0)
                    { return 1; }
                    int alternative = LTStatus.TransportAlternative;
                    switch (TheActivity.LTInfo[alternative, LTStatus.CurrentTransportRock.RockType].TransportMethod)
                    {
                        case TransportMethodEnum.ConveyorBelt:
                            if (!TheActivity.CanSeveralMastersWorkWithActivity)
                            { return 1; }
                            return -1;
                        case TransportMethodEnum.Loader2Truck:
                        case TransportMethodEnum.Truck:
                            return -1;
                        case TransportMethodEnum.Manual:
                            return -1;
                        default:
                            // LoadingTransport by this version's Loader method, which a new loading point holds: one vehicle, the loader.
                            return TheActivity.Type == ActivityTypeEnum.LoadingTransport ? 1 : 0;
                    }
                case ActivityTypeEnum.Shotcreting:
                    // Shotcreting needs two vehicles in phase 1 and none once the extra-time phase
                    // begins.
                    if (TheActivity.AreVehiclesNeeded && activityPhase < 2)
                    { return 2; }
                    return 0;
                case ActivityTypeEnum.APAD:
                    if (TheActivity.AreVehiclesNeeded && activityPhase < 3)
                    { return 1; }
                    return 0;
                case ActivityTypeEnum.CharmingDrilling:
                    if (TheActivity.AreVehiclesNeeded && activityPhase < 2)
                    { return 1; }
                    return 0;
                default:
                    if (!TheActivity.AreVehiclesNeeded)
                    { return 0; }
                    return 1;
            }
        }

        /// <summary>
        /// Maps the vehicle need to Unknown, One or Several. For loading types the answer depends
        /// on the transport method and on CurrentPhase, not on the phase passed in.
        /// </summary>
        public AmountEnum GetVehiclesNeededAsEnum(byte activityPhase)
        {
            if (TheActivity.Type == ActivityTypeEnum.Loading || TheActivity.Type == ActivityTypeEnum.LoadingTransport)
            {
                if (GetVehiclesNeededAsNumber(CurrentPhase) == 0 || LTStatus.CurrentTransportRock == null)
                { return AmountEnum.Unknown; }
                int alternative = LTStatus.TransportAlternative;
                if (alternative < 0)
                { return AmountEnum.Unknown; }
                switch (TheActivity.LTInfo[alternative, LTStatus.CurrentTransportRock.RockType].TransportMethod)
                {
                    case TransportMethodEnum.ConveyorBelt:
                        if (!TheActivity.CanSeveralMastersWorkWithActivity)
                        { return AmountEnum.One; }
                        return AmountEnum.Several;
                    case TransportMethodEnum.Loader2Truck:
                    case TransportMethodEnum.Truck:
                        return AmountEnum.Several;
                    case TransportMethodEnum.Manual:
                        return AmountEnum.Several;
                    default:
                        return AmountEnum.One;
                }
            }
            int vehiclesNeeded = GetVehiclesNeededAsNumber(activityPhase);
            // -1 and counts above 1 become Several, 1 becomes One, and 0 becomes Unknown. For
            // example, Shotcreting in phase 1 gives 2, which is Several.
            if (vehiclesNeeded == -1 || vehiclesNeeded > 1)
            { return AmountEnum.Several; }
            if (vehiclesNeeded != 0)
            { return AmountEnum.One; }
            return AmountEnum.Unknown;
        }

        /// <summary>
        /// Checks whether a location can receive this rock for an alternative: first availability,
        /// then the mine-area rule, then the rule of the destination type. For a second alternative
        /// with a fixed location, the destination of the first alternative must also accept the
        /// rock towards this location.
        /// </summary>
        public TransportDestinationStatus CanLocationBeDestination(MineLocation loc, int alternative, RockInfo rock, LoadingTransportInfo ltInfo, int area, WorkAreaTypeEnum workAreaType)
        {
            if (!loc.AvailableToRecieveRock)
            { return TransportDestinationStatus.NotAvailableToRecieveRock; }
            if (!Simulator.Instance.IsDestinationMineAreaValid(loc.Area, area, ltInfo))
            { return TransportDestinationStatus.LocationIsNotAvailableDueToMineAreaRule; }
            LoadingTransportInfo lt = TheActivity.LTInfo[alternative, rock.RockType];
            // A fixed location type with no configured ID can never be routed.
            if (lt.TransportDestinationType == DestinationEnum.Location && lt.TransportDestinationID == Guid.Empty)
            { return TransportDestinationStatus.RouteNotFound; }

            switch (lt.TransportDestinationType)
            {
                case DestinationEnum.Location:
                    if (alternative == 1)
                    {
                        MineLocation firstDestination = null;
                        if (LTStatus.CurrentTransportRock != null && LTStatus.TransportAlternative == 0)
                        { firstDestination = LTStatus.TransportDestinations[LTStatus.TransportAlternative, (int)LTStatus.CurrentTransportRock.RockType]; }
                        if (firstDestination != null)
                        {
                            TransportDestinationStatus firstStatus = firstDestination.CanRecieveRock(rock, area, loc.ID, workAreaType);
                            if (firstStatus != TransportDestinationStatus.OK)
                            { return firstStatus; }
                        }
                    }
                    // A location other than the configured one is reported as
                    // MineAreaForSourceIsInvalid, which SetTransportLoc logs with distance
                    // Double.MaxValue.
                    if (loc.ID != lt.TransportDestinationID)
                    { return TransportDestinationStatus.MineAreaForSourceIsInvalid; }
                    return TransportDestinationStatus.OK;
                case DestinationEnum.ClosestBay:
                case DestinationEnum.Undefined:
                    return TransportDestinationStatus.RouteNotFound;
                case DestinationEnum.FutureClosestRecipient:
                    if (loc.Type == BaseLocation.LocationTypeEnum.Recipient && loc.CanRecieveRock(rock, area, Guid.Empty, workAreaType) == TransportDestinationStatus.OK)
                    { return TransportDestinationStatus.OK; }
                    return TransportDestinationStatus.RouteNotFound;
                case DestinationEnum.FutureClosestLoadingBay:
                    // For a TTP, its end location is checked instead of the TTP itself.
                    if (loc.Type == BaseLocation.LocationTypeEnum.Recipient || (loc.Type == BaseLocation.LocationTypeEnum.TTP && ((TopTransferPass)loc).EndLocation.Type == BaseLocation.LocationTypeEnum.Recipient))
                    { return TransportDestinationStatus.OK; }
                    return TransportDestinationStatus.RouteNotFound;
                case DestinationEnum.ClosestLoadingBay:
                    return loc.CanRecieveRock(rock, area, Guid.Empty, workAreaType);
                case DestinationEnum.FutureClosestBay:
                    if ((loc.Type == BaseLocation.LocationTypeEnum.LoadingBay || loc.Type == BaseLocation.LocationTypeEnum.TTP) && loc.CanRecieveRock(rock, area, Guid.Empty, workAreaType) == TransportDestinationStatus.OK)
                    { return TransportDestinationStatus.OK; }
                    return TransportDestinationStatus.RouteNotFound;
            }
            // Types with no case here, such as the cycle-based ones, end in this exception.
            throw new System.Exception("Invalid destination type!");
        }

        /// <summary>
        /// Only plain Loading looks at the transport method: conveyor and truck need one master and
        /// manual needs none. A missing rock becomes NotDefined and a missing alternative becomes 0
        /// for the lookup.
        /// </summary>
        public int MasterVehiclesNeeded
        {
            get
            {
                switch (TheActivity.Type)
                {
                    case ActivityTypeEnum.Loading:
                        RockTypeEnum rType = RockTypeEnum.NotDefined;
                        if (LTStatus.CurrentTransportRock != null)
                        {
                            rType = LTStatus.CurrentTransportRock.RockType;
                        }
                        int alternative = LTStatus.TransportAlternative;
                        if (alternative < 0)
                        { alternative = 0; }
                        switch (TheActivity.LTInfo[alternative, rType].TransportMethod)
                        {
                            case TransportMethodEnum.ConveyorBelt:
                                return 1;
                            case TransportMethodEnum.Truck:
                                return 1;
                            case TransportMethodEnum.Manual:
                                return 0;
                            default:
                                return m_MasterVehiclesNeeded;
                        }
                    default:
                        return m_MasterVehiclesNeeded;
                }
            }
        }

        /// <summary>
        /// For truck and manual loading, the stored per-master need is multiplied by the number of
        /// working masters, with at least one master counted; a stored 0 means one slave. For
        /// example, a need of 3 with 2 masters working gives 6, and with no master working gives 3.
        /// </summary>
        public int SlaveVehiclesNeeded
        {
            get
            {
                switch (TheActivity.Type)
                {
                    case ActivityTypeEnum.Loading:
                    case ActivityTypeEnum.LoadingTransport:
                        RockTypeEnum rType = RockTypeEnum.NotDefined;
                        if (LTStatus.CurrentTransportRock != null)
                        { rType = LTStatus.CurrentTransportRock.RockType; }
                        int alternative = LTStatus.TransportAlternative;
                        if (alternative < 0)
                        { alternative = 0; }
                        switch (TheActivity.LTInfo[alternative, rType].TransportMethod)
                        {
                            case TransportMethodEnum.ConveyorBelt:
                                return 0;
                            case TransportMethodEnum.Loader2Truck:
                            case TransportMethodEnum.Truck:
                                if (m_SlaveVehiclesNeeded[alternative, (int)rType] == 0)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return ((MasterVehiclesWorking == 0) ? 1 : MasterVehiclesWorking) * m_SlaveVehiclesNeeded[alternative, (int)rType];
                                }
                            case TransportMethodEnum.Manual:
                                // If no count was calculated for this rock type since the last
                                // destination change, the stored value is zeroed, so the need
                                // falls back to one slave.
                                if ((SlaveVehiclesCalculated & (byte)(1 << (int)rType)) == 0)
                                {
                                    m_SlaveVehiclesNeeded[alternative, (int)rType] = 0;
                                }
                                if (m_SlaveVehiclesNeeded[alternative, (int)rType] == 0)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return ((MasterVehiclesWorking == 0) ? 1 : MasterVehiclesWorking) * m_SlaveVehiclesNeeded[alternative, (int)rType];
                                }
                            default:
                                return m_SlaveVehiclesNeeded[0, 0];
                        }
                    default:
                        return m_SlaveVehiclesNeeded[0, 0];
                }
            }
        }

        public virtual bool CanThisBeDone
        {
            get { return true; }
        }

		public int Performers
        {
            get
            {
                if (PerformedBy != null)
                { return PerformedBy.Count; }
                else return 0;
            }
        }
        /// <summary>
        /// Reads and writes the alternative in LTStatus, so it needs LTStatus to exist.
        /// </summary>
        public int CurrentTransportAlternative { get { return LTStatus.TransportAlternative; } set { LTStatus.TransportAlternative = value; } }

        public DestinationEnum CurrentDestinationTypeID { get { if (CurrentTransportAlternative >= 0 && LTStatus.CurrentTransportRock != null) { return TheActivity.LTInfo[CurrentTransportAlternative, LTStatus.CurrentTransportRock.RockType].TransportDestinationType; } else { return DestinationEnum.Undefined; } } }
        /// <summary>
        /// Reachability is tracked only for fixed Location destinations. Other cases read as
        /// reachable, and setting them has no effect.
        /// </summary>
        public bool CurrentTransportDestinationReachable
        {
            get
            {
                if (CurrentTransportAlternative >= 0 && LTStatus.CurrentTransportRock != null)
                {
                    switch (CurrentDestinationTypeID)
                    {
                        case DestinationEnum.Location:
                            return LTStatus.TransportDestinationReachable[CurrentTransportAlternative, (int)LTStatus.CurrentTransportRock.RockType];
                    }
                }
                return true;
            }
            set
            {
                if (CurrentTransportAlternative >= 0 && LTStatus.CurrentTransportRock != null)
                {
                    switch (CurrentDestinationTypeID)
                    {
                        case DestinationEnum.Location:
                            LTStatus.TransportDestinationReachable[CurrentTransportAlternative, (int)LTStatus.CurrentTransportRock.RockType] = value;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Needs a current transport rock and an active alternative; it does no checks of its own.
        /// </summary>
        public LoadingTransportInfo CurrentLoadingTransportInfo { get { return TheActivity.LTInfo[CurrentTransportAlternative, LTStatus.CurrentTransportRock.RockType]; } }

        public TransportMethodEnum CurrentTransportMethod
        {
            get
            {
                if (LTStatus.CurrentTransportRock == null)
                { return TransportMethodEnum.Undefined; }
                int alternative = LTStatus.TransportAlternative;
                if (alternative < 0)
                { return TransportMethodEnum.Undefined; }
                return TheActivity.LTInfo[alternative, LTStatus.CurrentTransportRock.RockType].TransportMethod;
            }
        }

        /// <summary>
        /// Counts a vehicle that is heading for the activity, with the same LH/TH/LHD mapping as
        /// StartVehicleWork. Only slave reservations stamp a time.
        /// </summary>
        public void ReserveVehicleToWork(ObjectTypeEnum objectType)
        {
            if (objectType == ObjectTypeEnum.LH)
            {
                if (MasterVehiclesReserved > 0 && !TheActivity.CanSeveralMastersWorkWithActivity)
                {
                    throw new Exception(String.Format("A master vehicle is already reserved at activity!"));
                }
            }

            if (objectType == ObjectTypeEnum.LH || objectType == ObjectTypeEnum.LHD)
            {
                MasterVehiclesReserved++;
            }
            if (objectType == ObjectTypeEnum.TH || objectType == ObjectTypeEnum.LHD)
            {
                if (SlaveVehiclesReserved == 0)
                { tttSlaveReserved = Simulator.Instance.CurrentSimulationTime; }
                SlaveVehiclesReserved++;
            }
        }

        /// <summary>
        /// Reverses ReserveVehicleToWork and throws when a reservation count drops below zero.
        /// </summary>
        public void RemoveReservedVehicleFromWork(ObjectTypeEnum objectType)
        {
            if (objectType == ObjectTypeEnum.LH || objectType == ObjectTypeEnum.LHD)
            {
                if (--MasterVehiclesReserved < 0)
                {
                    throw new Exception("Cannot stop working at an activity which hasn't been started yet!");
                }
            }
            if (objectType == ObjectTypeEnum.TH || objectType == ObjectTypeEnum.LHD)
            {
                if (--SlaveVehiclesReserved < 0)
                {
                    throw new Exception("Cannot stop working at an activity which hasn't been started yet!");
                }
                if (SlaveVehiclesReserved == 0)
                { tttSlaveReserved = -1; }
            }
        }

        public int TotalMasterVehiclesWorkingAtLocation
        {
            get
            { return MasterVehiclesReserved + MasterVehiclesWorking; }
        }
        public int TotalSlaveVehiclesWorkingAtLocation
        {
            get
            { return SlaveVehiclesReserved + SlaveVehiclesWorking; }
        }
        /// <summary>
        /// A master is refused when any master works or is reserved and several are not allowed. A
        /// slave is refused when working plus reserved slaves already meet SlaveVehiclesNeeded; for
        /// example, need 2 with one working and one reserved is refused. Both checks are skipped
        /// when several masters are allowed.
        /// </summary>
        public bool CanMasterSlaveWorkHere(ObjectTypeEnum objectType)
        {
            if (objectType == ObjectTypeEnum.LH || objectType == ObjectTypeEnum.LHD)
            {
                if (TotalMasterVehiclesWorkingAtLocation > 0 && !TheActivity.CanSeveralMastersWorkWithActivity)
                { return false; }

            }
            if (objectType == ObjectTypeEnum.TH || objectType == ObjectTypeEnum.LHD)
            {

                if (TotalSlaveVehiclesWorkingAtLocation >= SlaveVehiclesNeeded && !TheActivity.CanSeveralMastersWorkWithActivity)
                { return false; }
            }
            return true;
        }

        /// <summary>
        /// Marks the phase done without advancing the phase or finishing the activity.
        /// </summary>
        public void ForceDone()
        {
            phaseDone = true;
        }

        /// <summary>
        /// Returns elapsed time since TimeStarted minus ExtraTime while the activity is in its
        /// waiting phase, else -1. For example, started at 100 with ExtraTime 30 gives -10 at time
        /// 120 and 10 at time 140.
        /// </summary>
        public double GetRemainingCureOrVentilationTime()
        {
            double remainingTime = -1;
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.CharmingDrilling:
                    if(CurrentPhase == 3 && TimeStarted >= 0)
                    { remainingTime = Simulator.Instance.CurrentSimulationTime - TimeStarted - TheActivity.ExtraTime; }
                    break;
                case ActivityTypeEnum.Shotcreting:
                    if (CurrentPhase == 2)
                    {
                        remainingTime = Simulator.Instance.CurrentSimulationTime - TimeStarted - TheActivity.ExtraTime;
                    }
                    break;
                case ActivityTypeEnum.APAD:
                    if (CurrentPhase == 3 && TheActivity.ExtraTime > 0)
                    { remainingTime = Simulator.Instance.CurrentSimulationTime - TimeStarted - TheActivity.ExtraTime; }
                    break;
                case ActivityTypeEnum.Cure:
                    if (CurrentPhase == 2 && TheActivity.ExtraTime > 0)
                    { remainingTime = Simulator.Instance.CurrentSimulationTime - TimeStarted - TheActivity.ExtraTime; }
                    break;
                case ActivityTypeEnum.Loading:
                    break;
            }
            return remainingTime;
            }

        /// <summary>
        /// Draws a time from the activity distribution and, unless the activity runs once per
        /// round, multiplies it by the length to do this round; it then scales for progress already
        /// made. The first result is cached until the round resets, so later calls ignore both
        /// arguments.
        /// </summary>
        public double GetTimeToPerformActivity(Guid faceProfileID, int activityProgress)
        {
               if (PrecalculatedPerformanceTimeForNonVehicleTask != -1)
               {
                   return PrecalculatedPerformanceTimeForNonVehicleTask;
               }

               double timeToPerformActivity = 0;
               timeToPerformActivity = GetTime(faceProfileID);

               if (TheActivity.ActivityTimeBasis != Activity.ActivityTimeTypeEnum.ActivityPerformedOncePerActivityRound)
               {
                   double ActivityDrillLength = 0;
                   switch (TheActivity.Type)
                   {
                       case ActivityTypeEnum.LongHoleDrilling:
                           ActivityDrillLength = CurrentDrillLengthWithoutVehicle;
                           break;
                       default:
                           // The length is the uncounted accumulated length when DoFullLength is
                           // set, else the override, else one interval.
                           if (DoFullLength)
                           { ActivityDrillLength = AccumulatedDrillLength - LastDoneAtAccumulatedLength; }
                           else if (OverrideMetersToDo >= 0)
                           { ActivityDrillLength = OverrideMetersToDo; }
                           else
                           { ActivityDrillLength = TheActivity.Interval; }
                           break;
                   }
                   timeToPerformActivity *= ActivityDrillLength;
               }

            if (activityProgress > 0)
            {
                // Progress is a percentage. For example, 2 per meter times 4 meters is 8, and 25
                // percent progress leaves 8 * 75 / 100 = 6.
                timeToPerformActivity = timeToPerformActivity * (100 - activityProgress) / 100d;
            }
            // A negative drawn time or a progress above 100 is clamped to 0.
            if (timeToPerformActivity < 0)
            {
                timeToPerformActivity = 0;
            }
            PrecalculatedPerformanceTimeForNonVehicleTask = timeToPerformActivity;
            return timeToPerformActivity;
        }

        /// <summary>
        /// Returns another performer's ID. FirstOrDefault yields Guid.Empty when no other ID
        /// exists, which matches the result when PerformedBy is null.
        /// </summary>
        public Guid GetFirstPerformerExceptOne(Guid notThisID)
        {
            try
            {
                if (PerformedBy != null)
                {
                    return PerformedBy.FirstOrDefault(o => o != notThisID);
                }
            }
            catch (Exception)
            {
            }
            return Guid.Empty;
        }


        /// <summary>
        /// Overrides the computed round length, but only after the activity has finished.
        /// </summary>
        public void SetReportedDoneMetersForCurrentRound(double metersDoneInCurrentRound)
        {
            if (m_ActivityFinished == true)
            {
                DoneLengthThisRoundForFinishedActivity = metersDoneInCurrentRound;
            }
        }

        /// <summary>
        /// Two statuses count as equal when they have the same activity type, type ID and round
        /// count; the phase and the lengths are not compared.
        /// </summary>
        public bool IsEqual(ActivityStatus as2)
        {
            return (as2 != null && TheActivity.Type == as2.TheActivity.Type &&
                TheActivity.ActivityTypeID == as2.TheActivity.ActivityTypeID && DoneRounds == as2.DoneRounds);
        }
        

        public bool IsParallelAndActive
        {
            get { return ParallelInfo != null && ParallelInfo.Active; }
        }

        /// <summary>
        /// Clears both the loader checkpoint cache and the transport cache in LTStatus. LTStatus
        /// must exist.
        /// </summary>
        public void ClearCachedTransportInfo()
        {
            if (loaderCheckpointList != null)
                loaderCheckpointList.Clear();
            LTStatus.ClearCachedTransportInfo();
        }

        #region Private methods
        /// <summary>
        /// When the destination loads trucks and this activity sends by conveyor using the
        /// destination's truck haul settings, it sets the loader checkpoint as the last location
        /// shared by two paths: the route to the truck load place and the direct route to the
        /// destination. In every other case the checkpoint is null.
        /// </summary>
        private void CheckAndSetCheckpointForTruckLoading(MineLocation source, MineLocation dest)
        {
            // Conditions for typical truck load
            if (dest != null &&
                dest.CurrentActivityStatus != null &&
                dest.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Loading &&
                dest.CurrentActivityStatus.CurrentTransportMethod == TransportMethodEnum.Truck &&
                dest.CurrentActivityStatus.CurrentLoadingTransportInfo.LoaderToTruckWorkMode != LoaderToTruckWorkModeEnum.NoLoading &&
                this.CurrentLoadingTransportInfo.TransportMethod == TransportMethodEnum.ConveyorBelt &&
                this.CurrentLoadingTransportInfo.DoUseDestinationTruckHaulSettings) // ==> Typical truck load settings
            {
                // Check checkpoint in cache list
                if (loaderCheckpointList != null && loaderCheckpointList.ContainsKey(dest.ID))
                {
                    // A cached checkpoint, which cannot be null, is reused without routing again.
                    this.LTStatus.LoaderCheckpoint = loaderCheckpointList[dest.ID];
                    return;
                }
                else if (loaderCheckpointList == null)
                {
                    loaderCheckpointList = new Dictionary<Guid, BaseLocation>();
                }

                // Find route section between source and destination
                MineSection sectionRoute = Simulator.Instance.Layout.FindWithCreateRouteBetween(source, dest.TruckLoadLocationForLoadingAndTransport, true);

                // If path available
                if (sectionRoute != null)
                {
                    // Find route directly from source to destination
                    MineSection sectionDirect = source.FindSection(dest, true, true); // Try to find direct route

                    if (sectionDirect == null) // If none, find route
                    {
                        sectionDirect = Simulator.Instance.Layout.FindWithCreateRouteBetween(source, dest, true);
                    }

                    // Get active locations
                    List<Guid> locationsViaRoute = new List<Guid>();
                    List<Guid> locationsViaBay = new List<Guid>();

                    // Route method
                    locationsViaRoute.AddRange(sectionRoute.Route.GetLocationIDs());
                    // Route IDs are reversed when the section starts at the other end, so both
                    // lists run from the source outwards.
                    if(sectionRoute.StartLoc != source)
                    { 
                        locationsViaRoute.Reverse();
                    }
                    locationsViaRoute.Add(dest.ID);

                    // Bay method
                    locationsViaBay.AddRange(sectionDirect.Route.GetLocationIDs());
                    if (sectionDirect.StartLoc != source) 
                    { 
                        locationsViaBay.Reverse();
                    }
                    locationsViaBay.Add(dest.TruckLoadLocationForLoadingAndTransport.ID);

                    // Find common location that should be checkpoint (should be last)
                    Guid checkpoint = locationsViaBay.Intersect(locationsViaRoute).LastOrDefault();

                    // With no shared location, the source itself becomes the checkpoint.
                    if (checkpoint == Guid.Empty)
                    {
                        checkpoint = source.ID;
                    }

                    // Set found checkpoint
                    this.LTStatus.LoaderCheckpoint = Simulator.Instance.Layout.FindLocation(checkpoint);
                    // Only successful lookups are cached, so a destination with no path is tried
                    // again on the next call.
                    loaderCheckpointList.Add(dest.ID, this.LTStatus.LoaderCheckpoint);
                }
                else
                {
                    this.LTStatus.LoaderCheckpoint = null;
                }
            }
            else
            {
                this.LTStatus.LoaderCheckpoint = null;
            }
        }

        /// <summary>
        /// Finds the destination for one alternative by its destination type. Closest-type searches
        /// go to the layout; a fixed location is resolved, checked for rock acceptance and routed.
        /// foundStatus reports how the result was found, and testedDestinations collects what was
        /// checked.
        /// </summary>
        private MineLocation GetTransportLoc(RockInfo rock, MineLocation sourceLoc, int alternative, MineLocation onlyThisLoc, LoadingTransportInfo ltInfo, bool transportMustBePossible, out TransportDestinationFoundStatusEnum foundStatus, ref DestinationInfoList testedDestinations)
        {
            LoadingTransportInfo lt = TheActivity.LTInfo[alternative, rock.RockType];
            // This status is used for the early return when a fixed location has no configured ID.
            foundStatus = TransportDestinationFoundStatusEnum.FoundWithOtherLocation;
            if (lt.TransportDestinationType == DestinationEnum.Location && lt.TransportDestinationID == Guid.Empty)
            { return null; }

            MineLayout layout = Simulator.Instance.Layout;
            foundStatus = TransportDestinationFoundStatusEnum.FoundAndAssigned;

            int index = -1;
            FoundLocationInfo fli = null;

            switch (lt.TransportDestinationType)
            {
                case DestinationEnum.ClosestBay:
                    MineLocation locCB = null;
                    fli = layout.FindClosestLocation(sourceLoc, DestinationEnum.ClosestBay, lt, rock, sourceLoc.Area, transportMustBePossible, alternative, null, ref testedDestinations);
                    locCB = (MineLocation)fli.FoundLocation;
                    foundStatus = fli.FoundStatus;
                    return locCB;
                case DestinationEnum.FutureClosestRecipient:
                    MineLocation locFCR = null;
                    fli = layout.FindClosestLocation(sourceLoc, DestinationEnum.FutureClosestRecipient, lt, rock, sourceLoc.Area, transportMustBePossible, alternative, null, ref testedDestinations);
                    locFCR = (MineLocation)fli.FoundLocation;
                    foundStatus = fli.FoundStatus;
                    return locFCR;
                case DestinationEnum.FutureClosestLoadingBay:
                    MineLocation locFCLB = null;
                    fli = layout.FindClosestLocation(sourceLoc, DestinationEnum.FutureClosestLoadingBay, lt, rock, sourceLoc.Area, transportMustBePossible, alternative, null, ref testedDestinations);
                    locFCLB = (MineLocation)fli.FoundLocation;
                    foundStatus = fli.FoundStatus;
                    return locFCLB;
                case DestinationEnum.ClosestLoadingBay:
                    MineLocation locCLB = null;
                    fli = layout.FindClosestLocation(sourceLoc, DestinationEnum.ClosestLoadingBay, lt, rock, sourceLoc.Area, transportMustBePossible, alternative, null, ref testedDestinations);
                    locCLB = (MineLocation)fli.FoundLocation;
                    foundStatus = fli.FoundStatus;
                    // A required destination that is not the closest one is inserted just after
                    // the closest one, with the same distance, so callers still see it as a
                    // candidate.
                    if (onlyThisLoc != null && locCLB != null && onlyThisLoc != locCLB)
                    {
                        index = testedDestinations.FindIndex(locCLB.ID);
                        if (testedDestinations.FindIndex(onlyThisLoc.ID) < 0)
                        {
                            testedDestinations.Insert(index + 1, new DestinationInfo(onlyThisLoc, rock.RockType, alternative, testedDestinations[index].Distance));
                        }
                    }
                    return locCLB;
                case DestinationEnum.FutureClosestBay:
                    MineLocation locFCB = null;
                    fli = layout.FindClosestLocation(sourceLoc, DestinationEnum.FutureClosestBay, lt, rock, sourceLoc.Area, transportMustBePossible, alternative, null, ref testedDestinations);
                    locFCB = (MineLocation)fli.FoundLocation;
                    foundStatus = fli.FoundStatus;
                    if (onlyThisLoc != null && locFCB != null && onlyThisLoc != locFCB)
                    {
                        index = testedDestinations.FindIndex(locFCB.ID);
                        if (testedDestinations.FindIndex(onlyThisLoc.ID) < 0)
                        {
                            testedDestinations.Insert(index + 1, new DestinationInfo(onlyThisLoc, rock.RockType, alternative, testedDestinations[index].Distance));
                        }
                    }
                    return locFCB;
                case DestinationEnum.NextInMineCycle:
                case DestinationEnum.OppositeCycle:
                case DestinationEnum.SameCycle:
                    break;
                case DestinationEnum.Location:
                    if (lt.TransportDestinationID == Guid.Empty)
                    { return null; }
                    // The configured location is looked up once and then kept in LTStatus for
                    // later calls.
                    if (LTStatus.TransportDestinations[alternative, (int)rock.RockType] == null)
                    {
                        LTStatus.TransportDestinations[alternative, (int)rock.RockType] = (MineLocation)layout.FindLocation(lt.TransportDestinationID);
                    }

                    MineSection ms = null;
                    // The entry is added to testedDestinations as not tested and updated in place
                    // as the checks go on.
                    DestinationInfo tmpDI = new DestinationInfo(LTStatus.TransportDestinations[alternative, (int)rock.RockType], 0, rock.RockType, alternative, DestinationInfo.StateEnum.NotTested);
                    tmpDI.DestinationInfoType = DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance;
                    if (testedDestinations == null)
                    { testedDestinations = new DestinationInfoList(); }
                    testedDestinations.Add(tmpDI);
                    TransportDestinationStatus status = LTStatus.TransportDestinations[alternative, (int)rock.RockType].CanRecieveRock(rock, sourceLoc.Area, Guid.Empty, sourceLoc.WorkAreaType);
			        if (status == TransportDestinationStatus.OK)
			        {
				        ms = layout.FindWithCreateRouteBetween(sourceLoc, LTStatus.TransportDestinations[alternative, (int)rock.RockType], transportMustBePossible);
				        if (ms == null)
                        {
                            foundStatus = TransportDestinationFoundStatusEnum.FoundWithOtherLocation;
                            tmpDI.SetState(rock.RockType, alternative, DestinationInfo.StateEnum.TestedAndNotOK);
                            if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation) { tmpDI.TransportStatus = TransportDestinationStatus.RouteNotFound; }
                            // With no route, the location is still returned when transport is
                            // always allowed; otherwise the method falls through to null.
                            if (LTStatus.AllowTransportAlways) { return tmpDI.Destination; }
                        }
				        else
                        {
                            tmpDI.Distance = ms.Distance;
                            tmpDI.DestinationInfoType = DestinationInfo.DestinationInfoTypeEnum.KnownDistance;
                            tmpDI.SetState(rock.RockType, alternative, DestinationInfo.StateEnum.TestedAndOK);
                            if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation) { tmpDI.TransportStatus = TransportDestinationStatus.OK; }
                            return tmpDI.Destination; 
                        }
			        }
			        else
                    {
                        foundStatus = TransportDestinationFoundStatusEnum.FoundWithOtherLocation;
                        tmpDI.SetState(rock.RockType, alternative, DestinationInfo.StateEnum.TestedAndNotOK); 
                        if(Simulator.Instance.Settings.CollectTransportAnalyzeInformation) { tmpDI.TransportStatus = status; } 
                    }
                    break;
                case DestinationEnum.Undefined:
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when the activity has no time distribution. Otherwise it draws the next value,
        /// keyed by face profile when the distribution uses profiles and by Guid.Empty when it does
        /// not.
        /// </summary>
        private double GetTime(Guid faceProfileID)
        {
            if (TheActivity.ActivityTimes == null)
            {
                return 0;
            }

            double time = -1;

            if(TheActivity.ActivityTimes.UseFaceProfiles)
            {                          
                time = DistributionStatus.GetNextValue(TheActivity.ActivityTimes, faceProfileID);
            }
            else
            {             
                time = DistributionStatus.GetNextValue(TheActivity.ActivityTimes, Guid.Empty);
            }

            return time;
        }
        #endregion
    }
}
