/*
 * Holds the simulation's vehicle processes as a list and answers queries over them. It finds which
 * vehicles are at a location or on a track section and which are free, sums the load capacity
 * other vehicles at a location still have, and checks whether another vehicle could take over
 * work. Reservation is delegated by building a VehicleList of the underlying vehicles. Some
 * queries also act: GetVehiclesOnSection transfers idle vehicles found at the section's ends, and
 * PauseAllWorkInArea pauses or stops work and then releases location locks. A static dictionary
 * groups vehicles by activity type and is emptied by Reset, not by Clear.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	public class VehicleListProcess: List<MineVehicleProcess>
	{
		private int generalAvailability = 100;
		public int GeneralAvailability
		{
			get
			{
				return generalAvailability;
			}
			set
			{
				// Limited to 1–100 percent; 0 is rejected as well as values above 100.
				if ((value < 1) ||
					(value > 100)
				   )
					throw new Exception(String.Format("General availability must be between 1 and 100%!"));
				else
					generalAvailability = value;
			}
		}


        public bool MicroAvailabilitiesEnabled = false;


		/// <summary>
		/// For easier calculations of vehicles for each type
		/// </summary>
		static public Dictionary<ActivityTypeEnum, List<MineVehicleProcess>> VehiclesPerActivityType
			= new Dictionary<ActivityTypeEnum, List<MineVehicleProcess>>();

		#region Methods

        public void Clear()
		{
           // Hides List.Clear and clears only the list; the static per-type dictionary is left to
           // Reset.
           base.Clear();
		}

		public int Add(MineVehicleProcess value)
		{
			base.Add(value);
			// Returns the index of the added vehicle, which is the last position, for example 0
			// for the first vehicle.
			return Count - 1;
		}




    /// <summary>
    /// Vehicles on locations atm. Used only for DFD at the moment.
    /// </summary>
    /// <param name="loc"></param>
    /// <returns></returns>
		public List<MineVehicleProcess> GetVehiclesOnLocation(BaseLocation loc)
		{
			List<MineVehicleProcess> vehicles = new List<MineVehicleProcess>();
			foreach (MineVehicleProcess mv in this)
			{
				// Matches by reference on CurrentLocation; vehicles with no current location are
				// skipped.
				if ((mv.CurrentLocation != null)
					&& (mv.CurrentLocation == loc))
					vehicles.Add(mv);
			}
			return vehicles;
		}


    /// <summary>
    /// Vehicles on sections atm. An extra function is here beause the vehicles should be 
    /// sorted in the order they are ment to appear on the section (a section is a single track)
    /// </summary>
    /// <param name="sec"></param>
    /// <param name="fromLocID"></param>
    /// <param name="dontCountLocID"></param>
    /// <param name="vehicles"></param>
    /// <returns></returns>
		public int GetVehiclesOnSection(MineSection sec, Guid fromLocID, Guid dontCountLocID, out List<MineVehicleProcess> vehicles)
		{

            // The section's two ends. With no start given, station 0 is the start and station 1
            // the other end. With a start given, the other end is station 1 when the start is
            // station 0, and station 0 otherwise.
            Guid otherID = Guid.Empty;
            Guid fromID = Guid.Empty;

            int count = 0;
            vehicles = new List<MineVehicleProcess>();
            if (fromLocID == Guid.Empty)
            {
                fromID = sec.ConnectedStations[0];
                otherID = sec.ConnectedStations[1];
            }
            else
            {
                otherID = (fromLocID == sec.ConnectedStations[0]) ? sec.ConnectedStations[1] : sec.ConnectedStations[0];
                fromID = fromLocID;
            }
            
            foreach (MineVehicleProcess mv in this)
			{
                if (mv.CurrentLocation != null)
                {
                    // A vehicle whose current and next location are the same object stands at a
                    // location. At either end it is counted only when no start was given, it is
                    // not queuing and its location is not dontCountLocID. It then skips the moving
                    // check below.
                    if (mv.CurrentLocation == mv.NextLocation)
                    {
                        if (mv.CurrentLocation.ID == fromID || mv.CurrentLocation.ID == otherID)
                        {
                            if (mv.SubState != VehicleSubStateEnum.Queing && fromLocID == Guid.Empty && dontCountLocID != mv.CurrentLocation.ID)
                            {
                                // Matching vehicles that are not travelling are not counted but
                                // transferred to their current location, so this query changes
                                // vehicle state.
                                if (mv.IsTravelling)
                                {
                                    vehicles.Add(mv);
                                    ++count;
                                }
                                else
                                    mv.Transfer(mv.CurrentLocation);
                            }
                            continue; 
                        }
                    }
                    // Vehicles moving between the two ends count when they are not queuing. With a
                    // start given, only those heading for the other end count; for example, with
                    // start A on section A–B, a vehicle going A→B counts and one going B→A does
                    // not.
                    if (mv.CurrentLocation != null)
                    {
                        if (mv.CurrentLocation.ID == fromID || mv.CurrentLocation.ID == otherID)
                        {
                            if (mv.NextLocation.ID == otherID || (mv.NextLocation.ID == fromID ))
                            {
                                if (mv.SubState != VehicleSubStateEnum.Queing)
                                {
                                    if (fromLocID == Guid.Empty || mv.NextLocation.ID == otherID)
                                    {
                                        if (mv.IsTravelling)
                                        {
                                            vehicles.Add(mv);
                                            ++count;
                                        }
                                        else mv.Transfer(mv.CurrentLocation);
                                    }
                                }
                            }
                        }
                    }
                }

			}
			// Always equals the number of vehicles added to the out list.
			return count;
		}

		public void Reset()
		{
           // Only empties the static per-type dictionary; the vehicle list itself is kept.
           VehiclesPerActivityType.Clear();
		}

		public MineVehicleProcess FindVehicle(Guid id)
		{
			int i = 0;
			// Linear search by ID that stops at the first match; returns null when no vehicle has
			// the ID.
			for (; (i < Count) && (this[i].ID != id); ++i)
			{
			}
			if (i < Count)
				return this[i];
			else
				return null;

		}

		/// <summary>
		/// Reserves vehicles for the location through the vehicles' own reservation; returns the count reserved.
		/// </summary>
		public int ReserveVehicle(ActivityTypeEnum type, ObjectTypeEnum master, MineLocation loc, bool mustBeFree, int count, bool forceIfPossible, bool checkOnly, ref bool force, ref List<MineVehicle> reservedVehicles)
		{
			// A new VehicleList is filled with each process's vehicle on every call, so the
			// reservation rules live in VehicleList and the ref arguments are passed straight
			// through to it.
			VehicleList vehicles = new VehicleList();
			foreach (MineVehicleProcess v in this)
				vehicles.Add(v.TheVehicle);
			return vehicles.ReserveVehicle(type, master, loc, mustBeFree, count, forceIfPossible, checkOnly, ref force, ref reservedVehicles);
		}

		public List<MineVehicleProcess> FindVehicles(MineVehicle.VehicleTypeEnum type)
		{
			List<MineVehicleProcess> lst = new List<MineVehicleProcess>();
			for (int i = 0; i < Count; i++)
			{
				if (((MineVehicleProcess)this[i]).TheVehicle.Type == type)
					lst.Add((MineVehicleProcess)this[i]);
			}
			// Returns null rather than an empty list when no vehicle has the type, so callers must
			// check for null.
			if (lst.Count > 0) return lst;
			else return null;

		}

		/// <summary>
		/// Hides the base indexer with the same behaviour; out-of-range indexes throw as in List.
		/// </summary>
		new public MineVehicleProcess this[int index]
		{
			get { return base[index]; }
			set { base[index] = value;}
		}

		/// <summary>
		/// Sums the load still left, for the given fill factor, of other vehicles of the same type
		/// assigned to this location. Only vehicles heading to it, at it, or in an unknown phase
		/// count, and the asking vehicle is excluded. For example, two other trucks with 10 and 15
		/// left give 25; types other than loader, truck and train add nothing.
		/// </summary>
		public long GetFreeCapacity4VehiclesAtLocation(MineLocation loc, MineVehicleProcess askingVehicle,
            MineVehicle.VehicleTypeEnum type, int fillFactor)
		{
			long capacity = 0;
			MineVehicleProcess next;
			for (int i = 0; i < this.Count; ++i)
			{
				next = this[i];
				if (next.WorkLocation != null && 
					next.WorkLocation.Loc == loc &&
                    next.IsCurrentlyWorking)
				{
					if (next.WorkPhase == MineVehicleProcess.WorkPhaseEnum.AtWorkLoc ||
						next.WorkPhase == MineVehicleProcess.WorkPhaseEnum.TowardsWorkLoc ||
						next.WorkPhase == MineVehicleProcess.WorkPhaseEnum.Unknown
						)
					{
						if (next != askingVehicle && next.TheVehicle.Type == type)
						{
							switch (type)
							{
								case MineVehicle.VehicleTypeEnum.Loader:
									capacity += ((LoaderVehicleProcess)next).GetLoadAmountLeft(fillFactor);
									break;
								case MineVehicle.VehicleTypeEnum.Truck:
									capacity += ((TruckVehicleProcess)next).GetLoadAmountLeft(fillFactor,true);
									break;
								case MineVehicle.VehicleTypeEnum.Train:
									capacity += ((TrainVehicleProcess)next).GetLoadAmountLeft(fillFactor,true);
									break;
							}

						}
					}
				}

			}
			return capacity;

		}


        /// <summary>
        /// Reports whether any vehicle other than notThis, with the given master object type and
        /// allowed to do the activity, can work at the location now.
        /// </summary>
        public bool CanOtherVehicleWorkAtLocation(ActivityTypeEnum type,
            ObjectTypeEnum objectType, WorkLocationInfo locInfo, MineVehicleProcess notThis)
        {
            // Production locations check the vehicle's ActivityInfoList under the production
            // category. Other locations use AllowedActivities when it is set, and otherwise
            // PossibleActivities.
            if (locInfo.Production)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].TheVehicle.ActivityInfoList != null && this[i].TheVehicle.ActivityInfoList.
                        IsActivityAllowed(ActivityCategoryEnum.Production, type, System.Guid.Empty) &&
                        this[i].TheVehicle.MasterVehicle == objectType)
                    {
                        if (this[i] != notThis && this[i].CanWorkAtLocNow(locInfo, true))
                            return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    if ((this[i].TheVehicle.AllowedActivities == null && this[i].TheVehicle.
                        PossibleActivities != null && Array.IndexOf(this[i].TheVehicle.PossibleActivities, type) >= 0) ||
                        (this[i].TheVehicle.AllowedActivities != null && this[i].TheVehicle.AllowedActivities.Contains(type)))
                    {
                        if (this[i].TheVehicle.MasterVehicle == objectType)
                        {
                            if (this[i] != notThis && this[i].CanWorkAtLocNow(locInfo, true))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        public int GetFreeVehicles(MineVehicle.VehicleTypeEnum type)
        {
            int count = 0;
            foreach (MineVehicleProcess vehicle in this)
            {
                // Counts only vehicles of the type whose IsFree is true.
                if (vehicle.TheVehicle.Type == type && vehicle.IsFree)
                    ++count;
            }
            return count;
        }

        public void ClearAllReservations(MineLocation loc)
        {
            for (int i = 0; i < Count; ++i)
            {
                // Asks every vehicle to clear its reservation on the location.
                this[i].ClearReservation(loc);
            }
        }


        /// <summary>
        /// Groups paused work on one location by activity type and done rounds. It counts the
        /// vehicles involved and notes whether any has a master other than a person.
        /// </summary>
        private class LockInfoForPausedWork
        {
            public WorkLocationInfo Wli;
            public int LockCount=1;
            public bool MasterLocked=false;

            public LockInfoForPausedWork(WorkLocationInfo wli)
            {
                Wli = wli;

            }

            public bool IsEqual(WorkLocationInfo w)
            {
                // Work counts as the same when location, activity type and done rounds all match.
                return Wli.Loc.ID == w.Loc.ID && 
                    Wli.Activity.TheActivity.ActivityTypeID == w.Activity.TheActivity.ActivityTypeID &&
                    Wli.Activity.DoneRounds == w.Activity.DoneRounds;
            }
        }
        /// <summary>
        /// For each vehicle working at a location in the area that is not closed, decides whether
        /// the work is kept, paused or stopped. Vehicles handling boulders in the area are paused
        /// too, and afterwards locks are released per location.
        /// </summary>
        public void PauseAllWorkInArea(int area)
        {
            Dictionary<Guid, List<LockInfoForPausedWork>> lockInfo = new Dictionary<Guid, List<LockInfoForPausedWork>>();
            List<LockInfoForPausedWork> lockList = null;
            LockInfoForPausedWork lockElem = null;
            ActivityStatus.AmountEnum amountLeft = ActivityStatus.AmountEnum.One;
            for (int i = 0; i < Count; )
            {
                if (this[i].IsCurrentlyWorking && this[i].WorkLocation.Loc.Area == area &&
                    this[i].WorkLocation.Loc.State != LocationStateEnum.Closed)
                {
                    // Uses 1 as the argument here, while the stop decision below uses the current
                    // phase.
                    amountLeft = this[i].WorkLocation.Activity.GetVehiclesNeededAsEnum(1);
                    // An unload that needs no more vehicles is not paused; a vehicle in the
                    // Working substate is passed to the location wait list's Order instead.
                    if (this[i].WorkLocation.Activity.TheActivity.Type == ActivityTypeEnum.Unload &&
                        amountLeft == ActivityStatus.AmountEnum.None)
                    {
                        if (this[i].SubState == VehicleSubStateEnum.Working)
                        {
                            this[i].WorkLocation.Loc.WaitList.Order(this[i]);
                        }
                    }
                    else 
                    {
                        if (amountLeft == ActivityStatus.AmountEnum.Several)
                        {
                            if (!lockInfo.ContainsKey(this[i].WorkLocation.Loc.ID))
                                lockInfo.Add(this[i].WorkLocation.Loc.ID, lockList = new List<LockInfoForPausedWork>());
                            else
                                lockList = lockInfo[this[i].WorkLocation.Loc.ID];
                            // Entries merge by activity type and done rounds, so two vehicles on
                            // the same round of the same activity raise LockCount to 2.
                            lockElem = lockList.Find(l => l.Wli.Activity.TheActivity.ActivityTypeID ==
                                this[i].WorkLocation.Activity.TheActivity.ActivityTypeID &&
                                l.Wli.Activity.DoneRounds == this[i].WorkLocation.Activity.DoneRounds);
                            if (lockElem == null)
                                lockList.Add(lockElem = new LockInfoForPausedWork(this[i].WorkLocation));
                            else 
                                ++lockElem.LockCount;
                            if (this[i].TheVehicle.MasterVehicle != ObjectTypeEnum.Person)
                                lockElem.MasterLocked = true;
                        }
                        // Force-stops the vehicle when the current phase needs several vehicles
                        // but at most one is working; otherwise the activity is only paused.
                        if (this[i].WorkLocation.Activity.GetVehiclesNeededAsEnum((byte)this[i].WorkLocation.Activity.
                            CurrentPhase) ==
                             ActivityStatus.AmountEnum.Several && 
                             this[i].WorkLocation.Activity.VehiclesWorking <= 1)
                            this[i].StopActivity(true, MineVehicleProcess.StopActivityMethodEnum.ForceStop);
                        else
                        this[i].PauseActivity();
                    }
                }
                else if (this[i].BoulderLocation != null && this[i].BoulderLocation.Area == area &&
                    this[i].State == ObjectStateEnum.Working)
                {
                    this[i].PauseActivity();
                }
                ++i;
            }
            // If several vehicles in activity, we need to release the locks in 
            // main location. Also boulders in main location...
            foreach (KeyValuePair<Guid, List<LockInfoForPausedWork>> kvp in lockInfo)
            {
                for (int i = 0; i < kvp.Value.Count; )
                {
                    // Locks are removed when a group has a single vehicle or only person masters.
                    // For example, two machines on the same round keep the location's locks.
                    if (kvp.Value[i].LockCount == 1 || !kvp.Value[i].MasterLocked)
                        kvp.Value[i].Wli.Loc.RemoveAllLocksForLocation1();
                    ++i;
                }
            }
        }



        public void ResumeBoulderHandling(int area)
        {
            for (int i = 0; i < Count; )
            {
                // Resumes boulder handling for every vehicle whose boulder location is in the
                // area, including ones not paused by PauseAllWorkInArea.
                if (this[i].BoulderLocation != null && this[i].BoulderLocation.Area == area)
                {
                    this[i].ResumeBoulderHandling();
                }
                ++i;
            }
        }
        #endregion


        #region Debug

        internal void PrintDebugInfo(System.IO.StreamWriter sw)
        {

            // Writes a header and then each vehicle's debug output. Any exception while writing is
            // caught and ignored, so the output may end partway.
            try
            {
                sw.WriteLine("\nVehicle info");
                for (int i = 0; i < Count; i++)
                    this[i].PrintDebugInfo(sw);
            }
            catch
            {
            }
        }

        #endregion
    }

}
