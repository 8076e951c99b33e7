/*
 * Models a location in a mine layout for a process-based simulation. It records the sections that
 * join it to neighbouring locations, keyed by the location at the far end, and it picks the
 * shortest usable section on request. Its state machine runs through the State setter, which
 * checks the allowed transitions, consults the virtual HasWork and AnymoreWork, raises
 * LocationStateChangedEvent on each real change, and raises LocationDoneEvent when the state
 * reaches Depleted. AvailableInLayout gates that state machine: while it is false, State ignores
 * changes, and turning it on outside stop mode pushes the state towards OK. Updates for a 3D
 * client are merged per event type into a list that GetUpdateEvents hands over and replaces, and
 * the class also decides whether vehicles can meet at an HP location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SimCore;
using System.Collections.Concurrent;
using SyvoLia.Baseclasses;
using log4net;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A simulation process (CProcess) that also exposes itself to the 3D side (I3DObject);
    /// subclasses refine it mainly by overriding HasWork, AnymoreWork, State and the availability
    /// properties.
    /// </summary>
    public class BaseLocation : CProcess, I3DObject
    {
        #region delegates & events

        /// <summary>
        /// Handlers receive the location whose state changed, so one handler can serve many
        /// locations.
        /// </summary>
        public delegate void LocationStateChanged(BaseLocation loc);

        /// <summary>
        /// Holds the handlers of LocationStateChangedEvent; the State setter invokes it after any
        /// set that ends in a different state.
        /// </summary>
        private LocationStateChanged cx;
        /// <summary>
        /// Holds the handlers of LocationDoneEvent; it is invoked only from the Depleted case of
        /// the State setter.
        /// </summary>
        private LocationStateChanged cy;

        //Handler for change of the state of a location.
        public event LocationStateChanged LocationStateChangedEvent
        {
            // Subscribing is lock-free: the loop builds a combined delegate from a snapshot and
            // publishes it with CompareExchange, retrying when another thread changed cx in
            // between, so concurrent subscriptions are not lost.
            add
            {
                LocationStateChanged initalValue;
                LocationStateChanged newValue;
                LocationStateChanged comparand;
                do
                {
                    initalValue = this.cx;
                    comparand = initalValue;
                    newValue = (LocationStateChanged)Delegate.Combine(comparand, value);
                    // CompareExchange returns the value it found; if that is not the snapshot,
                    // another thread won the race, and the loop starts again from the fresh value.
                    initalValue = Interlocked.CompareExchange(ref this.cx, newValue, comparand);
                }
                while (initalValue != comparand);
            }

            // Same retry pattern as add, but with Delegate.Remove; removing a handler that was
            // never added leaves cx unchanged, and the loop still ends.
            remove
            {
                LocationStateChanged initalValue;
                LocationStateChanged newValue;
                LocationStateChanged comparand;
                do
                {
                    initalValue = this.cx;
                    comparand = initalValue;
                    newValue = (LocationStateChanged)Delegate.Remove(comparand, value);
                    initalValue = Interlocked.CompareExchange(ref this.cx, newValue, comparand);
                }
                while (initalValue != comparand);
            }
        }

        //Handler for change of the state of a location.
        public event LocationStateChanged LocationDoneEvent
        {
            // Same lock-free combine-and-retry as LocationStateChangedEvent, applied to cy.
            add
            {
                LocationStateChanged initalValue;
                LocationStateChanged newValue;
                LocationStateChanged comparand;
                do
                {
                    initalValue = this.cy;
                    comparand = initalValue;
                    newValue = (LocationStateChanged)Delegate.Combine(comparand, value);
                    initalValue = Interlocked.CompareExchange(ref this.cy, newValue, comparand);
                }
                while (initalValue != comparand);
            }

            // Lock-free removal from cy, mirroring the add accessor.
            remove
            {
                LocationStateChanged initalValue;
                LocationStateChanged newValue;
                LocationStateChanged comparand;
                do
                {
                    initalValue = this.cy;
                    comparand = initalValue;
                    newValue = (LocationStateChanged)Delegate.Remove(comparand, value);
                    initalValue = Interlocked.CompareExchange(ref this.cy, newValue, comparand);
                }
                while (initalValue != comparand);
            }
        }

        #endregion

        //Tick when this station was available last time
        public double tttAvailable;

        /// <summary>
        /// Only stored here; this class does no calculation with it.
        /// </summary>
        public double Zelevation;
        public List<MineVehicleProcess> WaitingVehicles = new List<MineVehicleProcess>();
        /// <summary>
        /// Keyed by the ID of the location at the other end of each section, so several parallel
        /// sections to one neighbour share a list. It stays null until the first AddSection call,
        /// and code that reads it checks for null first.
        /// </summary>
        public Dictionary<Guid, List<MineSection>> Sections;

        //For the complete connected sections...
        public int TotalConnectedSections;
        /// <summary>
        /// Sections whose Route is null; AddSection and RemoveSection keep this list in step with
        /// Successors.
        /// </summary>
        public List<MineSection> SectionsWithoutRoute = new List<MineSection>();
        public MeetingStatusEnum MeetingStatus;
        public int AssignedAtSerial;
        /// <summary>
        /// One entry per routeless section, holding that section's far-end location, so a neighbour
        /// reached by two such sections appears twice; GetSuccessors reads it.
        /// </summary>
        private List<BaseLocation> Successors = new List<BaseLocation>();

        //Used when this location is employed with the command go_in_turns
        public bool Enable = true;

        //Used to keep track of when this location was last stopped or activated, and thereby availableToRecieveRock
        public double tttEmpty;
        /// <summary>
        /// Backing field for Area; this class only stores it.
        /// </summary>
        int area;
        /// <summary>
        /// Replaced by a fresh Guid in the public constructor and by SetID later; it stays Empty
        /// only for objects built another way.
        /// </summary>
        protected Guid id = Guid.Empty;

        private string name = "";

        /// <summary>
        /// New locations start as HP. The meeting rules in CalculateMeetingStatus and the 3D notice
        /// in AvailableInLayout depend on this value.
        /// </summary>
        private LocationTypeEnum type = LocationTypeEnum.HP;

        public LocationTypeEnum Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Any is the first member and therefore the default value 0.
        /// </summary>
        public enum LocationTypeEnum
        {
            Any,                             //UNDEFINED
            Stope,
            Development,
            Recipient,
            HP,
            WorkShop,
            TTP,
            BTP,
            LoadingBay,
            CementStation,
            Production,
            ProcessLocation,
            BackFillPlant,
            MeetingLocation,
            Master,
            Slave,
            Silo,
            Hoist,
            None,
            Vehicle,
            LoaderLocation,
            LoadingPoint,
            DevelopmentRockLocation,
            DumpingLaborLocation,
            DevelopmentSectionStartPoint,
            /// <summary>
            /// An alias that shares Stope's value, so comparing against WORKPLACE equals comparing
            /// against Stope.
            /// </summary>
            WORKPLACE = Stope
        }

        /// <summary>
        /// Combined with availableInLayout in the AvailableToRecieveRock getter, so this flag alone
        /// does not make the location accept rock.
        /// </summary>
        protected bool availableToRecieveRock = true;
        /// <summary>
        /// Its Order method is called when a location leaves NotAvail in AvailableInLayout, and on
        /// a Released-to-OK step in State when there is work and InternalMode is not Work.
        /// </summary>
        protected COrderList olLogic = new COrderList();

        //Used for calculations of distances incase of driving via section with development option
        internal TraverseInfoWorkModeMetersPerWeek TraverseInfoForMetersPerWeek;

        /// <summary>
        /// New locations start as NotAvail; the State setter decides which transitions out of this
        /// value are allowed.
        /// </summary>
        private LocationStateEnum state = LocationStateEnum.NotAvail;
        internal TraverseInfo TraverseInformation = new TraverseInfo();

        //Keep tracks on vehicles (or objects) travelling towards this location 
        //(used for calulating mergeincapacity)
        private Dictionary<Guid, List<CProcess>> TravelObjects = new Dictionary<Guid, List<CProcess>>();

        internal bool OneDirectionalToHere;
        /// <summary>
        /// Pending 3D updates, at most one per SimEventEnum value, filled by Add3DEvent and drained
        /// by GetUpdateEvents.
        /// </summary>
        private List<SimEvent> SimEvents = new List<SimEvent>();
        internal int LastSerialIndex = 0;
        private bool availableInLayout;

        protected InternalModeEnum InternalMode;
        /// <summary>
        /// Of these modes, only Work is checked in this class, in the OK case of State, where it
        /// suppresses the extra olLogic.Order call.
        /// </summary>
        protected enum InternalModeEnum
        {
            NotAvail,
            Free,
            Work,
            LoadingHalted,
            WaitingForOtherLocation
        }

    

        /// <summary>
        /// Gives the location a fresh Guid and a default name built from "Station" plus that Guid.
        /// The name goes straight into the field, so it skips the check in the Name setter.
        /// </summary>
        public BaseLocation(bool startThread)
            : base(startThread)
        {
            id = Guid.NewGuid();
            name = "Station" + id.ToString();
        }

        /// <summary>
        /// Constructor for deserializing a subclass.
        /// </summary>
        protected BaseLocation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Sets AvailableInLayout from the layout's CanLocationBeAvailable check, which runs the
        /// full availability setter, and then calls Cancel on the process.
        /// </summary>
        public override void Body()
        {
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            Cancel();
        }

        /// <summary>
        /// Does nothing when the ID does not change. Otherwise it writes the field first, and then
        /// passes the old Guid to the layout so the layout can update whatever it stored under that
        /// key; with a null layout, only the field changes.
        /// </summary>
        public void SetID(MineLayout ml, Guid newID)
        {
            if (ID != newID)
            {
                Guid oldGuid = id;
                id = newID;

                if (ml != null)
                {
                    ml.UpdateStationID(oldGuid, this);
                }
            }
        }

        #region routines

        /// <summary>
        /// Files the section under the ID of its opposite endpoint: if this location is the
        /// section's start, the key is the end location, and otherwise it is the start. For
        /// example, a section from A to B added to B is filed under A. TotalConnectedSections
        /// counts every call, including repeated sections to the same neighbour.
        /// </summary>
        public void AddSection(MineSection sec)
        {
            if (Sections == null)
            {
                // Created lazily on the first section, with an initial capacity of 5.
                Sections = new Dictionary<Guid, List<MineSection>>(5);
            }

            BaseLocation loc;
          
                loc = ID == sec.StartLoc.ID ? sec.EndLoc : sec.StartLoc;                             
            List<MineSection> sections = null;
            if (Sections.ContainsKey(loc.id))
            {
                sections = Sections[loc.id];
                sections.Add(sec);
                TotalConnectedSections++;
            }
            else
            {
                sections = new List<MineSection>();
                sections.Add(sec);
                Sections.Add(loc.id, sections);
                TotalConnectedSections++;
            }

            // Routeless sections also make their far end a successor; sections with a route only
            // go into Sections.
            if (sec.Route == null)
            {
                SectionsWithoutRoute.Add(sec);
                Successors.Add(loc);
            }


        }

        /// <summary>
        /// Mirrors AddSection: it derives the same far-end key and drops that key once its list is
        /// empty, so Sections only holds neighbours that still have sections. It expects Sections
        /// to have been created by an earlier AddSection.
        /// </summary>
        public void RemoveSection(MineSection sec)
        {

            BaseLocation  loc;
            
                loc = ID == sec.StartLoc.ID ? sec.EndLoc : sec.StartLoc;
                     
            List<MineSection> sections = null;
            if (Sections.ContainsKey(loc.id))
            {
                sections = Sections[loc.id];
                sections.Remove(sec);
                if (sections.Count == 0)
                {
                    Sections.Remove(loc.id);
                }
            }
                
            // Successors loses one entry only when the section was really listed as routeless,
            // which keeps the pairing one entry per routeless section.
            if (sec.Route == null)
            {
                if (SectionsWithoutRoute.Contains(sec))
                {
                    SectionsWithoutRoute.Remove(sec);
                    Successors.Remove(loc);
                }
            }
            
            // The count goes down on every call, whether or not the section was found above.
            TotalConnectedSections--;
        }

        /// <summary>
        /// Returns the shortest section that joins this location to endLoc and passes the filters,
        /// or null when there is no section table, no entry for endLoc, or no section that
        /// qualifies. With mustBeOK, a section must be Available and open to transport in the
        /// direction that fits endLoc (both directions, or the direction named for the endpoint
        /// that endLoc occupies). Sections of types other than Normal, Development and Shaft are
        /// never picked.
        /// </summary>
        public MineSection FindSection(BaseLocation endLoc, bool mustBeOK, bool mustBeStarted)
        {
            MineSection msec = null;
            double mDistance = double.MaxValue;
            MineSection mSec = null;
           
                if (Sections != null)
                {
                    List<MineSection> sections = null;
                    if (Sections.ContainsKey(endLoc.ID))
                    {   
                        sections = Sections[endLoc.ID];//tar ut alla sectioner som har ett loc och en 'Endloc'
                       
                        for (int i = 0; i < sections.Count; i++)
                        {
                            msec = sections[i];//Section
                            if (mustBeOK == false
                                || (msec.Available && (msec.TransportDirection == DirectionEnum.FromBothDirections
                                                       || (msec.EndLoc == endLoc && msec.TransportDirection == DirectionEnum.FromEndLocation)
                                                       || (msec.StartLoc == endLoc && msec.TransportDirection == DirectionEnum.FromStartLocation))))
                            {
                                // The comparison is strict, so among equally long sections the
                                // first one in the list is kept. For example, with Normal sections
                                // of 120 and 80 the result is the 80 one.
                                if (msec.Distance < mDistance)
                                {
                                    switch (msec.Type)
                                    {
                                        case MineSection.SectionTypeEnum.Normal:
                                            mDistance = msec.Distance;
                                            mSec = msec;
                                            break;
                                        case MineSection.SectionTypeEnum.Development:
                                        case MineSection.SectionTypeEnum.Shaft:

                                            // Development and Shaft sections are handled as
                                            // DevelopmentSectionData, because their progress
                                            // decides whether they may be used.
                                            var devSection = (DevelopmentSectionData) msec;

                                            // With mustBeOK, the section must be finished,
                                            // whatever mustBeStarted says. Without mustBeOK,
                                            // mustBeStarted asks only for a StartDevelopmentLoc,
                                            // and with both flags false any such section is
                                            // accepted.
                                            if ((mustBeOK && devSection.SectionDone == true)
                                                || (mustBeOK == false && mustBeStarted == true && devSection.StartDevelopmentLoc != null)
                                                || (mustBeOK == false && mustBeStarted == false))
                                            {
                                                mDistance = msec.Distance;
                                                mSec = msec;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            
            return mSec;
        }

        //Merge/buffer functions
        //Purpose: Find out all vehicles/rock which are travelling towards this area/development-room
        //It's used to calculate a merge buffer capacity. (we don't want to use the capacity of an inclined section 
        // when it's travelling with 4% against a production which uses 15 %.
        //At the same time we don't want to stop vehicles if they are travelling down with 12% which is higher than then 15%. (because then they can travel to the production)
        public void AddObjectTravelTowardsThis(Guid sectionID, CProcess theObject)
        {
            List<CProcess> objects = null;
            if (TravelObjects.ContainsKey(sectionID))
            {
                objects = TravelObjects[sectionID];
            }

            if (objects == null)
            {
                objects = new List<CProcess>();
                objects.Add(theObject);
                TravelObjects.Add(sectionID, objects);
            }
            else
            {
                objects.Add(theObject);
                TravelObjects[sectionID] = objects;
            }
        }

        /// <summary>
        /// Removes one occurrence of the object. The list stays in the table even when it becomes
        /// empty, and an unknown sectionID is ignored.
        /// </summary>
        public void RemoveObjectTravelTowardsThis(Guid sectionID, CProcess theObject)
        {
            if (TravelObjects.ContainsKey(sectionID))
            {
                var objects = TravelObjects[sectionID];
                objects.Remove(theObject);
            }
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so a caller sees later additions and
        /// removals. It returns null for a section that was never registered, but an empty list
        /// once every object for that section was removed.
        /// </summary>
        public List<CProcess> GetObjectsTravelTowardsThis(Guid sectionID)
        {
            if (TravelObjects.ContainsKey(sectionID))
            {
                return TravelObjects[sectionID];
            }
            else
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Once MeetingPossible has been reached, later calls keep it unless resetStatus is true.
        /// Otherwise the status is recomputed from NotPossible: every type other than HP can host a
        /// meeting, while an HP needs more than one connected section and then routeless,
        /// non-zero-length sections that allow passing.
        /// </summary>
        public void CalculateMeetingStatus(bool resetStatus)
        {
            
                if (resetStatus ||
                    MeetingStatus !=
                    MeetingStatusEnum.
                        MeetingPossible) //Once meeting possible..always meeting possible (even thought someone skips a section
                {
                    MeetingStatus = MeetingStatusEnum.NotPossible;
                    int i;
                    int undoneDevelop = 0;
                    MineSection sec = null;
                    String msg;
                    
                        try
                        {
                            undoneDevelop = 0;
                            if (Type != LocationTypeEnum.HP)
                            {
                                MeetingStatus = MeetingStatusEnum.MeetingPossible;
                            }
                            else if (Sections != null)
                            {
                                if (TotalConnectedSections > 1)
                                {
                                    foreach (var pair in Sections)
                                    {
                                        for (i = 0; i < pair.Value.Count; i++)
                                        {
                                            sec = pair.Value[i];

                                            if (sec.Route == null && sec.Distance != 0)
                                            {
                                                // One merge-with-traffic-light or double-lane
                                                // section is enough by itself, so the scan stops at
                                                // the first one.
                                                if (sec.MeetingModeForVehicles == MeetingModeEnum.MergeWithTrafficLight ||
                                                    sec.DoubleLanes) //Yes since one section can be shared by both parts
                                                {
                                                    MeetingStatus = MeetingStatusEnum.MeetingPossible;
                                                    return; //OK we can return!
                                                }
                                                // Counts the sections that can be driven now (Normal
                                                // sections, or finished development sections),
                                                // despite the counter's name.
                                                if (sec.Type == MineSection.SectionTypeEnum.Normal ||
                                                    ((DevelopmentSectionData) sec).SectionDone)
                                                {
                                                    undoneDevelop++;
                                                }
                                            }
                                        }
                                    }

                                    // More than two usable sections are needed. For example, an HP
                                    // with three routeless Normal sections, none double-laned,
                                    // becomes MeetingPossible, while one with two stays
                                    // NotPossible.
                                    if (undoneDevelop > 2)
                                        //Yes since one section can be shared between both parts, and an exit must be able to be classified as having 2 "exits"
                                        MeetingStatus = MeetingStatusEnum.MeetingPossible;
                                }
                            }
                        }
                        catch(Exception)
                        {
                            // Any failure during the scan is rethrown as a new exception whose
                            // message carries the current scheduler time.
                            msg = string.Format("Time:{0}. In CalculateMeetingStatus", Scheduler.scheduler().CurrentTime());
                            throw new Exception(msg);
                        }
                
                }
            
        }

        /// <summary>
        /// Hands over the pending list and starts a new one, so each event is returned once and the
        /// caller owns the returned list.
        /// </summary>
        public List<SimEvent> GetUpdateEvents()
        {
            var retVal = SimEvents;
            SimEvents = new List<SimEvent>();
            return retVal;
        }

        /// <summary>
        /// Returns a new list of successors without notToThis; a null argument removes nothing, and
        /// duplicates are kept.
        /// </summary>
        internal List<BaseLocation> GetSuccessors(BaseLocation notToThis)
        {
            return Successors.Where(delegate(BaseLocation o) { return o != notToThis; }).ToList();

        }

        /// <summary>
        /// Runs only when a 3D engine exists. Events are merged by type: a second call with the
        /// same eventType before GetUpdateEvents overwrites Data and Data2 but keeps the first
        /// call's timestamp. For example, two calls with data 3 and then 5 leave one event whose
        /// Data is 5.
        /// </summary>
        protected void Add3DEvent(SimEvent.SimEventEnum eventType, double data, int data2)
        {
            if (Simulator.Instance.Does3DEngineExist)
            {
                SimEvent sEvent = null;
                sEvent = SimEvents.Find(delegate(SimEvent s) { return s.Event == eventType; });
                if (sEvent == null)
                {
                    sEvent = new SimEvent(SimEvent.EventTypeEnum.update3DClient, eventType, id, Simulator.Instance.CurrentSimulationTime);
                    SimEvents.Add(sEvent);
                }
                sEvent.Data = data;
                sEvent.Data2 = data2;

            }
        }

        public Guid ID
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// The setter rejects any value that CheckString fails by throwing; the getter returns the
        /// stored name unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (CHelper.Instance.CheckString(value) == false)
                {
                    throw new Exception("Name of the station must be at least 1 character, and only contains a..ö,A..Ö,0..9,' ','_' or '-'!");
                }
                else
                {
                    this.name = value;
                }
            }
        }
        /// <summary>
        /// In stop mode, the setter writes the flag and resets the state field directly, so no
        /// state event fires. In other modes, turning the flag off only clears it and leaves the
        /// state as it was. Turning it on raises a 3D type notice for types other than HP and
        /// Development, calls olLogic.Order if the state is NotAvail, marks connected development
        /// and shaft sections available, and then asks for OK.
        /// </summary>
        public virtual bool AvailableInLayout
        {
            get
            {
                return availableInLayout;
            }

            set
            {
                if (Simulator.Instance.IsInStopMode == true)
                {
                    availableInLayout = value;
                    state = LocationStateEnum.NotAvail;
                }
                else
                {
                    if (value != availableInLayout)
                    {
                        if (value == false)
                        {
                            availableInLayout = value;
                        }
                        else
                        {
                            if (Type != LocationTypeEnum.HP && Type != LocationTypeEnum.Development && availableInLayout == false && true == Simulator.Instance.Does3DEngineExist)
                            {
                                Add3DEvent(SimEvent.SimEventEnum.locationType, 0, 1);
                            }

                            if (state == LocationStateEnum.NotAvail)
                            {
                                olLogic.Order();
                            }
                            // The flag is set before State is assigned below, because the State
                            // setter ignores every change while availableInLayout is false.
                            availableInLayout = value;

                            //Find connecting sections
                            MineLayout ml = Simulator.Instance.Layout;
                            var devs = ml.FindSectionsConnectedTo(id);

                            for (int devNum = 0; devs != null && devNum < devs.Count; devNum++)
                            {
                                if ( devs[devNum].Type == MineSection.SectionTypeEnum.Development ||  devs[devNum].Type == MineSection.SectionTypeEnum.Shaft)
                                {
                                    ((DevelopmentSectionData)  devs[devNum]).Available = value;
                                }
                                
                            }

                            // The value is true on this path, so the OK request always runs; the
                            // State setter then chooses between OK, Released and Depleted.
                            if (availableInLayout)
                            {
                                State = LocationStateEnum.OK;
                            }
                            else
                            {
                                State = LocationStateEnum.NotAvail;
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// True only when the location is in the layout and has not been closed for rock. The
        /// setter stamps tttAvailable with the simulation time only on a real change.
        /// </summary>
        public virtual bool AvailableToRecieveRock
        {
            get
            {
                return this.availableInLayout && this.availableToRecieveRock;
            }

            set
            {
                if (this.availableToRecieveRock != value)
                {
                    this.availableToRecieveRock = value;
                    tttAvailable = Simulator.Instance.CurrentSimulationTime;
                }
            }
        }

        /// <summary>
        /// Setting the current value, or any value while the location is out of the layout, changes
        /// nothing and raises no event. NotAvail is refused in run mode, Stopped is allowed only
        /// from OK, and Broken is allowed from OK, Released, or Depleted for a Recipient. Any other
        /// illegal request throws.
        /// </summary>
        public virtual LocationStateEnum State
        {
            get
            {
                return state;
            }
            set
            {
                LocationStateEnum oldState = state;
                if (state != value)
                {
                    if (availableInLayout == false) //To handle simulation situation
                    {
                        return;
                    }
                    else
                    {
                        switch (value)
                        {
                            case LocationStateEnum.OK:
                                // A Broken location ignores a request for OK, and that request
                                // raises no event.
                                if (state != LocationStateEnum.Broken)
                                {
                                    if (this.HasWork)
                                    {
                                        // The extra Order call happens only on the step from
                                        // Released while InternalMode is not Work.
                                        if (state == LocationStateEnum.Released && InternalMode != InternalModeEnum.Work) {
                                            olLogic.Order();
                                        }
                                        state = value;

                                    }
                                    else if (this.AnymoreWork)
                                    {
                                        // The field is written directly here, so unlike an
                                        // explicit Released request, tttEmpty is not stamped.
                                        state = LocationStateEnum.Released;
                                    }
                                    else
                                    {
                                        // The property is used here, not the field, so the
                                        // Depleted case runs and raises LocationDoneEvent. The
                                        // nested set also raises the state-changed event once.
                                        State = LocationStateEnum.Depleted;
                                        return;
                                    }
                                }
                                break;
                            case LocationStateEnum.Depleted:
                                state = value;
                                // LocationDoneEvent fires on each entry into Depleted, before
                                // LocationStateChangedEvent fires below.
                                if (cy != null)
                                {
                                    cy(this);
                                }
                                break;
                            case LocationStateEnum.NotAvail:
                                if (Simulator.Instance.IsInRunMode == true)
                                {
                                    throw new Exception(string.Format("Cannot set state {0} when simulation is started!", value.ToString()));
                                }
                                state = value;
                                break;
                            case LocationStateEnum.Released:
                                // A location that still has work silently stays in its current
                                // state.
                                if (this.HasWork == false)
                                {
                                    // Stamps when the location was released, and this happens only
                                    // on this path.
                                    this.tttEmpty = Simulator.Instance.CurrentSimulationTime;
                                    state = value;
                                }
                                break;
                            case LocationStateEnum.Broken:
                                if (state == LocationStateEnum.OK || state == LocationStateEnum.Released || (state == LocationStateEnum.Depleted && this.Type == LocationTypeEnum.Recipient))
                                {
                                    state = value;
                                }
                                else
                                {
                                    throw new Exception("Cannot set broken state from other than OK state!");
                                }
                                break;
                            case LocationStateEnum.Stopped:
                                if (state == LocationStateEnum.OK)
                                {
                                    state = value;
                                }
                                else
                                {
                                    throw new Exception("Cannot set stopped state from other than OK state!");
                                }
                                break;
                            default:
                                throw new Exception("State error at location!!");
                        }
                    }
                }
                // oldState is compared with the final state, so the event fires only on a real
                // change.
                if (oldState != state && cx != null)
                {
                    //Or else the logics can not register this event
                    this.cx(this);
                }
            }
        }

        /// <summary>
        /// A plain integer with no checks; this class neither reads it nor limits its range.
        /// </summary>
        public int Area
        {
            get
            {
                return area;
            }
            set
            {
                area = value;
            }
        }

        /// <summary>
        /// The base class has no work. So in this class a request for OK ends in Depleted, through
        /// the nested set, unless the state is Broken.
        /// </summary>
        public virtual bool HasWork
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Consulted only when HasWork is false: true leads to Released instead of Depleted in the
        /// OK case.
        /// </summary>
        public virtual bool AnymoreWork
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The explicit values make NotChecked equal 0, the default for an unset MeetingStatus
        /// field.
        /// </summary>
        public enum MeetingStatusEnum
        {
            NotChecked = 0,
            NotPossible = 1,
            MeetingPossible = 2,
        }
    }

}
