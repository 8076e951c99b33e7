using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections;
using SimCore;

namespace SyvoLia.Baseclasses
{
    ///<summary>
    /// Grupo de recursos que presta sus servicios a diferentes clientes, bajo el mismo planning
    ///</summary>
    [Serializable]
    public class ResourcePool : CProcess,ISerializable
    {
        /// <summary>
        /// Orders waiting users by ascending ResourcePriority, so the lowest priority value is
        /// served first.
        /// </summary>
        public class ResourceUserSorter : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                return ((IResourceUser)x).ResourcePriority.CompareTo(((IResourceUser)y).ResourcePriority);
            }

            #endregion
        }

        #region Public Variables
        public enum ShiftModeEnum { RunAlways, PoolSchedule, OwnSchedule };
        public ShiftModeEnum ShiftMode = ShiftModeEnum.RunAlways;
        public ResourcePool ExtraPool;
        #endregion
        #region Private Variables
        public bool UseEasyShifts = true;
        public int EasyShiftUtilization = 100;
        public double EasyHoursPerShift = 8.0;
        public int EasyShiftsPerWeek =21;
        public int ExtraPoolID=-1;//id den tid extra poolen om det finns en
        private int id =-1;
        IResourceUser[] AttachedUsers;
        protected ResourceInfo[] Resources;
        private ShiftSchedule Shift;
        protected int ShiftID = -1;
        private bool NewTimeSet;
        private double WakeupTime = -1;//sparar när resurspoolen ska vakna
        private bool saveOutputData = false;
        #endregion

        #region Constructors
        public ResourcePool(int id)
            : base(false)
        {
            if (id > 0)
            {
                this.id = id;
                CUniqueID.Instance.SetMinID(id);
            }
            else
                this.id = CUniqueID.Instance.GetID();
        }

        /// <summary>
        /// Version 1 stored a boolean run-always flag, mapped here onto RunAlways or PoolSchedule;
        /// version 2 stores the mode directly. Version 3 throws, and any other version leaves
        /// fields at their defaults.
        /// </summary>
        protected ResourcePool(SerializationInfo info, StreamingContext context)
        {
            int ver = info.GetInt32("rpVer");

            switch (ver)
            {
                case 1:
                    bool alwaysRun = info.GetBoolean("rpAlwaysRun");

                    if (alwaysRun)
                        ShiftMode = ShiftModeEnum.RunAlways;
                    else
                        ShiftMode = ShiftModeEnum.PoolSchedule;

                    UseEasyShifts = info.GetBoolean("rpEasyShift");
                    id = info.GetInt32("rpID");
                    EasyShiftUtilization = info.GetInt32("rpShUtil");
                    EasyHoursPerShift = info.GetDouble("rpShHours");
                    EasyShiftsPerWeek = info.GetInt32("rpShPerWk");
                    ShiftID = info.GetInt32("rpShID");
                    Resources = (ResourceInfo[])info.GetValue("rpRes", typeof(ResourceInfo[]));
                    break;

                case 2:

                    ShiftMode = (ShiftModeEnum)info.GetValue("rpShiftMode", typeof(ShiftModeEnum));

                    UseEasyShifts = info.GetBoolean("rpEasyShift");
                    id = info.GetInt32("rpID");
                    EasyShiftUtilization = info.GetInt32("rpShUtil");
                    EasyHoursPerShift = info.GetDouble("rpShHours");
                    EasyShiftsPerWeek = info.GetInt32("rpShPerWk");
                    ShiftID = info.GetInt32("rpShID");
                    Resources = (ResourceInfo[])info.GetValue("rpRes", typeof(ResourceInfo[]));
                    break;
                case 3:
                    throw new Exception("The version 3 isn't supported for ResourcePool class");    
            }

        }

        #endregion

        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 2, so the version 1 branch in the deserializing constructor
            // only serves older saved data.
            info.AddValue("rpVer", 2);
            info.AddValue("rpShiftMode", this.ShiftMode);
            info.AddValue("rpEasyShift", UseEasyShifts);
            info.AddValue("rpID", id);
            info.AddValue("rpShUtil", EasyShiftUtilization);
            info.AddValue("rpShHours", EasyHoursPerShift);
            info.AddValue("rpShPerWk", EasyShiftsPerWeek);
            info.AddValue("rpShID", ShiftID);
            info.AddValue("rpRes", Resources);
        }
        #endregion

        ///<summary>Check to see if a unit is available and cumpiles with used filter</summary>
        public int ReserveResource(Activity act, IResourceUser resourceUser, int requiredResources, int desiredResources, bool useDirectly, bool checkOnly)
        {
            System.Collections.ArrayList Avail = new ArrayList();
            // Required counts down as units are found; the call succeeds when what is left is no
            // more than the optional desired part. Example: required 2, desired 1 gives 3; finding
            // 2 units leaves 1, which is 1 or less, so it succeeds.
            int Required = requiredResources + desiredResources;

            for (int i = 0; i < Resources.Length; i++)
            {
                // Any unit this user already holds or has reserved is released first, so a
                // repeated call recounts from scratch instead of adding to earlier holdings. A
                // check only counts the units it holds as free and keeps them.
                if (!checkOnly && (Resources[i].UsedByID == resourceUser.ID || Resources[i].ReservedForID == resourceUser.ID))
                    Resources[i].ReleaseResource(false);
            }

            for (int i = 0; i < Resources.Length && Required > 0; i++)
            {
                if (Resources[i].Available && (Resources[i].UsedByID == Guid.Empty || (checkOnly && Resources[i].UsedByID == resourceUser.ID)))
                {
                    if (Resources[i].ReservedForID == Guid.Empty || Resources[i].ReservedForID == resourceUser.ID)//bara att ta ett resurs som är reserverat till mig själv eller inget resurs alls
                    {
                        // A resource with no activity list, a null activity or an Any activity is
                        // matched without filtering.
                        if (act != null && act.Type != ActivityTypeEnum.Any && Resources[i].PossibleActivities != null)
                        {
                            int actInx = 0;
                            // Stops at the first entry of the same activity type whose TypeID is
                            // empty, meaning any subtype, or equals the activity's type ID.
                            while (
                                    actInx < Resources[i].PossibleActivities.Length &&
                                    (Resources[i].PossibleActivities[actInx].ActivityType != act.Type || 
                                        (Resources[i].PossibleActivities[actInx].TypeID != Guid.Empty && Resources[i].PossibleActivities[actInx].TypeID != act.ActivityTypeID)
                                    )
                            ) actInx++;

                            if (actInx < Resources[i].PossibleActivities.Length)
                            {
                                Avail.Add(i);
                                Required--;
                            }
                        }
                        else
                        {
                            Avail.Add(i);
                            Required--;
                        }
                    }
                }
            }

            // Needs at least one unit and all required units; desired ones are optional. On
            // failure nothing is reserved, but the units released above (not on a check) stay
            // released.
            if (Avail.Count > 0 && Required <= desiredResources)
            {
                if (!checkOnly)
                {
                    for (int i = 0; i < Avail.Count; i++)
                    {
                        // Using directly marks the unit as used by this user; otherwise it is only
                        // reserved for this user to take later.
                        if (useDirectly)
                        {
                            if (id == 453159)
                                SimCore.Scheduler.PrintMessage(string.Format("{0} börjar använda resurs {1} från resurspool {2}", resourceUser.ID, Avail[i], ID));
                            Resources[(int)Avail[i]].ReserveResource(resourceUser.ID, Guid.Empty);
                        }
                        else
                            Resources[(int)Avail[i]].ReserveResource(Guid.Empty, resourceUser.ID);
                    }
                }
            }

            // Returns how many units are still missing; zero or below means everything asked for
            // was found.
            return Required;
        }

        ///<summary>Frigöra reservation av resource</summary>
        public bool ReleaseResource(IResourceUser resourceUser, bool useLater, bool releaseReservedOnly)
        {
            bool ret = false;

            //Only worry about the newly freed up unit.
            for (int i = 0; i < Resources.Length; i++)
            {
                // With releaseReservedOnly set, units in use are kept and only reservations are
                // dropped.
                if ((!releaseReservedOnly && Resources[i].UsedByID == resourceUser.ID) || Resources[i].ReservedForID == resourceUser.ID)
                {
                    ret = !useLater;
                    if (Resources[i].ReleaseResource(useLater))
                    {
                        // Wakes the pool process only when it has no pending wakeup or when the
                        // freed unit's next event falls before the current one, so the Body loop
                        // recomputes its delay.
                        if (WakeupTime < 0 || (Resources[i].TimeUntilNextEvent > 0 && Simulator.Instance.CurrentSimulationTime + Resources[i].TimeUntilNextEvent < WakeupTime))
                        {
                            //calling this method from a usr's thread, need to ReActivate!
                            this.NewTimeSet = true;
                            this.ReActivate();
                            ret = true;
                        }
                    }
                }
            }


            return ret;
        }

        /// <summary>
        /// Attachar ett objekt till poolen, så att poolen vet ifall objekt finns satt. Ex vis pga wash, unload. Failure
        /// </summary>
        public void AttachObjectToResourcePool(IResourceUser obj)
        {
            // The array grows by one per call and duplicates are not checked, so attaching the
            // same user twice makes it checked twice.
            if (AttachedUsers == null)
                AttachedUsers = new IResourceUser[] { obj };
            else
            {
                IResourceUser[] copy = new IResourceUser[AttachedUsers.Length + 1];
                Array.Copy(AttachedUsers, 0, copy, 0, AttachedUsers.Length);
                copy[copy.Length - 1] = obj;
                AttachedUsers = copy;
            }
        }

        /// <summary>
        /// Set this pool to use this shift
        /// Someone else already has created the object so we must create a copy!
        /// </summary>
        /// <param name="shift"></param>
        public void SetShift(ShiftSchedule shift)
        {
            // Any explicit schedule, even null, turns off the easy-shift settings.
            UseEasyShifts = false;
            if (shift == null)
            {
                if (Shift != null)
                    Shift.terminate();

                Shift = null;
            }
            else
            {
                // The old schedule is stopped before the clone replaces it, so two schedules never
                // drive this pool.
                if (Shift != null)
                    Shift.terminate();

                //Copy the shift schedule
                this.Shift = shift.Clone();
                Shift.ShiftCallback = new ShiftCallbackDelegate(ShiftScheduleCallback);

                // An unnamed schedule takes the pool's name with a "Shift-" prefix.
                if (shift.ThreadName == "")
                {
                    Shift.ThreadName = "Shift-" + this.ThreadName;
                    Shift.SetName(Shift.ThreadName);
                }
            }
        }

        /// <summary>
        /// Builds a schedule from utilization, hours per shift and shifts per week, e.g. 100, 8.0
        /// and 21 as in the field defaults.
        /// </summary>
        public void SetShift(int shiftUtil, double hoursPerShift, int shiftsPerWeek)
        {
            UseEasyShifts = true;
            SyvoLia.Baseclasses.ShiftSchedule shift1 = new ShiftSchedule(-1, shiftUtil, hoursPerShift, shiftsPerWeek, new ShiftCallbackDelegate(ShiftScheduleCallback));

            if (shift1.ThreadName == "")
            {
                shift1.ThreadName = "Shift-" + this.ThreadName;
                shift1.SetName(shift1.ThreadName);
            }

            if (Shift != null)
                Shift.terminate();
            Shift = shift1;
        }

        public void reset()
        {
            AttachedUsers = null;
            //Reset all resources!
            for (int i = 0; i < Resources.Length; i++)
            {
                Resources[i].reset();
            }
        }

        public override void Body()
        {
            // In OwnSchedule mode each resource runs its own schedule, started below, so the pool
            // schedule is not activated.
            if (ShiftMode != ShiftModeEnum.OwnSchedule && Shift != null)
            {
                Shift.UnTerminate();
                Shift.Activate();
            }

            double Delay = 0;
            int unitInx = 0;
            //Start: First, initialize all resources! This will set all resources to AvailabilityChanged == false
            for (int i = 0; i < Resources.Length; i++)
            {
                // Every unit starts as available before the loop; shift and availability events
                // then change that.
                Resources[i].AvailabilityChanged(true);
                // The cast relies on ResourceInfo.ShiftModeEnum matching this enum value for
                // value.
                Resources[i].ShiftMode = (ResourceInfo.ShiftModeEnum)ShiftMode;
                if (ShiftMode == ShiftModeEnum.OwnSchedule)
                    Resources[i].Start(ShiftScheduleCallback4Resource);
            }

            // The simulator lists its pools as ResourcePoolData by Guid (ResourcePoolProcess runs them and links their
            // extra pools); no pool there carries an int ExtraPoolID, so this pool finds no extra pool of its own.
            //This is the resource's procedure
            while (!Terminated)
            {
                //Start: Find the smallest highest time!
                Delay = double.MaxValue;
                for (int i = 0; i < Resources.Length; i++)
                {
                    // Negative times mean no pending event for that unit; the smallest
                    // non-negative time wins.
                    if (Resources[i].TimeUntilNextEvent < Delay && Resources[i].TimeUntilNextEvent >= 0)
                    {
                        unitInx = i;
                        Delay = Resources[i].TimeUntilNextEvent;
                    }
                }

                //No pending events, wait until an external event wakes us up!
                if (Delay == double.MaxValue)
                    NewTimeSet = true;

                // Stored so ReleaseResource and the shift callbacks can tell whether a new event
                // comes earlier than this wakeup.
                WakeupTime = Simulator.Instance.CurrentSimulationTime + Delay;

                //Start: Wait until the next time is due!
                Hold(Delay);
                
                //Some external event changed the time!
                if (NewTimeSet)
                {
                    NewTimeSet = false;
                    continue;
                }

                switch (Resources[unitInx].NextEventTimeType)
                {
                    case ResourceInfo.TimeEventEnum.NotAvailable:
                        Resources[unitInx].AvailabilityChanged(false);
                        break;
                    case ResourceInfo.TimeEventEnum.Available:
                        Resources[unitInx].AvailabilityChanged(true);
                        // Waiting users are woken only if the unit actually became available after
                        // the change.
                        if (Resources[unitInx].Available)
                            CheckAttachedUsers();
                        break;
                    case ResourceInfo.TimeEventEnum.ShiftStart:
                        Resources[unitInx].ShiftEvent(ShiftTimeTypeEnum.Start, false, double.MaxValue);
                        if (Resources[unitInx].Available)
                            CheckAttachedUsers();
                        break;
                }
            }

            Cancel();
        }
        public override void terminate()
        {
            if (Shift != null)
                Shift.terminate();

            // Resources were only started in OwnSchedule mode, so they only need stopping then.
            if (ShiftMode == ShiftModeEnum.OwnSchedule)
            {
                for (int i = 0; i < Resources.Length; i++)
                {
                    Resources[i].Terminate();
                }
            }

            base.terminate();
        }

        public void NewStatisticsPeriod()
        {
            for (int i = 0; i < Resources.Length; i++)
            {
                Resources[i].NewStatisticsPeriod();
            }
        }

        //called by the shift calendar when a shift change is required
        //this is a bit nonporetic but since we are responsible of the shift scheduler then 
        //we must connect the event to the active thread running the experiment!
        //Place a message element in the system's queue and invoke this method!
        private void ShiftScheduleCallback(ShiftTimeTypeEnum timeType)
        {
            if (Resources != null)
            {
                switch (timeType)
                {
                    case ShiftTimeTypeEnum.MealBreak:
                        for (int i = 0; i < Resources.Length; i++)
                        {
                            // NewTimeSet is not cleared before the loop, so an earlier pending
                            // flag also causes a ReActivate.
                            if (Resources[i].ShiftEvent(timeType, true, WakeupTime))
                                NewTimeSet = true;
                        }
                        if (NewTimeSet)
                            ReActivate();
                        break;
                    case ShiftTimeTypeEnum.ShiftEnd:
                        for (int i = 0; i < Resources.Length; i++)
                        {
                            if (Resources[i].ShiftEvent(timeType, true, WakeupTime))
                                NewTimeSet = true;
                        }
                        if (NewTimeSet)
                            ReActivate();
                        break;
                    case ShiftTimeTypeEnum.Start:
                        // Waiting users are checked once after all units are updated, and only if
                        // some unit is available.
                        bool needCheck = false;
                        for (int i = 0; i < Resources.Length; i++)
                        {
                            if (Resources[i].ShiftEvent(timeType, true, WakeupTime))
                                NewTimeSet = true;
                            if (Resources[i].Available)
                                needCheck = true;
                        }
                        if (needCheck)
                            CheckAttachedUsers();
                        if (NewTimeSet)
                            ReActivate();
                        break;
                    default:
                        // Only meal break, shift end and shift start are handled; any other type
                        // throws.
                        throw new Exception(string.Format("New time type value cannot be {0}!", timeType.ToString()));
                }
            }
        }

        internal void CheckAttachedUsers()
        {
            if (AttachedUsers != null)
            {
                System.Collections.ArrayList waitList = new ArrayList(AttachedUsers.Length);

                for (int i = 0; i < AttachedUsers.Length; i++)
                {
                    if (AttachedUsers[i].IsWaitingForResource)
                        waitList.Add(AttachedUsers[i]);
                }

                if (waitList.Count > 0)
                {
                    // Users are served in priority order, so higher-ranked ones can take free
                    // units first.
                    waitList.Sort(new ResourceUserSorter());

                    for (int i = 0; i < waitList.Count; i++)
                    {
                        // A user is checked at most once per simulation time, which stops repeated
                        // callbacks at the same instant from checking it again.
                        if (((IResourceUser)waitList[i]).LastCheckedTime != Simulator.Instance.CurrentSimulationTime)
                        {
                            ((IResourceUser)waitList[i]).LastCheckedTime = Simulator.Instance.CurrentSimulationTime;
                            ((IResourceUser)waitList[i]).CheckResource();
                        }
                    }
                }
            }
        }

        private void ShiftScheduleCallback4Resource(ResourceInfo.TimeEventEnum type)
        {
            if (type == ResourceInfo.TimeEventEnum.ShiftStart)
            {
                // Sets the flag before ReActivate so the Body loop recomputes its delay instead of
                // handling a stale event.
                NewTimeSet = true;
                CheckAttachedUsers();
                ReActivate();
            }
        }

        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Returns true if at least one resource in this pool is availalbe (not abscent, not shutdown etc...)
        /// </summary>
        public bool AnyAvailable
        {
            get
            {
                for (int i = 0; i < Resources.Length; i++)
                {
                    if (Resources[i].Available)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if all resources in this pool are off shift!
        /// </summary>
        public bool AllOffShift
        {
            get
            {
                for (int i = 0; i < Resources.Length; i++)
                {
                    // A unit counts as on shift while its last shift event was a start; meal
                    // breaks and shift ends count as off.
                    if (Resources[i].LastShiftTime == ShiftTimeTypeEnum.Start)
                        return false;
                }
                return true;
            }
        }

        public bool SaveOutputData
        {
            get { return saveOutputData; }
            set 
            { 
                saveOutputData = value;
                // The flag is passed to every unit, so Resources must already be set.
                for (int i = 0; i < Resources.Length; i++)
                {
                    Resources[i].SaveOutputData = value;
                }
            }
        }
    }
}
