namespace SyvoLia.Baseclasses
{
    using System;
    using Baseclasses;

    /// <summary>
    /// Contains all the information about the work to be done at a work location. It indicates the activity that will probably have to be performed after reaching the work location.
    /// </summary>
    public class WorkLocationInfo
    {
        /// <summary>
        /// The work location.
        /// </summary>
        public MineLocation Loc;
        /// <summary>
        /// The activity status that will probably be used after reaching the work location.
        /// </summary>
        private ActivityStatus activity;
        /// <summary>
        /// Whether or not this location info is just reserving the work location for parallel cycles without actually doing the described activity.
        /// </summary>
        public bool ReservationOnly;
        /// <summary>
        /// Whether or not the work location is a production location.
        /// </summary>
        public bool Production;

        /// <summary>
        /// Constructs a new instance of the class, with the current activity status of the location.
        /// </summary>
        /// <param name="loc">The location that will be worked at</param>
        public WorkLocationInfo(MineLocation loc)
        {
            Loc = loc;
            // Goes through the Activity setter, so a null current status is stored as null and
            // later resolved live by the getter.
            this.Activity = loc.CurrentActivityStatus;
            // Round defaults to the cycles already done at the location when the object is built,
            // not a future round.
            this.Round = loc.CurrentWorkCyclesDone;

            // Only Master and Slave locations count as production; every other location type
            // leaves Production false.
            if (loc.Type == BaseLocation.LocationTypeEnum.Master || loc.Type == BaseLocation.LocationTypeEnum.Slave)
            {
                Production = true;
            }
        }
        /// <summary>
        /// Constructs a new instance of the class, with the given activity status.
        /// </summary>
        /// <param name="loc">The location that will be worked at.</param>
        /// <param name="act">The activity that will be performed at the location.</param>
        public WorkLocationInfo(MineLocation loc, ActivityStatus act)
        {
            Loc = loc;
            this.Activity = act;
            // Round is taken from the location even though the activity is supplied by the caller.
            this.Round = loc.CurrentWorkCyclesDone;

            if (loc.Type == BaseLocation.LocationTypeEnum.Master || loc.Type == BaseLocation.LocationTypeEnum.Slave)
            {
                Production = true;
            }
        }
        /// <summary>
        /// Constructs a new instance of the class, with the given activity
        /// </summary>
        public WorkLocationInfo(MineLocation loc, ActivityStatus act, int round, bool reservationOnly)
        {
            Loc = loc;
            this.Activity = act;
            // Only this constructor can mark the info as a reservation; the others leave
            // ReservationOnly false.
            this.ReservationOnly = reservationOnly;
            this.Round = round;

            if (loc.Type == BaseLocation.LocationTypeEnum.Master || loc.Type == BaseLocation.LocationTypeEnum.Slave)
            {
                Production = true;
            }
        }
        /// <summary>
        /// The work cycle round wherein the work will be done at the location.
        /// </summary>
        public int Round
        {
            get;
            private set;
        }

        /// <summary>
        /// The activity status that will probably be assigned when the vehicle has arrived at the location.
        /// </summary>
        public ActivityStatus Activity
        {
            get
            {
                // A null stored activity falls back to the location's status at read time, so the
                // result can change as the location advances.
                if (activity != null)
                    return activity;
                else
                    return Loc.CurrentActivityStatus;
            }
            set
            {
                activity = value;
            }
        }

        /// <summary>
        /// Compares two work location information objects for equality.
        /// </summary>
        public bool IsEqual(WorkLocationInfo wli2)
        {
            if (wli2 == null)
                return false;

            // Compares the stored fields, not the Activity property, so two infos with null
            // activities are equal for the same location even if its status changed. Locations are
            // compared by reference.
            return ((object)Loc == (object)wli2.Loc) && (((object)activity == (object)wli2.activity) || (activity != null && activity.IsEqual(wli2.activity)));
        }
        /// <summary>
        /// Assigns an activity to be bound to the status of this location.
        /// </summary>
        /// <param name="act">The activity to be assigned.</param>
        /// <param name="round">The work cycle round that the activity is a part of.</param>
        public void AssignActivity(ActivityStatus act, int round)
        {
            // Writes the field directly; assigning null makes Activity track the location's
            // current status again.
            activity = act;
            Round = round;
        }
    }
}
