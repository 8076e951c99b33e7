/*
 * Holds the simulation's vehicles in an ArrayList whose items are treated as MineVehicle and
 * answers questions about them: which vehicles travel or stand on a section or at a location, how
 * much load other vehicles can still take at a work location, how many are free, and lookups by
 * Guid or type. Add also tracks loaders with PrioritizeFaces set, and PrioritizedFaceIsAvailable
 * walks those loaders to steer them toward a prioritized face. ReserveVehicle commits an earlier
 * pick, or searches the static per-activity table and then, when forcing is allowed, takes one
 * vehicle from a location where several work. reset resets every vehicle and empties that static
 * table, which every instance shares.
 */
using System;
using System.IO;
using SimCore;
using System.Collections;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public partial class VehicleList : ArrayList
	{
        /// <summary>
        /// Percentage kept within 1 to 100 by GeneralAvailability; it starts at 100.
        /// </summary>
        private int mGeneralAvailability = 100;

        /// <summary>
        /// Loaders added with PrioritizeFaces set, in insertion order. It is null until the first
        /// such loader is added and again after Clear, which is why readers test it for null.
        /// </summary>
        List<LoaderVehicle> LoadersWithPrioritizedHeaders;

        public override void Clear()
        {
            base.Clear();
            // Dropping the list keeps prioritizing loaders from an earlier fill out of
            // PrioritizedFaceIsAvailable.
            LoadersWithPrioritizedHeaders = null;
        }

        public override int Add(object value)
        {
            // value must be a MineVehicle, and one whose Type is Loader must also be a
            // LoaderVehicle, or the cast fails before anything is stored. Adding the same loader
            // twice lists it twice here.
            if (((MineVehicle)value).Type == MineVehicle.VehicleTypeEnum.Loader)
            {
                if (((LoaderVehicle)value).PrioritizeFaces)
                {
                    if (LoadersWithPrioritizedHeaders == null)
                    {
                        LoadersWithPrioritizedHeaders = new List<LoaderVehicle>();
                    }
                    LoadersWithPrioritizedHeaders.Add((LoaderVehicle)value);
                }
            }
            return base.Add(value);

        }

        public bool Verify(out string Error)
        {
            // Asks every vehicle to verify itself and joins the failure messages, each prefixed
            // with the vehicle's text form. Because the prefix is never empty, any failure makes
            // Error non-empty and the result false, while an empty list gives true.
            Error = "";
            string err;
            for (int i = 0; i < this.Count; i++)
            {
                if (!((MineVehicle)this[i]).Verify(out err))
                {
                    Error += string.Format("Vehicle {0}: {1}", (MineVehicle)this[i], err);
                }
            }
            if (Error != "") return false;

            return true;
        }

        /// <summary>
        /// Hämtar lista på bilar på sektion
        /// </summary>
        /// <param name="sec">Sektionoratt hämta bilar för</param>
        /// <param name="fromLocID">För vilken skala?</param>
        /// <param name="dontCountLocID">Som inte ska räknas med i resultat?</param>
        /// <param name="vehicles">Returvärde med lista på bilar</param>
        /// <returns>Antal bilar som hittats</returns>
        public int GetVehiclesOnSection(MineSection sec, Guid fromLocID, Guid dontCountLocID, out System.Collections.ArrayList vehicles)
        {
            int nrOfVehicles = 0;
            vehicles = new System.Collections.ArrayList();

            Guid loc1, loc2 = Guid.Empty;

            // The section's first two connected stations are taken as its ends. With no fromLocID
            // both ends count alike; otherwise loc1 is fromLocID and loc2 is the other end, which
            // limits the result to traffic leaving fromLocID.
            if (fromLocID == Guid.Empty)
            {
                loc1 = sec.ConnectedStations[0];
                loc2 = sec.ConnectedStations[1];
            }
            else
            {
                loc2 = (fromLocID == sec.ConnectedStations[0] ? sec.ConnectedStations[1] : sec.ConnectedStations[0]);
                loc1 = fromLocID;
            }


            foreach (MineVehicle vehicle in this)
            {
                // Är det en vanlig bil?
                if (vehicle.CurrentLocation != null)
                {
                    // A vehicle whose current and next location are the same is standing. It
                    // counts only when fromLocID is empty, it stands at an end other than
                    // dontCountLocID, and it is not loading, so no standing vehicle counts once
                    // fromLocID is set.
                    if (vehicle.CurrentLocation == vehicle.NextLocation)
                    {
                        // Är det vanlig körning och den är på någon av orterna
                        if (vehicle.CurrentLocation.ID == loc1 || vehicle.CurrentLocation.ID == loc2)
                        {
                            // Är den mittemot?
                            if (vehicle.SubState != CVehicleBase.VehicleSubStateEnum.Loading &&
                                fromLocID == Guid.Empty && dontCountLocID != vehicle.CurrentLocation.ID)
                            {
                                vehicles.Add(vehicle);
                                nrOfVehicles++;
                            }
                        }
                    }
                    else
                    {
                        if (vehicle.CurrentLocation != null)
                        {
                            if (vehicle.CurrentLocation.ID == loc1 || vehicle.CurrentLocation.ID == loc2)
                            {
                                // A moving vehicle counts when its current and next locations are
                                // both ends and it is not loading; with fromLocID set it must also
                                // be heading to loc2. Example: for ends A and B with fromLocID A,
                                // a vehicle going A to B counts, one going B to A does not, and
                                // one parked at A is skipped.
                                if (vehicle.NextLocation.ID == loc2 || vehicle.NextLocation.ID == loc1)
                                {
                                    if (vehicle.SubState != CVehicleBase.VehicleSubStateEnum.Loading)
                                    {
                                        if (fromLocID == Guid.Empty || vehicle.NextLocation.ID == loc2)
                                        {
                                            vehicles.Add(vehicle);
                                            nrOfVehicles++;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }

            // This count always equals vehicles.Count, since the two grow together.
            return nrOfVehicles;

        }


        /// <summary>
        /// Get list of vehicles arriving or leaving this location
        /// </summary>
        /// <param name="loc">Location</param>
        /// <returns>List of vehicles or null</returns>
        public ArrayList GetVehiclesAtLocation(BaseLocation loc)
        {
            ArrayList vehiclesList = new ArrayList();

            foreach (MineVehicle vehicle in this)
            {
                if (vehicle.CurrentLocation == loc)
                {
                    vehiclesList.Add(vehicle);
                }
            }
            // Returns null rather than an empty list when no vehicle's current location is loc, so
            // callers must check for null.
            if (vehiclesList.Count == 0) return null;
            return vehiclesList;
        }


        public void reset()
        {
            for (int i = 0; i < this.Count; i++)
            {
                ((MineVehicle)this[i]).reset();
            }
            // VehiclesPerActivityType is static, so resetting any one list clears the table for
            // every VehicleList.
            VehicleList.VehiclesPerActivityType.Clear();
        }

        /// <summary>
        /// Maps an activity type to a List&lt;MineVehicle&gt;, the value type that the cast in
        /// ReserveVehicle requires. Vehicles found here are tried before any forced reservation.
        /// </summary>
        public static Hashtable VehiclesPerActivityType = new Hashtable();

        /// <returns>Number of reserved vehicles</returns>
        public int ReserveVehicle(ActivityTypeEnum type, ObjectTypeEnum master, MineLocation loc, bool MustBeFree, int count, bool forceIfPossible, bool checkOnly, ref bool force, ref List<MineVehicle> reservedVehicles)
        {

            int i, p;
            // A call with checkOnly false and vehicles already in reservedVehicles skips the
            // search and runs DoReservation on each listed vehicle with the force flag as given. A
            // list and force filled by a checkOnly call can therefore be committed unchanged.
            // reservedVehicles must not be null.
            if (!checkOnly && reservedVehicles.Count > 0)
            {
                // Reservera tidigare markerade bilar
                for (i = 0; i < reservedVehicles.Count; i++)
                {
                    reservedVehicles[i].DoReservation(loc,force);
                }
                return reservedVehicles.Count;
            }

            int reservationCount = 0;

            // Kolla först efter externa bilar
            if (VehiclesPerActivityType.Contains(type))
            {
                // Denna lista innehåller "förstahandsbilar"
                List<MineVehicle> vehicles = (List<MineVehicle>)VehiclesPerActivityType[type];
                // Takes up to count vehicles in table order, and master Both (which LHD also
                // equals) accepts any MasterVehicle. Example: with count 2, MustBeFree true and a
                // table holding A free, B busy and C free, A and C are reserved and the loop
                // stops.
                for (i = 0; i < vehicles.Count && reservationCount < count; i++)
                {
                    if ((master == ObjectTypeEnum.Both || vehicles[i].MasterVehicle == master) &&
                        (!MustBeFree || vehicles[i].IsFree))
                    {
                        if (vehicles[i].ReserveVehicle(loc, false,checkOnly))
                        {
                            reservedVehicles.Add(vehicles[i]);
                            reservationCount++;
                        }
                    }
                }
            }

            // Any success here returns at once, even if fewer than count vehicles were found, and
            // the forced path below is not tried.
            if (reservationCount > 0) return reservationCount;

            if (forceIfPossible)
            {
                List<MineVehicle> vehicles = null;
                // force is set before the search, so it comes back true even when this path ends
                // with 0.
                force = true;

                // Hämta alla arbetsplatser där man måste stoppa färden
                // för att annat jobb ska göras där
                ArrayList locations = Simulator.Instance.Works.GetLocationsWhereMoreThan1VehicleWork(type, master);
                // Only locations that Simulator.Instance.Works reports as having more than one
                // vehicle on this activity are searched. MustBeFree is not applied in this path,
                // and at most one vehicle is reserved.
                if (locations != null)
                {
                    // Declared outside the location loop, so a busy candidate found at one
                    // location stays set while later locations are scanned, until it is replaced.
                    MineVehicle plowVehicle = null;

                    for (i = 0; i < locations.Count; i++)
                    {
                        // Hämta bilar som jobbar där
                        vehicles = Simulator.Instance.Works.GetVehicleListWorkAtLocation((MineLocation)locations[i], type, master);
                        for (p = 0; p < vehicles.Count; p++)
                        {
                            // Om bilen är i väntläget kan den reserveras direkt
                            if (vehicles[p].State == ObjectStateEnum.Idle)
                            {
                                // An idle vehicle is reserved with force and returned at once.
                                if (vehicles[p].ReserveVehicle(loc, true, checkOnly))
                                {
                                    reservedVehicles.Add(vehicles[p]);
                                    return 1;
                                }
                            }
                            else if (vehicles[p].WorkLocation != null && (vehicles[p].WorkLocation != loc))
                            {
                                // Om inte, leta efter annan bil som ligger i väg i produktionsfronten
                                plowVehicle = vehicles[p];
                            }
                        }
                        // After a location yields no idle vehicle, the last busy vehicle seen
                        // working somewhere other than loc (possibly at an earlier location) is
                        // reserved with force.
                        if (plowVehicle != null)
                        {
                            if (plowVehicle.ReserveVehicle(loc, true, checkOnly))
                            {
                                reservedVehicles.Add(plowVehicle);
                                return 1;
                            }
                        }
                    }
                }
            }

            // Reached when the table gave nothing and forcing was off or found no vehicle.
            return 0;
        }

        /// <summary>
        /// Identifierar ett fordon
        /// </summary>
        /// <param name="id">ID för ett fordon</param>
        /// <returns>Returnerar fordon eller null</returns>
        public MineVehicle FindVehicle(Guid id)
        {            
            // Linear scan through the MineVehicle indexer that returns the first vehicle with a
            // matching ID, or null.
            int i = 0;
            while (i < Count && this[i].ID != id) i++;
            if (i < Count) return this[i];
            return null;
        }

        public List<MineVehicle> FindVehicles(MineVehicle.VehicleTypeEnum type)
        {
            List<MineVehicle> res = new List<MineVehicle>();
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Type == type)
                    res.Add(this[i]);
            }
            // Returns null, not an empty list, when no vehicle has this type.
            if (res.Count > 0)
                return res;
            return null;
        }

        public long GetFreeCapacity4VehiclesAtLocation(MineLocation loc, MineVehicle askingVehicle, MineVehicle.VehicleTypeEnum type, int FillFactor)
        {
            MineVehicle vehicle;
            long totAmount = 0;

            for (int i = 0; i < Count; i++)
            {
                vehicle = (MineVehicle)this[i];
                // Counts only vehicles currently working at loc that are at it or travelling
                // toward it or home, excluding askingVehicle; a null askingVehicle excludes none.
                // Example: two other trucks at loc with 10 and 15 left give 25.
                if ((vehicle.WorkLocation == loc) && vehicle.IsCurrentlyWorking)
                {
                    if (vehicle.WorkPhase == MineVehicle.WorkPhaseEnum.AtWorkLoc ||
                        vehicle.WorkPhase == MineVehicle.WorkPhaseEnum.TowardsWorkLoc ||
                        vehicle.WorkPhase == MineVehicle.WorkPhaseEnum.TowardsHomeLoc)
                    {
                        if (vehicle != askingVehicle && vehicle.Type == type)
                        {
                            // The casts rely on Loader, Truck and Train vehicles being
                            // LoaderVehicle, TruckVehicle and TrainVehicle; every other type adds
                            // nothing.
                            switch (type)
                            {
                                case MineVehicle.VehicleTypeEnum.Loader:
                                    totAmount += ((LoaderVehicle)vehicle).GetLoadAmountLeft(FillFactor);
                                    break;
                                case MineVehicle.VehicleTypeEnum.Truck:
                                    totAmount += ((TruckVehicle)vehicle).GetLoadAmountLeft(FillFactor);
                                    break;
                                case MineVehicle.VehicleTypeEnum.Train:
                                    totAmount += ((TrainVehicle)vehicle).GetLoadAmountLeft(FillFactor);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            return totAmount;
        }

        public bool CanOtherVehicleWorkAtLocation(ActivityTypeEnum type, ObjectTypeEnum master, MineLocation loc, MineVehicle notThis)
        {
            for (int i = 0; i < Count; i++)
            {
                // && binds tighter than ||, so AllowedActivities, when set, replaces
                // PossibleActivities as the vehicle's activity list. When AllowedActivities is
                // null, PossibleActivities must be non-null for Array.IndexOf.
                if (((MineVehicle)this[i]).AllowedActivities == null &&
                    Array.IndexOf(((MineVehicle)this[i]).PossibleActivities, type) >= 0
                    ||
                    ((MineVehicle)this[i]).AllowedActivities != null &&
                    ((MineVehicle)this[i]).AllowedActivities.Contains(type))
                {
                    // master must match exactly, so Both is no wildcard here, unlike in
                    // ReserveVehicle. The first vehicle other than notThis that CanWorkAtLocNow
                    // accepts ends the search with true.
                    if (((MineVehicle)this[i]).MasterVehicle == master &&
                        ((MineVehicle)this[i]) != notThis)
                    {
                        if (((MineVehicle)this[i]).CanWorkAtLocNow(loc, true))
                            return true;
                    }
                }
            }
            return false;
        }

        public int GetFreeVehicles(MineVehicle.VehicleTypeEnum type)
        {
            // Counts vehicles of the given type whose IsFree is true, and gives 0 when there are
            // none.
            int count = 0;
            foreach (MineVehicle v in this)
            {
                if (v.Type == type && v.IsFree)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Är produktionsfront som prioriteras tillgänglig?
        /// </summary>
        /// <param name="loc"></param>
        /// <returns></returns>
        public bool PrioritizedFaceIsAvailable(MineLocation loc)
        {
            // This is not a pure query. It returns true whenever any prioritizing loader exists,
            // whatever the loop finds, and false only when none was added, while setting flags and
            // reordering lists along the way.
            if (LoadersWithPrioritizedHeaders != null && LoadersWithPrioritizedHeaders.Count > 0)
            {
                LoaderVehicle loaderWithPrioritizedTask = null;
                int j = 0;

                for (; j < LoadersWithPrioritizedHeaders.Count; j++)
                {
                    // Only loaders able to work at loc are considered. The first free one gets
                    // CheckPrioritizedLocations, has its IdleOL reordered and ends the loop.
                    if (LoadersWithPrioritizedHeaders[j].CanVehicleWorkAtLocation(loc, ActivityTypeEnum.Any, null, false))
                    {
                        if (LoadersWithPrioritizedHeaders[j].IsFree)
                        {
                            LoadersWithPrioritizedHeaders[j].CheckPrioritizedLocations = true;
                            LoadersWithPrioritizedHeaders[j].IdleOL.Order();
                            break;
                        }
                        else
                        {
                            // A busy loader in state Closing whose work location is not
                            // prioritized becomes the fallback, and the last such loader wins. A
                            // busy loader that is not Closing just gets the flag, while a Closing
                            // loader at a prioritized or null work location is left alone.
                            if (LoadersWithPrioritizedHeaders[j].WorkLocation != null &&
                                !LoadersWithPrioritizedHeaders[j].WorkLocation.PrioritizedLocationForLTandCleaning &&
                                LoadersWithPrioritizedHeaders[j].CanVehicleWorkAtLocation(loc, ActivityTypeEnum.Any, null, false) &&
                                LoadersWithPrioritizedHeaders[j].State == ObjectStateEnum.Closing)
                            {
                                loaderWithPrioritizedTask = LoadersWithPrioritizedHeaders[j];
                            }
                            else if (LoadersWithPrioritizedHeaders[j].State != ObjectStateEnum.Closing)
                            {
                                LoadersWithPrioritizedHeaders[j].CheckPrioritizedLocations = true;
                            }
                        }
                    }
                }
                // The fallback is used only when no free loader ended the loop early. If the
                // fallback is queuing, its work location's wait list is reordered for it.
                if (j >= LoadersWithPrioritizedHeaders.Count && loaderWithPrioritizedTask != null)
                {
                    loaderWithPrioritizedTask.CheckPrioritizedLocations = true;
                    if (loaderWithPrioritizedTask.SubState == CVehicleBase.VehicleSubStateEnum.Queuing)
                        loaderWithPrioritizedTask.WorkLocation.WaitList.Order(loaderWithPrioritizedTask);
                }

                return true;
            }
            return false;

        }

        public VehicleList()
        {
        }

        internal void PrintDebugInfo(StreamWriter sw)
        {
            // Any exception while writing is swallowed, so output can stop partway without notice.
            try
            {
                sw.WriteLine("\nVehicle info");
                for (int i = 0; i < this.Count; i++)
                {
                    ((MineVehicle)this[i]).PrintDebugInfo(sw);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Hides ArrayList's object indexer. Reads are cast to MineVehicle, and writes go straight
        /// into the list without passing through Add, so a prioritizing loader stored by index is
        /// not tracked.
        /// </summary>
        public MineVehicle this[int index]
        {
            get
            {
                return (MineVehicle)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        public int GeneralAvailability
        {
            get
            {
                return mGeneralAvailability;
            }
            set
            {
                // Values from 1 to 100 are accepted. 0 or anything else outside that range throws
                // and leaves the old value in place.
                if (value < 1 || value > 100)
                {
                    throw new Exception(string.Format("General availability must be between 1 and 100%!"));
                }
                mGeneralAvailability = value;
            }
        }

        public void StopAllWorkInArea(int area)
        {
        }
    }
}
