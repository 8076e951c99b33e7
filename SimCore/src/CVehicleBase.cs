using System;
using System.Collections;
using System.Runtime.Serialization;
using System.ComponentModel;
using SyvoLia.Baseclasses;

namespace SimCore
{
    //ovo je bazna klasa za sva vozila u masine, ona nema state machinu, 
    //ali inace ima skoro sve sto vozila treba da imaju. Baziran je na CMachineBase
    //od kojeg je bazno i nasledjen   

    /// <summary>
    /// Base class for all Vehicles, contains data:
    /// state, substate, list, next states, statistic list,
    /// vehicle specification, operating hours (amount of time
    /// vehicle is at work state), output data exist (used when
    /// deserializing to determine if there is output data in file)
    /// 
    /// Is classes from wich are derived all other vehicles from 
    /// Machine and Vehicle library. Enables or disables MTBF
    /// and PM (conditions for Preventive Maintenance that vehicle goes
    /// into state PreventiveMaintenance).
    /// 
    /// Also it provides methods for MTBF usage (enable, disable), and PM usage,
    /// calculation of traveled meters and method Travel that calculates
    /// travel time between two points in the tunnel mine.
    /// 
    /// Contains serialization constructor, wich is called when deserializing 
    /// this object (all derived classes need to call base class serialization
    /// constructor and all derived classes needs to have GetObject method,
    /// which is called when serializing this object, all derived classes need to 
    /// call base class GetObject method at the end of some or before some, returning
    /// of serialized data is done indirectly through SerializationInfo parameter).
    /// </summary>
    public class CVehicleBase : CProcess, ISerializable, IDisposable
    {
        #region Constructor/destructor members

        /// <summary>
        /// Default constructor of vehicle, 
        /// that assigns a new unique ID.
        /// </summary>
        public CVehicleBase(bool CreateSimThread)
            : base(CreateSimThread)
        {
            m_ID = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor of vehicle with given ID, 
        /// a new unique ID is assigned if id is empty.
        /// </summary>
        public CVehicleBase(bool CreateSimThread, Guid id)
            : base(CreateSimThread)
        {
            // An empty id means no ID was given, so a new one is drawn. Otherwise the given id is kept.
            m_ID = id == Guid.Empty ? Guid.NewGuid() : id;
        }

        //destructor is needed because in some cases when program
        //is closed it is using serialization constructor for this class
        ~CVehicleBase()
        {
            Dispose(true);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the finalizer and Dispose pass true, so the same cleanup runs on either path. The
        /// disposed flag makes later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    try
                    {
                        if (MTBF != null)
                        {
                            // The callbacks are detached so that MTBF and PM no longer call back
                            // into this vehicle. Any exception during cleanup is swallowed.
                            MTBF.SetCallback(null);
                        }
                        MTBF = null;
                        if (PM != null)
                        {
                            PM.SetMaxLimitReachedCallback(null);
                        }
                        PM = null;
                        NextState = null;
                    }
                    catch
                    {
                    }
                }
            }
            this.disposed = true;
        }

        #endregion

        #region Serialization/deserialization

        /// <summary>
        /// Method wich serializes all data for this object
        /// </summary>
        /// <param name="info">In Data from info is written</param>
        /// <param name="context">Not used</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first. With TestSave set, nothing of this class is written,
            // and the deserialization constructor returns at the same point, so both sides stay
            // aligned.
            base.GetObjectData(info, context);
            if (TestSave)
            {
                return;
            }
            // Writes a presence flag, so the reader knows whether the "MTBF" entry exists.
            info.AddValue("MTBFp", (MTBF == null ? 0 : 1) != 0);
            if (MTBF != null)
            {
                info.AddValue("MTBF", MTBF);
            }
            info.AddValue("baseVehID", m_ID);
            info.AddValue("name", m_Name);
            info.AddValue("maxspeed", MaxSpeed);
            info.AddValue("acc", m_Acceleration);
            info.AddValue("dec", m_Deceleration);
            info.AddValue("loadcap", m_LoadingCapacity);
            info.AddValue("loadtime", m_LoadingTime);
            info.AddValue("dumptime", m_DumpingTime);
            info.AddValue("pmenabled", m_PMEnabled);
            info.AddValue("opSeconds", m_CurrentOperatingSeconds);
            // This flag decides whether the three statistics entries that follow are written. The
            // reader checks it before reading them.
            info.AddValue("vehOutputDataExist", SaveOutputData);
            if (SaveOutputData)
            {
                info.AddValue("ResourceStatistic", StatisticResourceList);
                info.AddValue("SubResourceStatistic", StatisticSubResourceList);
                info.AddValue("TravelledMeters", m_StatisticTravelledMeters);
            }
        }

        /// <summary>
        /// Deserialization constructor, used when 
        /// restoring previous instance of vehicle.
        /// </summary>
        /// <param name="info">serialized data about object save in GetObjectData</param>
        /// <param name="context">Not used parameter</param>
        protected CVehicleBase(SerializationInfo info, StreamingContext context)
            :base(info, context)
        {
            if (TestSave)
            {
                return;
            }
            // The key names here must match the ones written in GetObjectData.
            bool mtbfExists = info.GetBoolean("MTBFp");
            if (mtbfExists)
            {
                MTBF = (CMTBF)info.GetValue("MTBF", typeof(CMTBF));
                // The callback is attached again because the restored CMTBF has no link to this
                // instance.
                MTBF.SetCallback(new CMTBF.MTBFDelegate(MTBFHandling));
            }
            m_ID = (Guid)info.GetValue("baseVehID", typeof(Guid));
            m_Name = info.GetString("name");         
            MaxSpeed = info.GetDouble("maxspeed");
            m_Acceleration = info.GetDouble("acc");
            m_Deceleration = info.GetDouble("dec");
            m_LoadingCapacity = info.GetInt32("loadcap");
            m_LoadingTime = info.GetInt32("loadtime");
            m_DumpingTime = info.GetInt32("dumptime");
            m_PMEnabled = info.GetBoolean("pmenabled");
            // Streams without "opSeconds" leave the value at 0 instead of failing the whole load.
            try
            {
                m_CurrentOperatingSeconds = info.GetDouble("opSeconds");
            }
            catch 
            {
            }
            bool vehOutputDataExist = false;
            // Streams without "vehOutputDataExist" are read as having no output data, and the
            // statistics lists stay empty.
            try
            {
                vehOutputDataExist = info.GetBoolean("vehOutputDataExist");
            }
            catch
            {
            }
            SaveOutputData = vehOutputDataExist;
            if (vehOutputDataExist)
            {
                StatisticResourceList = (ArrayList)info.GetValue("ResourceStatistic", typeof(ArrayList));
                StatisticSubResourceList = (ArrayList)info.GetValue("SubResourceStatistic", typeof(ArrayList));
                m_StatisticTravelledMeters = info.GetDouble("TravelledMeters");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method used for enabling MTBF for this vehicle. It
        /// initialize internal MTBF object and sets the values 
        /// for time between failures and time to repair,
        /// State of vehicle is set to "Broken" when failure is
        /// generated. Calculation of when failure is generated depends
        /// on constant value MTBF in previous step of simulation.
        /// </summary>
        /// <param name="mtbfseconds">Time between two failures</param>
        /// <param name="mttrseconds">Time it takes to repair</param>
        /// <param name="mttr_dev">Time to repair deviation - is
        ///                   real number from 0 to 1, it is based
        ///                   on normal distribution with Mean
        ///                   MTTR and sigma MTTR/6 (so that whole
        ///                   interval from interval from 0 to 2 times
        ///                   MTTR will be included in the calculation )</param>
        /// <param name="maxseconds">Maximum limit in seconds</param>
        public void EnableMTBF(int mtbfseconds,int mttrseconds,int mttr_dev,int maxseconds)
        {
            //initialize MTBF if it is null
            if (MTBF == null)
            {
                // Whether the MTBF object is new or reused, its callback is pointed at this
                // instance's MTBFHandling.
                MTBF = new CMTBF(new CMTBF.MTBFDelegate(MTBFHandling), true);
            }
            else
            {
                MTBF.SetCallback(new CMTBF.MTBFDelegate(MTBFHandling));
            }
            // A name is given only to an MTBF with an empty name, so a name that is already set is
            // kept. Both SetName and ThreadName are set to the same value.
            if (MTBF.ThreadName == "")
            {
                MTBF.SetName(string.Format("MTBF-{0}", ThreadName));
                MTBF.ThreadName = string.Format("MTBF-{0}", ThreadName);
            }
            // A terminated MTBF, for example after DisableMTBF on a previous object, must be
            // un-terminated before it can be activated again.
            if (MTBF.Terminated)
            {
                MTBF.UnTerminate();
            }
            //setting up MTBF
            MTBF.MTTRSeconds = mttrseconds;
            // Deviation, limit and mean are all set before Enabled and Activate, so the values are
            // in place when MTBF starts running.
            MTBF.MTTRdev = mttr_dev;
            MTBF.MaximumLimitSeconds = maxseconds;
            MTBF.MTBFSeconds = mtbfseconds;
            MTBF.Enabled = true;                //not completely needed...
            MTBF.Activate();                    //MTBF is activate here instead in 
                                                //MachineBaseActivation oly because of
                                                //generator failure... in anyother machine I
                                                //think it was better to has an activation
                                                //in Machine Base Activation
        }

        /// <summary>
        /// Method used for enabling MTBF for this vehicle. It
        /// initialize internal MTBF object and sets the availability,
        /// State of vehicle is set to "Broken" when failure is
        /// generated. Calculation of when failure is generated depends
        /// on constant value MTBF in previous step of simulation.
        /// </summary>
        /// <param name="availability">Availability of the vehicle</param>
        public void EnableMTBF(int availability)
        {
            //initialize MTBF if it is null
            if (MTBF == null)
            {
                MTBF = new CMTBF(new CMTBF.MTBFDelegate(MTBFHandling), true);
            }
            else
            {
                MTBF.SetCallback(new CMTBF.MTBFDelegate(MTBFHandling));
            }
            //ukoliko nije inicijalizovan naziv...
            if (MTBF.ThreadName == "")
            {
                MTBF.SetName(string.Format("MTBF-{0}", ThreadName));
                MTBF.ThreadName = string.Format("MTBF-{0}", ThreadName);
            }
            if (MTBF.Terminated)
            {
                MTBF.UnTerminate();
            }
            //setting up MTBF
            MTBF.Availability = availability;
            MTBF.Enabled = true;                //not completely needed...
            MTBF.Activate();                    //MTBF is activate here instead in 
                                                //MachineBaseActivation oly because of
                                                //generator failure... in anyother machine I
                                                //think it was better to has an activation
                                                //in Machine Base Activation
        }

        /// <summary>
        /// Method wich disables MTBF for this vehicle.
        /// </summary>
        public void DisableMTBF()
        {
            //removes MTBF instance for this vehicle, if MTBF had eny influence on it,
            //removing it, means that there will be no more problems with that one.
            if (MTBF != null)
            {
                // The instance is terminated before the reference is dropped. After this, HasMTBF
                // returns false.
                MTBF.terminate();
                MTBF = null;
            }
        }

        /// <summary>
        /// Terminating internal MTBF instance and calling base class terminate method
        /// </summary>
        public override void terminate()
        {
            // The MTBF and PM sub-processes are terminated before the base process.
            if (MTBF != null)
            {
                MTBF.terminate();
            }
            if (PM != null)
            {
                PM.Terminate();
            }
            base.terminate();
        }

        /// <summary>
        /// Activates vehicle.
        /// </summary>
        public override void Activate()
        {
            //ukoliko nije inicijalizovan i nije aktiviran...
            if (!Initialized)
            {
                // MTBF is activated only on the first Activate after construction or reset. Later
                // calls go straight to the base class.
                Initialized = true;
                //ukoliko je MTBF inicijalizovan i enavble onda se on i aktivira (upotreba MTBF)
                if (MTBF != null && MTBF.Enabled == true)
                {
                    MTBF.Activate();
                }
            }
            base.Activate();
        }

        /// <summary>
        /// Reseting machine when new simulation is starting
        /// </summary>
        public virtual void reset()
        {
            // The fields are set directly, bypassing the CurrentSpeed setter, which would reject a
            // speed of 0.
            m_State = ObjectStateEnum.None;
            m_CurrentOperatingSeconds = 0;
            OldState = ObjectStateEnum.None;
            // NextState is set to null by Dispose, so calling reset after disposal throws here.
            NextState.Clear();  //reset next states
            // Clearing this makes the next Activate activate MTBF again.
            Initialized = false;  //reset initialized control.
            // Statistics is zeroed here and again by the loop below, and the period lists are
            // replaced with new empty lists.
            ClearStatistics();
            LastStatisticsTime = 0;
            LastSubStatisticsTime = 0;
            m_StatisticTravelledMeters = 0;
            m_CurrentSpeed = 0;
            //ukoliko je MTBF vec instanciran, onda ga treba resetovati.
            if (MTBF != null)
            {
                MTBF.Reset();
            }
            if (PM != null)
            {
                PM.reset();
            }
            StatisticResourceList = new ArrayList();
            for (int i = 0; i < Statistics.Length; i++)
            {
                Statistics[i] = 0;
            }
            StatisticSubResourceList = new ArrayList();
            for (int i = 0; i < SubStatistics.Length; i++)
            {
                SubStatistics[i] = 0;
            }
        }

        /// <summary>
        /// Enables Preventive Maintenance for this vehicle.
        /// All values in PM array needs to be instantiated.
        /// </summary>
        /// <param name="NewPM">Array of PMs, their index
        ///  specifies priority level, smaller the number bigger the priority. It needs
        ///  to be of length 4 (it can only have 4 priority levels)</param>
        public void EnablePM(CPMBase[] NewPM)
        {
            // Exactly four priority levels are accepted. Index 0 is the highest priority.
            if (NewPM.Length != 4)
            {
                throw new Exception("Array length of PM's must be 4!");
            }
            // Each call creates a new CPM, replacing any earlier one, with its max-limit callback
            // bound to PMMaxLimitReached.
            PM = new CPM(new CPM.MaxLimitDelegate(PMMaxLimitReached));
            for (int i = 0; i < 4; i++)
            {
                PM.SetPM(NewPM[i], i);
            }
            // PM must already be assigned here, because the PMEnabled setter throws when PM is
            // null.
            PMEnabled = true;
        }

        /// <summary>
        /// Enables Preventive Maintenance for this vehicle.
        /// All values in PM array needs to be instantiated.
        /// </summary>
        /// <param name="NewPM">Instance of CPM with all PM settings.
        /// It needs to be of length 4 (it can only have 4 priority levels)</param>
        public void EnablePM(CPM NewPM)
        {
            // A null NewPM makes the next line throw through the PMEnabled setter, after PM has
            // already been set to null.
            PM = NewPM;
            PMEnabled = true;
        }

        /// <summary>
        /// Disables PM for this vehicle, amd frees memory
        /// used by PM.
        /// </summary>
        public void DisablePM()
        {
            //because if PM is null it cannot be accessed after actions in PM activated,
            //it needs to be in continue it is now...
            PM.Terminate();
            // PM is dereferenced without a check, so this must be called only while PM is set.
            PM = null;
            PMEnabled = false;
        }

        /// <summary>
        /// Returns boolean value weather this vehicle has MTBF
        /// enabled or not.
        /// </summary>
        /// <returns>True if vehicle has an MTBF enabled.</returns>
        public bool HasMTBF()
        {
            //MTBF may not be enabled, but may still exist...
            if (MTBF == null)
            {
                // Existence alone counts here: an MTBF whose Enabled is false still returns true.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns boolean value wether this vehicle has PM
        /// enabled or not.
        /// </summary>
        /// <returns>True if vehicle has an PM enabled.</returns>
        public virtual bool HasPM()
        {
            // Both conditions are required: the object must exist and the flag must be on.
            if (PM == null || PMEnabled == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Metod wich verifies all paremeters from this vehicle, that can, but
        /// need not be infinite (this vehicle may have stopping conditions
        /// built on top of it, and may not have any other stopping conditions),
        /// but must be specified. This method should be overriden in derived
        /// class for more verification.
        /// </summary>
        /// <param name="Error">Parameter with error message</param>
        /// <returns>True if fields are verified</returns>
        public virtual bool Verify(out string Error)
        {
            Error = "";
            //verify PM object first...
            if (PM != null)
            {
                // A PM validation failure returns at once with only PM's message. The field checks
                // below are then skipped.
                if (PM.Validate(ref Error) == false)
                {
                    return false;
                }
            }
            if (Name.Length == 0)
            {
                Error += "Name of vehicle is invalid!\n";
            }
            if (MaxSpeed <= 0)
            {
                Error += "Max speed must be above 0\n";
            }
            if (Acceleration <= 0)
            {
                Error += "Acceleration must be above 0\n";
            }
            if (Deceleration <= 0)
            {
                Error += "Deceleration must be above 0\n";
            }
            // Only 0 is caught here. Negative values are already blocked by the LoadingCapacity
            // setter.
            if (LoadingCapacity == 0)
            {
                Error += "Loading capacity must be above 0!\n";
            }
            // All field errors are gathered into one message, with one line each, before the
            // result is decided.
            if (Error.Length > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clearing the statistics for this machine
        /// </summary>
        public void ClearStatistics()
        {
            for (int i = 0; i < Statistics.Length; i++)
            {
                Statistics[i] = 0;
            }
        }

        /// <summary>
        /// Moving things from current statistics to statistic list
        /// to "newstatisticlist". This method is used when user
        /// wants to create new statistics period.
        /// </summary>
        public virtual void NewStatisticsPeriod()
        {
            double current = Scheduler.scheduler().CurrentTime();
            double stat = current - LastStatisticsTime;
            Statistics[(int)m_State] += stat;
            LastStatisticsTime = current;
            if (m_State == ObjectStateEnum.Work)
            {
                CurrentOperatingSeconds += stat;
            }
            // The period's arrays are cloned into the lists, because the originals are zeroed and
            // reused right after.
            StatisticResourceList.Add(Statistics.Clone());
            //clearing statistics
            for (int i = 0; i < Statistics.Length; i++)
            {
                Statistics[i] = 0;
            }
            // Re-entering the current substate books the time spent in it so far into
            // SubStatistics, so the snapshot includes it. State time was booked the same way
            // before the Statistics snapshot above.
            ChangeSubState(SubState);
            StatisticSubResourceList.Add(SubStatistics.Clone());
            //clearing statistics
            for (int i = 0; i < SubStatistics.Length; i++)
            {
                SubStatistics[i] = 0;
            }
        }

        /// <summary>
        /// Metod that calculates the time it will take to get to some location
        /// when using measured speed.
        /// </summary>
        /// <param name="speed">Measured speed in meters per second.</param>
        /// <returns>Always 0.</returns>
        public double TransportTime(double speed)
        {
            return 0;
        }

        /// <summary>
        /// Generating new ID for this vehicle. Should work the same
        /// as initial creation of it.
        /// </summary>
        public void GenerateNewID()
        {
            // A new ID is drawn, replacing the current one.
            m_ID = Guid.NewGuid();
        }

        /// <summary> 
        /// Setting ID value from the import data.
        /// </summary>
        /// <param name="newID"> imported ID value</param>
        public void SetID(Guid newID)
        {
            // The ID is set as given.
            m_ID = newID;
        }
        #endregion

        #region State Machine Members

        /// <summary>
        /// Method wich returns the next state in queue
        /// and optionaly clears whole queue.
        /// </summary>
        /// <param name="ClearList">Weather to clear list after getting states.</param>
        /// <returns>Next state in queue</returns>
        public virtual ObjectStateEnum GetNextState(bool ClearList)
        {
            if (NextState.Count == 0)
            {
                // An empty queue yields None instead of throwing.
                return ObjectStateEnum.None;
            }

            // The list is read LIFO: the most recently added state wins, and the earlier entries
            // stay unless ClearList is true.
            ObjectStateEnum state = NextState[NextState.Count - 1];

            if (ClearList)
            {
                NextState.Clear();
            }

            return state;
        }

        /// <summary>
        /// Body is not used so it is overriden with empty one.
        /// </summary>
        public override void Body()
        {
            return;
        }

        /// <summary>
        /// It should be called when something calls state change.
        /// </summary>
        /// <param name="state">New state.</param>
        public void SetNextState(ObjectStateEnum state)
        {
            NextState.Add(state);
        }

        /// <summary>
        /// It is used for changing state, it also calculates the time spend, and
        /// adds it to proper statistic, also calculates operating hours (
        /// hours used when object was working). Also it enables and disables
        /// MTBF unit and PM units.
        /// </summary>
        /// <param name="newState">New state.</param>
        protected void ChangeState(ObjectStateEnum newState)
        {
            // The time spent since the last change is booked to the state being left, before
            // m_State is overwritten. Reordering these lines would assign the time to the new
            // state.
            double current = Scheduler.scheduler().CurrentTime();
            double stat = current - LastStatisticsTime;
            //updating proper statistic
            Statistics[(int)this.m_State] += stat;
            LastStatisticsTime = current;
            // Only time spent in Work counts toward operating seconds.
            if (m_State == ObjectStateEnum.Work)
            {
                CurrentOperatingSeconds += stat;
            }
            m_State = newState;
            //updating all other machine parts work depended on state
            if (MTBF != null)
            {
                if (m_State == ObjectStateEnum.Work)
                {
                    MTBF.Continue();
                }
                else
                {
                    MTBF.Halt();
                }
            }
            if (PM != null)
            {
                if (m_State == ObjectStateEnum.Work)
                {
                    PM.Continue();
                }
                else
                {
                    PM.Halt();
                }
            }
        }

        /// <summary>
        /// It is used to handle the specific state change
        /// when MTBF callback triggers.
        /// </summary>
        /// <param name="failure">True if failure has occured,
        ///                       false if repair is done</param>
        protected virtual void MTBFHandling(bool failure, AvailabilitySourceEnum source)
        {
            return;
        }

        /// <summary>
        /// It is used to handle the event when maximum allowed time
        /// to operate without PM is reached.
        /// </summary>
        protected virtual void PMMaxLimitReached()
        {
            return;
        }

        /// <summary>
        /// Changes the substate value
        /// </summary>
        /// <param name="newState">The substate to be set</param>
        public void ChangeSubState(VehicleSubStateEnum newState)
        {
            // Works like ChangeState, but for substates: the elapsed time is booked to the
            // substate being left, and then the substate is replaced.
            double current = Scheduler.scheduler().CurrentTime();
            double stat = current - LastSubStatisticsTime;
            //updating proper statistic
            SubStatistics[(int)m_SubState] += stat;
            LastSubStatisticsTime = current;
            m_SubState = newState;
        }

        /// <summary>
        /// Method calculates exact position in tunnel mine, from travel substate
        /// start.
        /// </summary>
        /// <returns>Distance from start location in meters.</returns>
        protected double GetCurrentDistanceFromStartLoc()
        {
            // Position along the current trip. It equals the distance recorded at the start of the
            // current phase plus the distance covered in that phase, using the average of the
            // start speed and the interpolated current speed. For example, 1 s into a phase that
            // accelerates from 0 to 4 m/s over 2 s gives a current speed of 2 m/s and a distance
            // of 1 m.
            double current = Scheduler.scheduler().CurrentTime();
            double timePassed = current - TravelDistanceInfo.TimeRecorded;
            double percent = 0;
            double speed = 0;
            double ret = 0;
            switch (TravelDistanceInfo.Phase)
            {
                case TravelInfo.PhaseEnum.Acc:
                    // The fraction of the phase elapsed, used for linear interpolation of the
                    // speed. When the Acceleration flag is false, the speed falls from StartSpeed
                    // toward EndSpeed in this case.
                    percent = timePassed / TravelDistanceInfo.tPhase1;
                    if (TravelDistanceInfo.Acceleration)
                    {
                        speed = (TravelDistanceInfo.EndSpeed - TravelDistanceInfo.StartSpeed) * percent +
                        TravelDistanceInfo.StartSpeed;
                    }
                    else
                    {
                        speed = TravelDistanceInfo.StartSpeed -
                            (TravelDistanceInfo.StartSpeed - TravelDistanceInfo.EndSpeed) * percent;
                    }
                    ret = timePassed * (speed + TravelDistanceInfo.StartSpeed) / 2;
                    break;
                case TravelInfo.PhaseEnum.ConstantSpeed:
                    // In the ConstantSpeed phase, StartSpeed holds the cruise speed.
                    ret = timePassed * TravelDistanceInfo.StartSpeed;
                    break;
                case TravelInfo.PhaseEnum.Dec:
                    percent = timePassed / TravelDistanceInfo.tPhase3;
                    speed = TravelDistanceInfo.StartSpeed - 
                        (TravelDistanceInfo.StartSpeed - TravelDistanceInfo.EndSpeed) * percent;
                    ret = timePassed * (TravelDistanceInfo.StartSpeed + speed) / 2;
                    break;
                case TravelInfo.PhaseEnum.None:
                    // Speed is 0 here, so this covers the case where only StartSpeed is used. The
                    // None record written at the end of a trip has StartSpeed 0, so the position
                    // stays at DistanceRecorded.
                    ret = timePassed * (speed + TravelDistanceInfo.StartSpeed) / 2;
                    break;
            }
            ret += TravelDistanceInfo.DistanceRecorded;
            return ret;
        }

        /// <summary>
        /// Method used for calculating travel time for given parameters (distance,
        /// static, dynamic settings, starting curent speed.). It returns time needed
        /// for traveling over specified distance and sets current speed to 
        /// distance measured at. If this vehicle uses animation, it describes
        /// traveling over distance by breaking parts of travel into phases.
        /// </summary>
        /// <param name="Distance">Distance to travel in meters</param>
        /// <param name="Continue">Weather to continue or to stop at the end of this phase
        /// of travel, if true vehicle continues in this direction, if not in will stop.</param>
        /// <param name="OnlyCalculate">Weather to only calculate time and not save anything.
        /// This is used when going back is needed to calculate travel time needed to get to 
        /// some point, if true nothing is saved or changed.</param>
        /// <param name="AnimationExist">Weather travel will contains info needed
        /// for animation, if false it process it continius, and then returns speed to
        /// its starting value, if true, it will change speed on proper time providing
        /// this information in MOMODP file that can be imported in animation class.
        /// In some cases when travel is vehicle is partialy off-line animation should
        /// not be used, so this enables entering correct data regardin travel in MOMODP
        /// file.</param>
        /// <returns>Time travel will pass at max speed.</returns>
        public double Travel(double Distance, bool Continue, bool OnlyCalculate, bool AnimationExist)
        {
            // Returns the total travel time in seconds and leaves m_CurrentSpeed at the speed
            // reached at the end of the distance. With OnlyCalculate false it also advances
            // simulation time through Hold and adds Distance to the travelled-meter statistic.
            // Worked example: starting at 0 m/s with MaxSpeed 4, Acceleration 2, Deceleration 2,
            // Continue false and Distance 20, phase 1 takes 2 s over 4 m and phase 3 takes 2 s
            // over 4 m. That leaves 12 m of cruising for 3 s, so the result is 7 s.
            double speedAtDistance = 0;
            double maxSpeed = MaxSpeed;
            // Phase 1 is either speeding up to MaxSpeed or slowing down to it. This flag records
            // which, and the speed formulas further down branch on it.
            bool phase1Acceleration = true;
            //od trenutka kada dodje entity do vozila imamo sledece varijante:
            //1. entity nema nikakav ubrzavajuci ili usporavajuci efekat , brzina je MaxSpeed
            //2.1. entity ima nagib, ona usporava, i sa trenutne brzita dosize CurrentSpeed=MaxSpeed
            //2.2. entity ima nagib, ona ubrzava, i sa trenutne brzita dosize MaxSpeed<CurrentSpeed
            if (m_CurrentSpeed > MaxSpeed)
            {
                // When the vehicle arrives faster than MaxSpeed, phase 1 is a slowdown at
                // Deceleration. For example, 6 m/s down to 4 m/s at 2 m/s² takes 1 s and covers 5
                // m, which is the average speed times the time.
                TravelDistanceInfo.tPhase1 = (m_CurrentSpeed - MaxSpeed) / Deceleration;
                TravelDistanceInfo.dPhase1 = TravelDistanceInfo.tPhase1 * (m_CurrentSpeed + MaxSpeed) / 2;
                phase1Acceleration = false;
            }
            else
            {
                // Acceleration from the current speed up to MaxSpeed. The distance is the average
                // of the start and end speeds times the phase time.
                TravelDistanceInfo.tPhase1 = (MaxSpeed - m_CurrentSpeed) / Acceleration;
                TravelDistanceInfo.dPhase1 = TravelDistanceInfo.tPhase1 * (MaxSpeed + m_CurrentSpeed) / 2;
            }
            if (Continue == true)
            {
                // A continuing vehicle does not brake at the end, so phase 3 takes no time and no
                // distance.
                TravelDistanceInfo.tPhase3 = 0;
                TravelDistanceInfo.dPhase3 = 0;
                TravelDistanceInfo.dPhase3 = 0;
            }
            else
            {
                // When stopping, phase 3 brakes from MaxSpeed to 0. For example, MaxSpeed 4 and
                // Deceleration 2 give 2 s over 4 m.
                TravelDistanceInfo.tPhase3 = MaxSpeed / Deceleration;
                TravelDistanceInfo.dPhase3 = TravelDistanceInfo.tPhase3 * MaxSpeed / 2;
            }

            //ukupno rastojanje koje se pri promenljivoj brzini gornji slucaj 2 nagib velika prepreka
            //u odredjenom smeru... znaci ukoliko nema prtojanja sa prvom fazom
            if ((TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase3) > Distance)
            {
                //masina nema nijednu fazu - nema vremena isla je samo sa brzina prve i zavrsne faze
                TravelDistanceInfo.tPhase2 = 0;
                TravelDistanceInfo.dPhase2 = 0;
                // Without a braking phase, the whole distance is covered in phase 1, and the end
                // speed comes from v² = v0² + 2·a·d. For example, 0 m/s, a = 2 and d = 4 give 4
                // m/s.
                if (TravelDistanceInfo.dPhase3 == 0)
                {
                    //masina nikad nece stati - nema vremena ide se samo sa brzinama prve
                    //faze. nove task ne moze da se izvuce dostavljamo za poziciju!
                    if (phase1Acceleration == true)
                        speedAtDistance = Math.Sqrt(2 * Acceleration * Distance + m_CurrentSpeed * m_CurrentSpeed);
                    else
                    {
                        // When the square root gets a negative argument (NaN), or the result would
                        // exceed MaxSpeed, the end speed is taken as MaxSpeed.
                        speedAtDistance = Math.Sqrt(m_CurrentSpeed * m_CurrentSpeed - 2 * Acceleration * Distance);
                        if (double.IsNaN(speedAtDistance) || speedAtDistance > MaxSpeed)
                        {
                            speedAtDistance = MaxSpeed;
                        }
                    }
                    // From here on, maxSpeed holds the peak speed actually reached, and the
                    // animation records use it as the phase speed.
                    maxSpeed = speedAtDistance;
                    //znaci nema promene u brzini zato je tPhase1 = 0, potrebno je isto kao za stajanje
                    //u main file razdaavajuci travel u dva dela (retrun u dva dela, i to u slucaju kad
                    //masina se zaglavi u njemu (ovde je ne treba animirati
                    //mada uveliko zavisi od same animacije koja se razvija posebno u drugom projektu
                    //(mogu se ostvariti i mnogo lepsi rezultati nego sada, sve se svodi da se dobije info
                    //da se crta masina od tacke a do tacke b, da se dobiju brzine, broj pozicija za masinu,
                    //odrditi ukoliko je vreme travela replayed su odnosa izmerene brzine i same brzine u
                    //animaciji)   
                    if (speedAtDistance == 0 || Distance == 0)
                    {
                        // A zero end speed or a zero distance would make the time formula divide
                        // by zero or be meaningless, so phase 1 is given zero time.
                        TravelDistanceInfo.tPhase1 = 0;
                    }
                    else
                    {
                        // The time is the distance divided by the average of the start and end
                        // speeds. For example, 4 m from 0 to 4 m/s takes 2 s.
                        TravelDistanceInfo.tPhase1 = 2 * Distance / (speedAtDistance + m_CurrentSpeed);
                    }                   
                }
                else
                {
                    // The short distance is shared between phases 1 and 3 in the same ratio as
                    // their full-length distances. The new phase 1 distance is
                    // Distance·d1/(d1+d3). For example, d1 = 4, d3 = 4 and Distance 6 give 3 m
                    // each, and the peak speed from rest at a = 2 is √12 ≈ 3.46 m/s.
                    double faktor = TravelDistanceInfo.dPhase1 / TravelDistanceInfo.dPhase3;
                    TravelDistanceInfo.dPhase1 = Distance / (1 + 1 / faktor);
                    TravelDistanceInfo.dPhase3 = Distance - TravelDistanceInfo.dPhase1;
                    //racunamo brzine u odgovarajucim fazama kojima treba da se dodje do rastojanja
                    //koje imamo u radnom kodu.(kada fazu 1 i 3 svedemo na istu deonicu)
                    if (phase1Acceleration == true)
                        maxSpeed = Math.Sqrt(2 * Acceleration * TravelDistanceInfo.dPhase1 + m_CurrentSpeed * m_CurrentSpeed);
                    else
                        maxSpeed = Math.Sqrt(m_CurrentSpeed * m_CurrentSpeed - 2 * Deceleration * TravelDistanceInfo.dPhase1);
                    // Here Continue is always false, because the else-branch was taken only when
                    // dPhase3 is non-zero. The assignment still follows the flag.
                    if (Continue == true)
                        speedAtDistance = maxSpeed;
                    else
                        speedAtDistance = 0;
                    //van stajalisti
                    if (maxSpeed == 0 || maxSpeed == m_CurrentSpeed)
                    {
                        // A peak of 0, or no change from the current speed, leaves no speed change
                        // to time, so both phases get zero time instead of dividing by a zero
                        // average.
                        TravelDistanceInfo.tPhase1 = TravelDistanceInfo.tPhase3 = 0;
                    }
                    else
                    {
                        if (phase1Acceleration == true)
                            TravelDistanceInfo.tPhase1 = TravelDistanceInfo.dPhase1 / ((maxSpeed + m_CurrentSpeed) / 2);
                        else
                            TravelDistanceInfo.tPhase1 = TravelDistanceInfo.dPhase1 / ((m_CurrentSpeed + maxSpeed) / 2);
                        // Phase 3 runs from the peak speed down to the end speed, and its time is
                        // the distance divided by their average.
                        TravelDistanceInfo.tPhase3 = TravelDistanceInfo.dPhase3 / ((maxSpeed + speedAtDistance) / 2);
                    }
                }
            }
            else                //restojanje za drugu fazu.
            {                   //gornja varijanta problem prve faze,ispod mogucnost
                // Long enough for all three phases: the remainder is covered at MaxSpeed. For
                // example, 20 m minus 4 m minus 4 m leaves 12 m, which takes 3 s at 4 m/s.
                TravelDistanceInfo.dPhase2 = Distance - (TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase3);
                //znaci sve tri faze se izvrsavaju i masina dojuri nazad !!!! da se utvrdi da li je ovde ok brzine
                TravelDistanceInfo.tPhase2 = TravelDistanceInfo.dPhase2 / MaxSpeed;
                speedAtDistance = MaxSpeed;
            }
            //this is for traveling condition (slow down to speed 0)
            if (Continue == false)
            {
                // A stopping vehicle always ends at 0 m/s, whichever branch computed the end speed
                // above.
                speedAtDistance = 0; //mine car must stoped if idle
            }

            // With OnlyCalculate set, no time passes and no statistic changes, but m_CurrentSpeed
            // and the phase values in TravelDistanceInfo are still overwritten below.
            if (!OnlyCalculate)
            {
                // Each phase is recorded in TravelDistanceInfo before its Hold, with its start
                // time and the distance covered so far. This lets GetCurrentDistanceFromStartLoc
                // compute the position at any moment during the hold. The order Acc,
                // ConstantSpeed, Dec, None must match the order of the holds.
                if (AnimationExist)
                {
                    //phase 1
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.Acc, 0,
                        Scheduler.scheduler().CurrentTime(), this.m_CurrentSpeed, maxSpeed, phase1Acceleration);
                    // Zero-length phases are skipped so that no Hold(0) is issued.
                    if (TravelDistanceInfo.tPhase1 != 0)
                    {
                        Hold(TravelDistanceInfo.tPhase1);
                    }
                    //phase 2
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.ConstantSpeed, TravelDistanceInfo.dPhase1,
                        Scheduler.scheduler().CurrentTime(), maxSpeed, maxSpeed, false);
                    if (TravelDistanceInfo.tPhase2 != 0)
                    {
                        Hold(TravelDistanceInfo.tPhase2);
                    }
                    //phase 3
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.Dec, TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase2,
                        Scheduler.scheduler().CurrentTime(), maxSpeed, speedAtDistance, false);
                    if (TravelDistanceInfo.tPhase3 != 0)
                    {
                        Hold(TravelDistanceInfo.tPhase3);
                    }
                    // The closing None record carries the full distance and zero speeds, so
                    // position queries after arrival return the end point.
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.None, TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase2 + TravelDistanceInfo.dPhase3,
                        Scheduler.scheduler().CurrentTime(), 0, 0, false);
                }
                else
                {
                    // Without animation, a single record covers the whole trip, and the three
                    // holds run back to back. The total elapsed time is the same as in the
                    // animated path.
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.ConstantSpeed, 0, Scheduler.scheduler().CurrentTime(), 
                        MaxSpeed, speedAtDistance, false);
                    Hold(TravelDistanceInfo.tPhase1);
                    Hold(TravelDistanceInfo.tPhase2);
                    Hold(TravelDistanceInfo.tPhase3);
                }
            }
            //save current speed (what speed machine had when leaving from current point)
            m_CurrentSpeed = speedAtDistance;
            //if this is not temporal calculation we are saving time passed in traveled meters.
            if (OnlyCalculate == false)
            {
                m_StatisticTravelledMeters += Distance;
            }

            return TravelDistanceInfo.tPhase1 + TravelDistanceInfo.tPhase2 + TravelDistanceInfo.tPhase3;
        }
        #endregion 

        #region Constants

        /// <summary>
        /// Max value used in validation of property values.
        /// </summary>
        private const int MAX = 2000000000; //max possible value for int...
        #endregion

        #region Public Variables

        /// <summary>
        /// If true at serialization it will not serialize.
        /// </summary>
        public static bool TestSave = false;

        #endregion

        #region Public Enums

        /// <summary>
        /// More detailed state sof vehicle (used when initializing data for animations
        /// stored in database).
        /// </summary>
        public enum VehicleSubStateEnum
        {
            /// <summary>
            /// Empty state without meaning (not used).
            /// </summary>
            None = 0,
            /// <summary>
            /// Vehicle is waiting to pass another vehicle or getting by another
            /// vehicle.
            /// </summary>
            Traffic = 1,
            /// <summary>
            /// Vehicle is waiting for next task.
            /// </summary>
            Waittime = 2,
            /// <summary>
            /// Vehicle is transportating entity.
            /// </summary>
            Travel = 3,
            /// <summary>
            /// Vehicle is waiting for the resources needed for 
            /// next operation
            /// </summary>
            WaitEquipment = 4,
            Unknown,
            Waiting,
            Idle,
            Normal,
            WaitForBreak,
            Broken,
            SubstateWaiting4Other,
            Queueing,
            EndCycleWait,
            WaitingForLoader,
            Loading,
            MeetingSubState,
            WaitingAtInLoc,
            Queuing,
            SubstateNoSubstate = None,
            Travelling = Travel
        }
        #endregion

        #region Protected Variables

        /// <summary>
        /// Indicates whether to save output data or not
        /// True: Save output data
        /// False: Do not save output data
        /// </summary>
        public bool SaveOutputData = true;

        /// <summary>
        /// Old state (used in some cases).
        /// </summary>
        protected ObjectStateEnum OldState; 
        /// <summary>
        /// List of next states (MachineBase always call GetNextState from 
        /// user derived class, and gets the last state in this order the
        /// list is handeled LIFO).
        /// </summary>
        protected StateList NextState = new StateList();

        /// <summary>
        /// Object that handles MTBF in this machine
        /// </summary>
        protected CMTBF MTBF;

        /// <summary>
        /// Object that handles PM in this machine
        /// </summary>
        protected CPM PM;
        /// <summary>
        /// List of array of statistic resource init at :
        /// next period reset and deserialization, filled with Statistics array
        /// values.
        /// </summary>
        public ArrayList StatisticResourceList = new ArrayList();

        /// <summary>
        /// List of array of statistic substate init at :
        /// next period reset and deserialization, filled with SubStatistics 
        /// array values.
        /// </summary>
        public ArrayList StatisticSubResourceList = new ArrayList();

        /// <summary>
        /// Initialization control, sets to default externaly if reseting (for
        /// not using Activation method).
        /// </summary>
        private bool Initialized = false;

        /// <summary>
        /// Time of last statistic recording event.
        /// </summary>
        protected double LastStatisticsTime;
        /// <summary>
        /// Time of last substatistic recording event.
        /// </summary>
        private double LastSubStatisticsTime;

        /// <summary>
        /// Array of statistic for this vehicle.
        /// Work, Idle, Broken, PM
        /// </summary>
        public double[] Statistics =
            new double[Enum.GetValues(typeof(ObjectStateEnum)).Length];

        /// <summary>
        /// Array of substatistic for this vehicle.
        /// None, Traffic, Waittime,Travel
        /// </summary>
        public double[] SubStatistics =
            new double[Enum.GetValues(typeof(VehicleSubStateEnum)).Length];

        /// <summary>
        /// Maximum speed this vehicle can reach.
        /// </summary>
        public double MaxSpeed = 1;

        #endregion

        #region Public variables and routines Set/Get

        /// <summary>
        /// ID of this vehicle.
        /// </summary>
        public Guid ID
        {
            get
            {
                return m_ID;
            }
        }

        /// <summary>
        /// Name of this vehicle
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // The base name is set before the character check, so a rejected value has already
                // reached SetName when the exception is thrown.
                SetName(value);
                if (!CHelper.Instance.CheckString(value))
                {
                    throw new Exception("Name can only contain characters a..z, A..Z, 0..9, -, ., _ and ' '");
                }
                m_Name = value;
                ThreadName = value;
            }
        }

        /// <summary>
        /// Current speed of this vehicle.
        /// </summary>
        public double CurrentSpeed
        {
            get
            {
                return m_CurrentSpeed;
            }
            set
            {
                // Zero is rejected, so a stopped vehicle cannot be set through this property.
                // Travel and reset write the field directly.
                if ((value > 0) && (value <= MAX))
                {
                    m_CurrentSpeed = value;
                }
                else
                {
                    throw new Exception(string.Format("Current speed value must be above 0 and max {0}", MAX));
                }
            }
        }

        /// <summary>
        /// Acceleration of this vehicle.
        /// </summary>
        public double Acceleration
        {
            get
            {
                return m_Acceleration;
            }
            set
            {
                if ((value > 0) && (value <= MAX))
                {
                    m_Acceleration = value;
                }
                else
                {
                    throw new Exception(string.Format("Acceleration value must be above 0 and max {0}", MAX));
                }
            }
        }

        /// <summary>
        /// Decceleration of this vehicle.
        /// </summary>
        public double Deceleration
        {
            get
            {
                return m_Deceleration;
            }
            set
            {
                if ((value > 0) && (value <= MAX))
                {
                    m_Deceleration = value;
                }
                else
                {
                    throw new Exception(string.Format("Deceleration value must be above 0 and max {0}", MAX));
                }
            }
        }

        /// <summary>
        /// Current loading capacity in cubic meters.
        /// </summary>
        public int LoadingCapacity
        {
            get
            {
                return m_LoadingCapacity;
            }
            set
            {
                if ((value > 0) && (value <= MAX))
                {
                    m_LoadingCapacity = value;
                }
                else
                {
                    throw new Exception(string.Format("Loading capacity value must be between 0 and {0}", MAX));
                }
            }
        }

        /// <summary>
        /// Current loading time.
        /// </summary>
        public int LoadingTime
        {
            get
            {
                return m_LoadingTime;
            }
            set
            {
                // Zero is allowed for loading and dumping times. Capacity, speed and rates must be
                // strictly positive.
                if ((value >= 0) && (value <= MAX))
                {
                    m_LoadingTime = value;
                }
                else
                {
                    throw new Exception(string.Format("Loading time value must be between 0 and {0}", MAX));
                }
            }
        }

        /// <summary>
        /// Current dumping time.
        /// </summary>
        public int DumpingTime
        {
            get
            {
                return m_DumpingTime;
            }
            set
            {
                if ((value >= 0) && (value <= MAX))
                {
                    m_DumpingTime = value;
                }
                else
                {
                    throw new Exception(string.Format("Dumping time value must be between 0 and {0}", MAX));
                }
            }
        }

        /// <summary>
        /// Object state wich describes the current state of vehicle
        /// more detailed than
        /// </summary>
        public VehicleSubStateEnum SubState
        {
            get
            {
                return m_SubState;
            }
        }

        /// <summary>
        /// More precise state of vehicle.
        /// </summary>
        public ObjectStateEnum State
        {
            get
            {
                return m_State;
            }
        }

        /// <summary>
        /// Number of substatistics.
        /// </summary>
        public virtual int NumberOfSubStatistics
        {
            get
            {
                // The count leaves out None, which has no meaningful statistic.
                Array subStateArray = Enum.GetValues(typeof(VehicleSubStateEnum));
                return subStateArray.Length - 1;
            }
        }

        /// <summary>
        /// Actual operating hours
        /// </summary>
        public double CurrentOperatingSeconds
        {
            get
            {
                return m_CurrentOperatingSeconds;
            }
            set
            {
                if (value < 0)
                {
                    throw new Exception("Current operating hours cannot be below 0");
                }
                m_CurrentOperatingSeconds = value;
            }
        }

        /// <summary>
        /// Number of travelled meters.
        /// </summary>
        public double StatisticTravelledMeters
        {
            get
            {
                return m_StatisticTravelledMeters;
            }
            set
            {
                if (value < 0)
                {
                    throw new Exception("Statistics for travelled distance must be 0 or above!");
                }
                m_StatisticTravelledMeters = value;
            }
        }
        #endregion

        #region Private/Protected Variables that uses routines for access

        /// <summary>
        /// Description how travel on the tunnel mine is done. (
        /// Used for animating purposes don not use it for other purposes
        /// because it will destroy animation).
        /// </summary>
        protected TravelInfo TravelDistanceInfo = new TravelInfo();

        /// <summary>
        /// Weather PM is enabled or disabled.
        /// </summary>
        protected bool PMEnabled
        {
            get
            {
                return m_PMEnabled;
            }
            set
            {
                // Enabling requires a PM object, while disabling is always allowed.
                if (value == true && PM == null)
                {
                    throw new Exception("PM cannot be null when enabling PM!");
                }
                m_PMEnabled = value;
            }
        }
        #endregion

        #region Private/Protected Variables

        /// <summary>
        /// Name of this vehicle.
        /// </summary>
        private string m_Name = "";
        /// <summary>
        /// Current spped that vehicle has.
        /// </summary>
        private double m_CurrentSpeed;
        /// <summary>
        /// Acceleration at wich vehicle can reach MaxSpeed.
        /// </summary>
        private double m_Acceleration = 1;
        /// <summary>
        /// Decceleration at wich vehicle moves.
        /// </summary>
        private double m_Deceleration = 1;
        /// <summary>
        /// Loading Capacity of vehicle in cubic meters
        /// </summary>
        private int m_LoadingCapacity = 1;
        /// <summary>
        /// Time needed to load vehicle.
        /// </summary>
        private int m_LoadingTime;
        /// <summary>
        /// Time needed to dump vehicle.
        /// </summary>
        private int m_DumpingTime;
        /// <summary>
        /// State of this vehicle.
        /// </summary>
        protected ObjectStateEnum m_State;
        /// <summary>
        /// Substate of this vehicle.
        /// </summary>
        protected VehicleSubStateEnum m_SubState;
        /// <summary>
        /// How much time machine was in work state.
        /// </summary>
        private double m_CurrentOperatingSeconds;
        /// <summary>
        /// Serialized as "pmenabled". Read back without checking for PM, because this field is set
        /// directly, not through the PMEnabled setter.
        /// </summary>
        private bool m_PMEnabled;
        /// <summary>
        /// Distance travelled in meters from machine initialization
        /// or new period reset.
        /// </summary>
        private double m_StatisticTravelledMeters;
        /// <summary>
        /// ID of this vehicle in tunnel mine.
        /// </summary>
        private Guid m_ID;
        private bool disposed;
        #endregion

        #region Public classes and structs

        /// <summary>
        /// This class is used for describing travel through tunnel
        /// mine, used for animating purposes.
        /// </summary>
        public class TravelInfo
        {
            /// <summary>
            /// Phase of travel one of Acc, ConstantSpeed, Dec, None.
            /// </summary>
            public enum PhaseEnum
            {
                /// <summary>
                /// Transportation ended
                /// </summary>
                None = 0,
                /// <summary>
                /// Transportation is in acceleration phase.
                /// </summary>
                Acc = 1,
                /// <summary>
                /// Transportation is in decelerration phase.
                /// </summary>
                Dec = 2,
                /// <summary>
                /// Trasnportation is in constant speed phase.
                /// </summary>
                ConstantSpeed = 3
            }
            /// <summary>
            /// Current phase of travel.
            /// </summary>
            public PhaseEnum Phase = PhaseEnum.Acc;
            /// <summary>
            /// Used for calculating if travel has acceleratiion in
            /// this phase or not.
            /// </summary>
            public bool Acceleration;
            /// <summary>
            /// Starting time of recording this info.
            /// </summary>
            public double TimeRecorded;
            /// <summary>
            /// Total travel distance recorded so far.
            /// </summary>
            public double DistanceRecorded;
            /// <summary>
            /// Speed of machine at start of recording this phase... used in
            /// calculations comparing to the end speed so both values are needed.
            /// </summary>
            public double StartSpeed;
            /// <summary>
            /// Speed of machine at end of recording this phase... used in
            /// calculations comparing to the start speed so both values are needed.
            /// </summary>
            public double EndSpeed;
            /// <summary>
            /// Time needed for phase 1 (acceleration).
            /// </summary>
            internal double tPhase1;
            /// <summary>
            /// Time needed for costant velocity phase (no acceleration).
            /// </summary>
            internal double tPhase2;
            /// <summary>
            /// Time needed for phase 3 (decceleration).
            /// </summary>
            internal double tPhase3;
            /// <summary>
            /// Distance needed for phase 1 (acceleration).
            /// </summary>
            internal double dPhase1;
            /// <summary>
            /// Distance needed for costant velocity phase (no acceleration).
            /// </summary>
            internal double dPhase2;
            /// <summary>
            /// Distance needed for phase 3 (decceleration).
            /// </summary>
            internal double dPhase3;
            /// <summary>
            /// Used for precisely entering new parameters for describing current
            /// phase.
            /// </summary>
            /// <param name="phase">Phase of travel.</param>
            /// <param name="distance">Recorded distance so far.</param>
            /// <param name="time">Time recording started.</param>
            /// <param name="startSpeed">Start speed.</param>
            /// <param name="endSpeed">End speed.</param>
            /// <param name="acceleration">Weather movement have acceleration.</param>
            public void SetInfo(PhaseEnum phase, double distance, double time, double startSpeed, double endSpeed, bool acceleration)
            {
                // All six values are replaced together, so a position query never mixes data from
                // two phases.
                Phase = phase;
                DistanceRecorded = distance;
                TimeRecorded = time;
                Acceleration = acceleration;
                StartSpeed = startSpeed;
                EndSpeed = endSpeed;
            }
        }
        #endregion
    }
}
