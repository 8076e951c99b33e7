using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using SimBasics;
using SimCore;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// MineVehicle is the base for all mine vehicles. It contains all basic functionality of a vehicle.
	/// </summary>
	[Serializable]
	public partial class MineVehicle : CVehicleBase, ISerializable, SimBasics.I3DObject, IResourceUser
	{
		/// <summary>
		/// Enum defining the type of vehicle. Not to be confused with ObjectTypeEnum which is used in the layout.
		/// </summary>
		public enum VehicleTypeEnum
		{
			All,
			Drillrig,
			Loader4Blast,
			Loader,
			Truck,
			Concrete,
			ShotCrete,
			BoltDriller,
			Scaler,
			Other,
			CableBolter,
			LongHole,
			Train,
			WaterVehicle,
			MultiFunctional,
			ContinuousMiner,
			Excavator,
			BulldozerEquipment,
			DumpTruck,
			HaulTruck,
			Invalid,
			EquipmentCarrier,
			ShuttleCar,
			WaterTruck,
			EmptyHaulTruck,
			OreHaulTruck,
			WasteHaulTruck,
			CementTruck,
			D10,
			Mobile_Conveyor,
			RevitalisationMachine,
			Development_Machine,
			Conveyor,
			DrillMachine,
			Crusher,
			Hauler,
			DrillBoomer,
			MiningShovel,
			Hopper,
			Sinkingshaft,
			Windingengine,
			ResinSprayboomer,
			Both,
			Stationary,
			VehicleTypeShearer,
			VehicleTypeShuttleCar,
			VehicleTypeBelt,
			VehicleTypeConveyor,
			VehicleTypeRoadheader,
			VehicleTypeRockdrill,
			VehicleTypeMPF
		}

		/// <summary>
		/// Enum defining the work phase during an activity.
		/// </summary>
		public enum WorkPhaseEnum
		{
			None,
			TowardsWorkLoc,
			AtWorkLoc,
			FromWorkLoc
            , Dumping,
            TowardsHomeLoc
		}

		/// <summary>
		/// Value representing a full turn (100 percent).
		/// </summary>
		protected const int DrillLengthPerTurn = 100;
		/// <summary>
		/// Wait identity used when the end date is reached.
		/// </summary>
		private const byte WAITIDENT_ENDDATE = 1;
		/// <summary>
		/// Wait identity used when a planned non available period starts.
		/// </summary>
		private const byte WAITIDENT_NONPLANNED = 2;

		/// <summary>
		/// A static get process of distributions
		/// </summary>
		internal static CDistribution Distribution = new CDistribution(CDistribution.MGSeed,CDistribution.LCGSeed);

		/// <summary>
		/// Table with readable names of the vehicle types.
		/// </summary>
		private static Hashtable htTypes = null;

		/// <summary>
		/// Class responsible for reservations made by a vehicle.
		/// It can also mark if the vehicle is already trying to perform work on that location.
		/// </summary>
		public class ReservationList
		{
			List<ReservationInfo> list = new List<ReservationInfo>(5);

			/// <summary>
			/// Adds a reservation.
			/// </summary>
			/// <param name="locID">The location ID</param>
			/// <param name="act">The activit y</param>
			/// <param name="round">The round</param>
			/// <param name="workNow">If it's currently trying to work</param>
			public void Add(Guid locID, Activity act, int round, bool workNow)
			{
				ReservationInfo info = new ReservationInfo(locID, act, round, workNow);
				list.Add(info);
			}

			/// <summary>
			/// Removes a reservation.
			/// </summary>
			/// <param name="locID">The location ID</param>
			public void Remove(Guid locID)
			{
				for (int i = 0 ; i < list.Count ; i++)
				{
					if (list[i].LocationID == locID)
					{
						list.RemoveAt(i);
						return;
					}
				}
			}

			/// <summary>
			/// Checks if a location has a reservation.
			/// </summary>
			/// <param name="locID">Location ID</param>
			/// <param name="act">The activity</param>
			/// <param name="round">The round</param>
			/// <returns>True if reserved, otherwise false.</returns>
			public bool IsReserved(Guid locID, Activity act, int round)
			{
				int i;
				ReservationInfo info = null;
				for (i = 0 ; i < list.Count ; i++)
				{
					info = list[i];
					if (info.LocationID == locID && info.ReservedActivity == act)
					{
						if (round == -1 || info.CurrentRound == round)
							return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Checks if the vehicle are trying to work at it at the moment.
			/// </summary>
			/// <param name="locID">Location ID</param>
			/// <param name="act">The activity</param>
			/// <param name="round">The round</param>
			/// <returns>True if trying to work, otherwise false.</returns>
			public bool IsForWorkNow(Guid locID, Activity act, int round)
			{
				int i;
				ReservationInfo info = null;
				for (i = 0 ; i < list.Count ; i++)
				{
					info = list[i];
					if (info.LocationID == locID && info.ReservedActivity == act)
					{
						if (round == -1 || info.CurrentRound == round)
							return info.WorkNow;
					}
				}
				return true;
			}

			/// <summary>
			/// Clears the list.
			/// </summary>
			public void Clear()
			{
				list.Clear();
			}

			/// <summary>
			/// Checks if the reservation list is empty.
			/// </summary>
			public bool IsEmpty
			{
				get
				{
					return list.Count == 0;
				}
			}
		}

		class ReservationInfo
		{
			public Guid LocationID;
			public Activity ReservedActivity;
			public int CurrentRound;
			public bool WorkNow = true;

			public ReservationInfo(Guid locID, Activity act, int currentRound, bool workNow)
			{
				this.LocationID = locID;
				this.ReservedActivity = act;
				this.CurrentRound = currentRound;
				this.WorkNow = workNow;
			}
		}

		/// <summary>
		/// Determine if we shall enable automated minor mobilization for drillrigs (if true) 
		/// or we let the model decide what shall happen (if false).
		/// </summary>
		public static bool EnableAutoMinorMobilization = false;

		/// <summary>
		/// The <see cref="PossibleActivities"/>.
		/// </summary>
		public ActivityTypeEnum[] PossibleActivities;
		/// <summary>
		/// The <see cref="m_Type"/>.
		/// </summary>
		private VehicleTypeEnum m_Type = VehicleTypeEnum.Loader;
		/// <summary>
		/// The <see cref="AllowedMineAreas"/>.
		/// </summary>
		public int[]	AllowedMineAreas;
		/// <summary>
		/// The <see cref="ActivityTimes"/>.
		/// </summary>
		public DistributionInfoList		ActivityTimes;
		/// <summary>
		/// Master type of the vehicle. Used when transmitting data to the map editor.
		/// </summary>
		public ObjectTypeEnum MasterVehicle;
		/// <summary>
		/// The <see cref="ShiftSchedule"/>.
		/// </summary>
		public Shift ShiftSchedule;
		/// <summary>
		/// Total work time performed by the vehicle.
		/// </summary>
		public double WorkTime;
		/// <summary>
		/// Total operating time in the engine.
		/// </summary>
		public double DieselTime;
		/// <summary>
		/// Total operating time in electrical equipment.
		/// </summary>
		public double ElectricalTime;
		/// <summary>
		/// Determines which other vehicles the vehicle needs to wait for.
		/// </summary>
		public IDGroupList NotAvailableDependency;
		/// <summary>
		/// Percentage utilization of vehicle for the current statistisc interval.
		/// </summary>
		public double StatisticsUtilization;
		/// <summary>
		/// Time schedule for performing tasks.
		/// </summary>
		public TimeSchedule WorkTimeSchedule;
		/// <summary>
		/// The <see cref="m_PMschedule"/>.
		/// </summary>
		private PMSchedule m_PMschedule;
		/// <summary>
		/// The <see cref="ResourcePoolRequirements"/>.
		/// </summary>
		public ResourceRequirementInfoList ResourcePoolRequirements;
		/// <summary>
		/// Set to true if the vehicle couldn't get its resource requirements satisfied.
		/// </summary>
		public bool ResourceShortage = false;
		/// <summary>
		/// Set if the vehicle has locked another. Or set to null
		/// </summary>
		public MineVehicle LockedVehicle = null;
		/// <summary>
		/// Specifies if the start date should be used.
		/// </summary>
		public bool UseStartDate = false;
		/// <summary>
		/// Specifies if the end date should be used. 
		/// </summary>
		public bool UseEndDate = false;
		/// <summary>
		/// The <see cref="AdvancedGeneralAvailability"/>.
		/// </summary>	
		public GeneralAvailabilityChanger AdvancedGeneralAvailability;
		/// <summary>
		/// Total time spent working at faces.
		/// </summary>
		public double StatisticTotalWorkTimeAtFaces;
		/// <summary>
		/// Total setups at faces.
		/// </summary>
		public int StatisticTotalSetups;
		/// <summary>
		/// The size of the boom the vehicle has in meters. Decides how close to the tunnel front it must stand.
		/// Most valid for drillrigs and scalers but can be set for other vehicles as well.
		/// </summary>
		public short Size;
		/// <summary>
		/// Is possible to set time affection for activities. This would probably be altered at some later point.
		/// </summary>
		public TimeAffection TimeAffectionInfo = new TimeAffection();
		/// <summary>
		/// Work time statistics per section.
		/// </summary>
		public WorkAtSectionList WorkTimeAtSections = new WorkAtSectionList();
		/// <summary>
		/// Order list used when the vehicle is waiting while not available.
		/// </summary>
		public COrderList WaitOL = new COrderList();
		/// <summary>
		/// Determines if if we should use drilling speed rock properties.
		/// </summary>
		public bool UseFillFactor = true;
		/// <summary>
		/// Multiplication factor to use when a minor mobilization is performed.
		/// </summary>
		public double FactorForMinorMobilization;
		/// <summary>
		/// Total meter developed during work.
		/// </summary>
		public double StatisticsMetersDeveloped;
		/// <summary>
		/// Total number of faces this vehicle has developed.
		/// </summary>
		public int StatisticsNumberOfRounds;
		/// <summary>
		/// Keeps statistics on how much time the vehicle have spent at each of its locations.
		/// </summary>
		public WorkAtLocationList WorkTimeAtLocations;
		/// <summary>
		/// Current state of the general availability.
		/// </summary>
		int generalAvailability = DrillLengthPerTurn;
		/// <summary>
		/// <see cref="WorkTimeAtLocationsStatisticEnable"/>
		/// </summary>
		public bool WorkTimeAtLocationsStatisticEnable = false;
		/// <summary>
		/// Chance in % to repair in workshop instead of continuing vehicle specific work that was about to start.
		/// </summary>
		public int ChansToRepairInWorkShop = 100;
		/// <summary>
		/// Id of location where vehicle shall stand when standing idle.
		/// </summary>
		public Guid IdleLocationID = Guid.Empty;
		/// <summary>
		/// For vehicles that has several locations that it must move to per cycle we must determine that the speed limits shall not override calculations.
		/// </summary>
		public bool OverrideSpeedLimitForLayout = false;
		/// <summary>
		/// Determines if we shall prioritise locations that already was started upon.
		/// </summary>
		public bool PrioritiseAreas = false;
		/// <summary>
		/// Determies if we can use times for individual production locations.
		/// </summary>
		public bool CanHaveActivityTimesForProductionDrilling = false;
		/// <summary>
		/// Times for activities for production locations separated from the rest.
		/// </summary>
		public DistributionInfoList ActivityTimesForProduction;
		/// <summary>
		/// Mobilization times.
		/// </summary>
		public int[] MobilizationTimes = new int[4];
		/// <summary>
		/// Where to start work at when the simluation starts
		/// </summary>
		public int StartToWorkAt = 0;
		/// <summary>
		/// <see cref="CurrentActivityExtraTime"/>
		/// </summary>
		public int CurrentActivityExtraTime = 0;
		/// <summary>
		/// ID of location the vehicle shall start simulation at.
		/// </summary>
		public int StartPositionID = 0;
		/// <summary>
		/// Work rules to apply
		/// </summary>
		public WorkConstraints WorkRules;
		/// <summary>
		/// Start Date to use at model.
		/// </summary>
		public DateTime StartDate = DateTime.Today;
		/// <summary>
		/// End date to use at model.
		/// </summary>
		public DateTime EndDate = DateTime.Today;
		/// <summary>
		/// The time performance change list for this vehicle.
		/// </summary>
		public ChangeList TimePerformance;
		/// <summary>
		/// Reservations done by vehicle
		/// </summary>
		public ReservationList Reservations = new ReservationList();
		/// <summary>
		/// Statistic about breaks.
		/// </summary>
		public SequenceStatistic	StatisticsBreaks;
		/// <summary>
		/// Planned periods where vehicle is not available (next day and the start and end time of that period).
		/// </summary>
		public System.Collections.Generic.List<DateTime[]> PlannedPeriodsNotAvailable;
		/// <summary>
		/// Stores next non available period.
		/// </summary>
		public NextNonAvailablePeriodInfo NextNonAvailableInfo;
		/// <summary>
		/// The last time the vehicle checked for a work that it didn't get.
		/// </summary>
		private double lastCheckedTime = -1;
		/// <summary>
		/// List of vehicles that this vehicle is tailing in a single lane tunnel.
		/// </summary>
		public List<MineVehicle> TailingMachines = new List<MineVehicle>();
		/// <summary>
		/// Determines if vehicle other than production vehicles shall have times for their activities.
		/// </summary>
		public bool MustHaveActivityTimes = true;
		/// <summary>
		/// Do not start work before this simlution time occur.
		/// </summary>
		public int DoNotStartWorkBefore = 0;
		/// <summary>
		/// Where and how the vehicle starts when the run starts, null for a plain start.
		/// </summary>
		public VehicleStartSettings StartSettings;
		/// <summary>
		/// Short stops of the vehicle, null if not used.
		/// </summary>
		public Availability MicroAvailability;
		/// <summary>
		/// The preventive maintenance schedules of the vehicle, null for none.
		/// </summary>
		public PMScheduleMulti PMscheduleData;
		/// <summary>
		/// What the vehicle consumes per work hour, null if not collected.
		/// </summary>
		public ConsumablesValues Consumables;
		/// <summary>
		/// When the vehicle works autonomously; used if <see cref="IsAutonomousEnabled"/>.
		/// </summary>
		public AutomationInfo AutomationSettings = new AutomationInfo();
		/// <summary>
		/// Whether the vehicle may work autonomously, as ticked on its Advanced page (<see cref="AutomationInfo.Enable"/>).
		/// </summary>
		public bool IsAutonomousEnabled
		{
			get { return AutomationSettings.Enable; }
		}
		/// <summary>
		/// The user-defined activities the vehicle may perform, null if none is specified.
		/// </summary>
		public List<ActivityInfoForUserActivity> UserDefinedActivities;
		/// <summary>
		/// The activities the vehicle may perform and their times, null if none is specified.
		/// </summary>
		public ActivityInfoList ActivityInfoList;
		/// <summary>
		/// Times of a phase (0 is the first) of an activity type in <see cref="ActivityInfoList"/>; null when not set.
		/// </summary>
		protected DistributionInfoList ActivityTimesOf(ActivityTypeEnum type, int phase)
		{
			ActivityInfo info = ActivityInfoList == null ? null : ActivityInfoList.Find(ActivityCategoryEnum.ALLActivities, type, Guid.Empty);
			return info == null || info.ActivityTimes == null || info.ActivityTimes.Count <= phase ? null : info.ActivityTimes[phase];
		}
		/// <summary>
		/// Whether all user-defined activities are allowed when <see cref="UserDefinedActivities"/> is null.
		/// </summary>
		public bool AllowAllUserDefinedActivtitiesIfNoneIsSpecified = true;
		/// <summary>
		/// Whether busy and travel time is also added to the section the vehicle is in.
		/// </summary>
		public bool CollectSpentTimeStatisticsPerSection = false;
		/// <summary>
		/// Travelled meters per report period.
		/// </summary>
		public List<ValueInfo> StatisticPeriodicTravelledDistance;
		/// <summary>
		/// Breakdowns per report period.
		/// </summary>
		public List<InfoList> StatisticsPeriodicBrokenInfo;
		/// <summary>
		/// Work time per location and report period.
		/// </summary>
		public WorkAtLocationStatisticsList StatisticsPeriodicWorkTimeAtLocations;
		/// <summary>
		/// Work time per section and report period.
		/// </summary>
		public WorkAtLocationStatisticsList StatisticsPeriodicWorkTimeAtSections;
		/// <summary>
		/// Time per state and report period.
		/// </summary>
		public TimeStatisticsInfoList StatisticsTimePerTimeTypePerPeriod = new TimeStatisticsInfoList();
		/// <summary>
		/// Time per sub-state and report period.
		/// </summary>
		public TimeStatisticsInfoList StatisticsSubTimePerTimeTypePerPeriod = new TimeStatisticsInfoList();
		/// <summary>
		/// The sequence of states of the vehicle, collected if the settings ask for it.
		/// </summary>
		public VehicleStatisticStateInfoList StatisticsVehicleStates = new VehicleStatisticStateInfoList();

		/// <summary>
		/// Order list of the vehicle when waiting at a location for the vehicle to finish its current work.
		/// </summary>
		internal COrderList			IdleOL = new COrderList();
		/// <summary>
		/// The <see cref="LockedLocations"/>.
		/// </summary>
		internal LockList			LockedLocations = new LockList();
		/// <summary>
		/// Determines if long length shall be used at idle
		/// </summary>
		internal bool LongPauseLength;
		/// <summary>
		/// Speed when driving upwards
		/// </summary>
		private double				m_SpeedUp = 6.94;
		/// <summary>
		/// Speed when driving flat or downwards.
		/// </summary>
		private double				m_SpeedFlatAndDown = 6.94;
		/// <summary>
		/// If the vehicle is currently not working.
		/// </summary>
		protected bool NotWorking;
		/// <summary>
		/// Current work location attached to properties below.
		/// </summary>
		protected MineLocation		m_WorkLocation;
        /// <summary>
		/// Current location. Attached to properties below.
		/// </summary>
		protected BaseLocation		m_CurrentLocation;
        /// <summary>
		/// Current location where the vehicle shall go. Attached to properties below.
		/// </summary>
		protected BaseLocation		m_Destination;
        /// <summary>
		/// Next location attached to properties below.
		/// </summary>
		protected BaseLocation		m_NextLocation;
		/// <summary>
		/// Preferred activities for this vehicle. It can then wait and see if something happen before it
		/// starts its activity. Or use other times.
		/// </summary>
		private ActivityTypeEnum m_PreferredActivity = ActivityTypeEnum.Any;
		/// <summary>
		/// List of allowed activities.
		/// </summary>
		protected List<ActivityTypeEnum> allowedActivities = null;
		/// <summary>
		/// The <see cref="SimEvents"/>.
		/// </summary>
		protected ArrayList SimEvents = new ArrayList();
		/// <summary>
		/// The <see cref="currentShift"/>.
		/// </summary>
		private ShiftSchedule		currentShift;
		/// <summary>
		/// The <see cref="m_MTBFCollection"/>.
		/// </summary>
		private Availability 	m_MTBFCollection;
		/// <summary>
		/// The <see cref="GeneralAvailabilityLogic"/>.
		/// </summary>
		private GeneralAvailabilityProcess GeneralAvailabilityLogic = null;
		/// <summary>
		/// The <see cref="m_Length"/>.
		/// </summary>
		private int					m_Length;
		/// <summary>
		/// Time left before vehicle is ready to enter a location.
		/// </summary>
		protected double PreparationTimeLeft;
		/// <summary>
		/// Location where vehicle shall go and prepare before beginning work.
		/// </summary>
		protected MineLocation PrepareLocation = null;
		/// <summary>
		/// If preparation is ongoing.
		/// </summary>
		protected bool PreparationOngoing = false;
		/// <summary>
		/// Time when work at the current location started.
		/// </summary>
		private double StatisticStartWorkTimeAtLocation;
		/// <summary>
		/// Set when the vehicle has just got a new work.
		/// </summary>
		internal bool HasJustGotWork;
		/// <summary>
		/// Boolean indicating if the vehicle is locked for one or more machines.
		/// </summary>
		protected bool VehicleLocked = false;
		/// <summary>
		/// The <see cref="vehicleHours"/>.
		/// </summary>
		private int vehicleHours = 0;
		/// <summary>
		/// Specifies if the vehicle has made a reservation that hasn't been decided yet. This is important
		/// to notice if the vehicle shall be able to receive a reservation from another vehicle
		/// </summary>
		private bool ReservationPending = false;
		/// <summary>
		/// Total break time that the vehicle shall take while its not working. Initiate it with
		/// GenerateRandomValue to generate a new value at break.
		/// </summary>
		private double TotalBreakTime = 0;
		/// <summary>
		/// Start of break time.
		/// </summary>
		private double BreakStart = -1;
		/// <summary>
		/// Last break state before the vehicle went to break.
		/// </summary>
		private ObjectStateEnum LastBreakState = ObjectStateEnum.Start;
		/// <summary>
		/// Idle location to stand at when not working.
		/// </summary>
		private MineLocation IdleLocation = null;
		/// <summary>
		/// Determines what vehicle movement we shall perform next.
		/// </summary>
		internal MobilizeEnum NextMobilizeEvent = MobilizeEnum.Prepare;
		/// <summary>
		/// If work location lock shall be released after work.
		/// </summary>
		internal bool ReleaseLocationLock = false;
		/// <summary>
		/// Needed to determine if vehicle shall perform loading or transportation.
		/// </summary>
		private MineVehicle m_lockedBy = null;
		/// <summary>
		/// The <see cref="BestWorkLocation"/>.
		/// </summary>
		protected MineLocation BestWorkLocation = null;
		/// <summary>
		/// Value of the best work location.
		/// </summary>
		protected double BestWorkLocationValue = double.MaxValue;
		/// <summary>
		/// The <see cref="LastActivityDone2"/>.
		/// </summary>
		private ActivityStatus m_LastActivityDone2 = null;
		/// <summary>
		/// Time when the last activity was set, -1 if none.
		/// </summary>
		private double temp = -1;
		/// <summary>
		/// The <see cref="WaitUntilEnd"/>.
		/// </summary>
		private WaitTime WaitUntilEnd = null;
		/// <summary>
		/// The <see cref="EndDateReached"/>.
		/// </summary>
		private bool EndDateReached;
		/// <summary>
		/// Currently managed work phase.
		/// </summary>
		internal WorkPhaseEnum WorkPhase = WorkPhaseEnum.None;
		/// <summary>
		/// If work location shall be set to null.
		/// </summary>
		protected bool ForgetWorkLocation;
		/// <summary>
		/// Number of vehicles that are tailing this one in a narrow tunnel.
		/// </summary>
		internal int NumberOfVehiclesTailing = 0;
		/// <summary>
		/// If only just reserved at work location.
		/// </summary>
		internal bool OnlyReservedAtLocation = false;
		/// <summary>
		/// If we shall finish current work before returning to tramming more ore to tipping place.
		/// </summary>
		protected bool FinishCurrentWork = false;
        /// <summary>
		/// Used to save work times between equal locations.
		/// </summary>
		protected System.Collections.Hashtable PrecalculatedWorkTimes = null;
		/// <summary>
		/// Shift status object used when shift is active.
		/// </summary>
		private ShiftStatus CurrentShiftStatus = null;
		/// <summary>
		/// Determines if we shall recheck prioritized locatoins after we are done with the current work.
		/// </summary>
		internal bool CheckPrioritizedLocations = false;
		/// <summary>
		/// Determines a broken object is non available.
		/// </summary>
		private DateTime[] BrokenIsNonAvailablePeriod = null;
		/// <summary>
		/// Last shift time type that occured.
		/// </summary>
		private ShiftTimeTypeEnum OldTimeType = ShiftTimeTypeEnum.Blank;
		/// <summary>
		/// Last work cycle number that was done by the vehicle.
		/// </summary>
		private int LastWorkCycleNumberDone = -1;
		/// <summary>
		/// Time when current work started, -1 if not working.
		/// </summary>
		private double WorkTimeStarted = -1;
		/// <summary>
		/// Time when counting of travel time started, -1 if not counting.
		/// </summary>
		protected double TimeCountStarted = -1;
		/// <summary>
		/// Time until next break counted from the last shift event.
		/// </summary>
		private double TimeUntilNextBreakFromLastEvent = -1;
		/// <summary>
		/// Time until next shift end counted from the last shift event.
		/// </summary>
		private double TimeWhenNextShiftEndFromLastEvent = -1;

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="CreateSimThread">Specifies if the thread should be added to the simulation browser thread list.</param>
		/// <param name="id">Must be initialized with an unique id.</param>
		public MineVehicle(bool CreateSimThread, Guid id) : base(CreateSimThread, id)
		{
			PossibleActivities = new ActivityTypeEnum[]{ActivityTypeEnum.Other, ActivityTypeEnum.User};
		}

		#region Serialization

		/// <summary>
		/// Custom serializer constructor that deserialize all base class properties. Reinitialize the output. 
		/// </summary>
		/// <param name="info">The data holder.</param>
		/// <param name="context">The context.</param>
		protected MineVehicle(SerializationInfo info, StreamingContext context): base(info, context)
		{
			// The outer catch prints every read failure, including the throw for an unknown
			// version, and passes it on, so a bad stream fails the load.
			try
			{
				int version = 0;

				// Streams written before the version key existed have no "mvVer" entry; the
				// missing-key exception is swallowed so they are read with the version 0 layout.
				try
				{
					version = info.GetInt32("mvVer");
				}
				catch
				{}
				switch (version)
				{
					case 0:
					{
                        m_Type = (VehicleTypeEnum)info.GetValue("Type", typeof(VehicleTypeEnum));
						this.m_PMschedule = (PMSchedule) info.GetValue("PMschedule", typeof(PMSchedule));
						this.PossibleActivities = (ActivityTypeEnum[]) info.GetValue("AllowedActivities", typeof(ActivityTypeEnum[]));
                        AllowedMineAreas = (int[])info.GetValue("AllowedMineAreas", typeof(int[]));
						this.currentShift = (ShiftSchedule) info.GetValue("ShiftSchedule", typeof(ShiftSchedule));
						this.m_MTBFCollection = (Availability) info.GetValue("MTBFCollection", typeof(Availability));
						this.m_Length = info.GetInt32("Length");
						this.ActivityTimes = (DistributionInfoList) info.GetValue("ActivityTimes", typeof(DistributionInfoList));
						// Version 0 stored a single preparation time; it becomes the first
						// mobilization slot and the other three slots stay zero.
						int temp = info.GetInt32("PreparationTime");
						MobilizationTimes[0] = temp;
						// Versions 0 and 1 stored the master flag as a bool, so true maps to
						// Master and false to Slave; Both cannot be expressed in these versions.
						bool bValue = info.GetBoolean("MasterVehicle");
						if (bValue)
							MasterVehicle = ObjectTypeEnum.Master;
						else
							MasterVehicle = ObjectTypeEnum.Slave;
						m_SpeedFlatAndDown = info.GetDouble("Speed1");
						m_SpeedUp = info.GetDouble("Speed2");
						m_PreferredActivity = (ActivityTypeEnum) info.GetValue("PreferredAct", typeof(ActivityTypeEnum));
						// Before version 5 only one allowed activity was stored; Any means no
						// restriction and is kept as a null list, which is how the rest of the
						// class tests for "any activity".
						ActivityTypeEnum allow1 = (ActivityTypeEnum) info.GetValue("AllowedAct", typeof(ActivityTypeEnum));
						if (allow1 == ActivityTypeEnum.Any)
							allowedActivities = null;
						else
						{
							allowedActivities = new System.Collections.Generic.List<ActivityTypeEnum>();
							allowedActivities.Add(allow1);
						}
						this.TimeAffectionInfo = (TimeAffection) info.GetValue("TimeAffection", typeof(TimeAffection));
						vehicleHours = info.GetInt32("VehHours");
						generalAvailability = info.GetInt32("GenAvailability");
						MustHaveActivityTimes = info.GetBoolean("MustHaveActivityTimes");
						// These keys were added later inside version 0 streams, so a missing one
						// stops the rest of this block and leaves the remaining fields at their
						// defaults.
						try
						{
							WorkTimeSchedule = (TimeSchedule) info.GetValue("TimeSched", typeof(TimeSchedule));
							IdleLocationID = (Guid)info.GetValue("IdleLocID", typeof(Guid));
							ChansToRepairInWorkShop = info.GetInt32("Chans2RepairWorkShop");
						}
						catch
						{}
						// Output statistics are present only when the stream was written with
						// SaveOutputData set; this flag must match the writer or the reads throw.
						if (SaveOutputData)
						{
							try
							{
								ElectricalTime = info.GetDouble("ElTime");
								DieselTime = info.GetDouble("DieselTime");
							}
							catch
							{}
							WorkTime = info.GetDouble("WorkTime");
							this.WorkTimeAtSections = (WorkAtSectionList) info.GetValue("WorkTimeAtSections", typeof(WorkAtSectionList));
							StatisticsUtilization = info.GetDouble("StatUtilization");
						}
						break;
					}
					case 1:
					{
                        m_Type = (VehicleTypeEnum)info.GetValue("Type", typeof(VehicleTypeEnum));
                        this.m_PMschedule = (PMSchedule)info.GetValue("PMschedule", typeof(PMSchedule));
						this.PossibleActivities = (ActivityTypeEnum[]) info.GetValue("AllowedActivities", typeof(ActivityTypeEnum[]));
                        AllowedMineAreas = (int[])info.GetValue("AllowedMineAreas", typeof(int[]));
						this.currentShift = (ShiftSchedule) info.GetValue("ShiftSchedule", typeof(ShiftSchedule));
						this.m_MTBFCollection = (Availability) info.GetValue("MTBFCollection", typeof(Availability));
						this.m_Length = info.GetInt32("Length");
						this.ActivityTimes = (DistributionInfoList) info.GetValue("ActivityTimes", typeof(DistributionInfoList));
						this.MobilizationTimes = (int[]) info.GetValue("PrepTime", typeof(int[]));
						// Older streams held three mobilization times; they are padded to four so
						// that indexing by every MobilizeEnum value stays in range, with the new
						// slot zero.
						if (MobilizationTimes.Length == 3)
						{
							int[] oldTimes = new int[4];
							Array.Copy(MobilizationTimes, 0, oldTimes, 0, 3);
							MobilizationTimes = oldTimes;
						}
						bool bValue = info.GetBoolean("MasterVehicle");
						if (bValue)
							MasterVehicle = ObjectTypeEnum.Master;
						else
							MasterVehicle = ObjectTypeEnum.Slave;
						m_SpeedFlatAndDown = info.GetDouble("Speed1");
						m_SpeedUp = info.GetDouble("Speed2");
						m_PreferredActivity = (ActivityTypeEnum) info.GetValue("PreferredAct", typeof(ActivityTypeEnum));
						ActivityTypeEnum allow1 = (ActivityTypeEnum) info.GetValue("AllowedAct", typeof(ActivityTypeEnum));
						if (allow1 == ActivityTypeEnum.Any)
							allowedActivities = null;
						else
						{
							allowedActivities = new System.Collections.Generic.List<ActivityTypeEnum>();
							allowedActivities.Add(allow1);
						}
						this.TimeAffectionInfo = (TimeAffection) info.GetValue("TimeAffection", typeof(TimeAffection));
						this.vehicleHours = info.GetInt32("VehHours");
						generalAvailability = info.GetInt32("GenAvailability");
						MustHaveActivityTimes = info.GetBoolean("MustHaveActivityTimes");
						try
						{
							WorkTimeSchedule = (TimeSchedule) info.GetValue("TimeSched", typeof(TimeSchedule));
							IdleLocationID = (Guid)info.GetValue("IdleLocID", typeof(Guid));
							ChansToRepairInWorkShop = info.GetInt32("Chans2RepairWorkShop");
							UseStartDate = info.GetBoolean("vUseStart");
							StartDate = info.GetDateTime("vStart");
							UseEndDate = info.GetBoolean("vUseEnd");
							EndDate = info.GetDateTime("vEnd");
							AdvancedGeneralAvailability = (GeneralAvailabilityChanger) info.GetValue("vGA", typeof(GeneralAvailabilityChanger));
							PrioritiseAreas = info.GetBoolean("vPrioArea");
							TimePerformance = (ChangeList) info.GetValue("vTP", typeof(ChangeList));
						}
						catch (Exception e)
						{
							Console.WriteLine(e.Message);
						}
						if (SaveOutputData)
						{
							try
							{
								ElectricalTime = info.GetDouble("ElTime");
								DieselTime = info.GetDouble("DieselTime");
							}
							catch
							{}
							WorkTime = info.GetDouble("WorkTime");
							this.WorkTimeAtSections = (WorkAtSectionList) info.GetValue("WorkTimeAtSections", typeof(WorkAtSectionList));
							StatisticsUtilization = info.GetDouble("StatUtilization");
							StatisticTotalWorkTimeAtFaces = info.GetDouble("StatWorkTimeAtFaces");
							StatisticTotalSetups = info.GetInt32("StatFaces");
						}
						break;
					}
					case 2:
					{
                        m_Type = (VehicleTypeEnum)info.GetValue("Type", typeof(VehicleTypeEnum));
                        this.m_PMschedule = (PMSchedule)info.GetValue("PMschedule", typeof(PMSchedule));
						this.PossibleActivities = (ActivityTypeEnum[]) info.GetValue("AllowedActivities", typeof(ActivityTypeEnum[]));
                        AllowedMineAreas = (int[])info.GetValue("AllowedMineAreas", typeof(int[]));
						this.currentShift = (ShiftSchedule) info.GetValue("ShiftSchedule", typeof(ShiftSchedule));
						this.m_MTBFCollection = (Availability) info.GetValue("MTBFCollection", typeof(Availability));
						this.m_Length = info.GetInt32("Length");
						this.ActivityTimes = (DistributionInfoList) info.GetValue("ActivityTimes", typeof(DistributionInfoList));
						this.MobilizationTimes = (int[]) info.GetValue("PrepTime", typeof(int[]));
						if (MobilizationTimes.Length == 3)
						{
							int[] oldTimes = new int[4];
							Array.Copy(MobilizationTimes, 0, oldTimes, 0, 3);
							MobilizationTimes = oldTimes;
						}
						this.MasterVehicle = (ObjectTypeEnum) info.GetValue("MasterVehicle", typeof(ObjectTypeEnum));
						this.m_SpeedFlatAndDown = info.GetDouble("Speed1");
						this.m_SpeedUp = info.GetDouble("Speed2");
						this.m_PreferredActivity = (ActivityTypeEnum) info.GetValue("PreferredAct", typeof(ActivityTypeEnum));
						ActivityTypeEnum allow1 = (ActivityTypeEnum) info.GetValue("AllowedAct", typeof(ActivityTypeEnum));
						if (allow1 == ActivityTypeEnum.Any)
							allowedActivities = null;
						else
						{
							allowedActivities = new System.Collections.Generic.List<ActivityTypeEnum>();
							allowedActivities.Add(allow1);
						}
						this.TimeAffectionInfo = (TimeAffection) info.GetValue("TimeAffection", typeof(TimeAffection));
						this.vehicleHours = info.GetInt32("VehHours");
						generalAvailability = info.GetInt32("GenAvailability");
						MustHaveActivityTimes = info.GetBoolean("MustHaveActivityTimes");
						try
						{
							WorkTimeSchedule = (TimeSchedule) info.GetValue("TimeSched", typeof(TimeSchedule));
							IdleLocationID = (Guid)info.GetValue("IdleLocID", typeof(Guid));
							ChansToRepairInWorkShop = info.GetInt32("Chans2RepairWorkShop");
							UseStartDate = info.GetBoolean("vUseStart");
							StartDate = info.GetDateTime("vStart");
							UseEndDate = info.GetBoolean("vUseEnd");
							EndDate = info.GetDateTime("vEnd");
							AdvancedGeneralAvailability = (GeneralAvailabilityChanger) info.GetValue("vGA", typeof(GeneralAvailabilityChanger));
							PrioritiseAreas = info.GetBoolean("vPrioArea");
							TimePerformance = (ChangeList) info.GetValue("vTP", typeof(ChangeList));
							OverrideSpeedLimitForLayout = info.GetBoolean("vOSL");
							WorkTimeAtLocationsStatisticEnable = info.GetBoolean("vWTLE");
						}
						catch (Exception e)
						{
							Console.WriteLine(e.Message);
						}
						if (SaveOutputData)
						{
							try
							{
								ElectricalTime = info.GetDouble("ElTime");
								DieselTime = info.GetDouble("DieselTime");
								StatisticsMetersDeveloped = info.GetDouble("MtrDev");
								StatisticsNumberOfRounds = info.GetInt32("StatNOR");
								WorkTimeAtLocations = (WorkAtLocationList)info.GetValue("StatWTL", typeof(WorkAtLocationList));
							}
							catch 
							{}
							WorkTime = info.GetDouble("WorkTime");
							this.WorkTimeAtSections = (WorkAtSectionList) info.GetValue("WorkTimeAtSections", typeof(WorkAtSectionList));
							StatisticsUtilization = info.GetDouble("StatUtilization");
							StatisticTotalWorkTimeAtFaces = info.GetDouble("StatWorkTimeAtFaces");
							StatisticTotalSetups = info.GetInt32("StatFaces");
						}
						break;
					}
					// Versions 3 and 4 share one layout; version 4 only adds work rules and
					// planned non-available periods.
					case 3:
					case 4:
					{
                        m_Type = (VehicleTypeEnum)info.GetValue("Type", typeof(VehicleTypeEnum));
                        this.m_PMschedule = (PMSchedule)info.GetValue("PMschedule", typeof(PMSchedule));
						this.PossibleActivities = (ActivityTypeEnum[]) info.GetValue("AllowedActivities", typeof(ActivityTypeEnum[]));
                        AllowedMineAreas = (int[])info.GetValue("AllowedMineAreas", typeof(int[]));
						this.currentShift = (ShiftSchedule) info.GetValue("ShiftSchedule", typeof(ShiftSchedule));
						this.m_MTBFCollection = (Availability) info.GetValue("MTBFCollection", typeof(Availability));
						this.m_Length = info.GetInt32("Length");
						this.ActivityTimes = (DistributionInfoList) info.GetValue("ActivityTimes", typeof(DistributionInfoList));
						this.MobilizationTimes = (int[]) info.GetValue("PrepTime", typeof(int[]));
						this.MasterVehicle = (ObjectTypeEnum) info.GetValue("MasterVehicle", typeof(ObjectTypeEnum));
						this.m_SpeedFlatAndDown = info.GetDouble("Speed1");
						this.m_SpeedUp = info.GetDouble("Speed2");
						this.m_PreferredActivity = (ActivityTypeEnum) info.GetValue("PreferredAct", typeof(ActivityTypeEnum));
						ActivityTypeEnum allow1 = (ActivityTypeEnum) info.GetValue("AllowedAct", typeof(ActivityTypeEnum));
						if (allow1 == ActivityTypeEnum.Any)
							allowedActivities = null;
						else
						{
							allowedActivities = new System.Collections.Generic.List<ActivityTypeEnum>();
							allowedActivities.Add(allow1);
						}
						this.TimeAffectionInfo = (TimeAffection) info.GetValue("TimeAffection", typeof(TimeAffection));
						this.vehicleHours = info.GetInt32("VehHours");
						generalAvailability = info.GetInt32("GenAvailability");
						MustHaveActivityTimes = info.GetBoolean("MustHaveActivityTimes");
						WorkTimeSchedule = (TimeSchedule) info.GetValue("TimeSched", typeof(TimeSchedule));
						IdleLocationID = (Guid)info.GetValue("IdleLocID", typeof(Guid));
						ChansToRepairInWorkShop = info.GetInt32("Chans2RepairWorkShop");
						UseStartDate = info.GetBoolean("vUseStart");
						StartDate = info.GetDateTime("vStart");
						UseEndDate = info.GetBoolean("vUseEnd");
						EndDate = info.GetDateTime("vEnd");
						AdvancedGeneralAvailability = (GeneralAvailabilityChanger) info.GetValue("vGA", typeof(GeneralAvailabilityChanger));
						PrioritiseAreas = info.GetBoolean("vPrioArea");
						TimePerformance = (ChangeList) info.GetValue("vTP", typeof(ChangeList));
						OverrideSpeedLimitForLayout = info.GetBoolean("vOSL");
						WorkTimeAtLocationsStatisticEnable = info.GetBoolean("vWTLE");
						try
						{
							CanHaveActivityTimesForProductionDrilling = info.GetBoolean("vCHATFP");
							StartPositionID = info.GetInt32("vSP");
						}
						catch
						{
						}
						// The production activity times are written only when the flag is set, so
						// the flag must be read first, in the same order GetObjectData writes it.
						if (CanHaveActivityTimesForProductionDrilling == true)
							ActivityTimesForProduction = (DistributionInfoList) info.GetValue("vATFP", typeof(DistributionInfoList));
						if (version > 3)
						{
							WorkRules = (WorkConstraints) info.GetValue("vWR", typeof(WorkConstraints));
							PlannedPeriodsNotAvailable = (System.Collections.Generic.List<DateTime[]>) info.GetValue("vPPNA", typeof(System.Collections.Generic.List<DateTime[]>));
						}
						if (SaveOutputData)
						{
							ElectricalTime = info.GetDouble("ElTime");
							DieselTime = info.GetDouble("DieselTime");
							StatisticsMetersDeveloped = info.GetDouble("MtrDev");
							StatisticsNumberOfRounds = info.GetInt32("StatNOR");
							WorkTimeAtLocations = (WorkAtLocationList)info.GetValue("StatWTL", typeof(WorkAtLocationList));
							WorkTime = info.GetDouble("WorkTime");
							this.WorkTimeAtSections = (WorkAtSectionList) info.GetValue("WorkTimeAtSections", typeof(WorkAtSectionList));
							StatisticsUtilization = info.GetDouble("StatUtilization");
							StatisticTotalWorkTimeAtFaces = info.GetDouble("StatWorkTimeAtFaces");
							StatisticTotalSetups = info.GetInt32("StatFaces");
							try
							{
								this.StatisticsBreaks = (SequenceStatistic)info.GetValue("StatSB", typeof(SequenceStatistic));
							}
							catch
							{
							}
						}
						break;
					}
					case 5:
					{
                        m_Type = (VehicleTypeEnum)info.GetValue("Type", typeof(VehicleTypeEnum));
                        this.m_PMschedule = (PMSchedule)info.GetValue("PMschedule", typeof(PMSchedule));
						this.PossibleActivities = (ActivityTypeEnum[]) info.GetValue("AllowedActivities", typeof(ActivityTypeEnum[]));
                        AllowedMineAreas = (int[])info.GetValue("AllowedMineAreas", typeof(int[]));
						this.currentShift = (ShiftSchedule) info.GetValue("ShiftSchedule", typeof(ShiftSchedule));
						this.m_MTBFCollection = (Availability) info.GetValue("MTBFCollection", typeof(Availability));
						this.m_Length = info.GetInt32("Length");
						this.ActivityTimes = (DistributionInfoList) info.GetValue("ActivityTimes", typeof(DistributionInfoList));
						this.MobilizationTimes = (int[]) info.GetValue("PrepTime", typeof(int[]));
						this.MasterVehicle = (ObjectTypeEnum) info.GetValue("MasterVehicle", typeof(ObjectTypeEnum));
						this.m_SpeedFlatAndDown = info.GetDouble("Speed1");
						this.m_SpeedUp = info.GetDouble("Speed2");
						this.m_PreferredActivity = (ActivityTypeEnum) info.GetValue("PreferredAct", typeof(ActivityTypeEnum));
						allowedActivities = (System.Collections.Generic.List<ActivityTypeEnum>) info.GetValue("bvAA", typeof(System.Collections.Generic.List<ActivityTypeEnum>));
						this.TimeAffectionInfo = (TimeAffection) info.GetValue("TimeAffection", typeof(TimeAffection));
						this.vehicleHours = info.GetInt32("VehHours");
						generalAvailability = info.GetInt32("GenAvailability");
						MustHaveActivityTimes = info.GetBoolean("MustHaveActivityTimes");
						WorkTimeSchedule = (TimeSchedule) info.GetValue("TimeSched", typeof(TimeSchedule));
						IdleLocationID = (Guid)info.GetValue("IdleLocID", typeof(Guid));
						ChansToRepairInWorkShop = info.GetInt32("Chans2RepairWorkShop");
						UseStartDate = info.GetBoolean("vUseStart");
						StartDate = info.GetDateTime("vStart");
						UseEndDate = info.GetBoolean("vUseEnd");
						EndDate = info.GetDateTime("vEnd");
						AdvancedGeneralAvailability = (GeneralAvailabilityChanger) info.GetValue("vGA", typeof(GeneralAvailabilityChanger));
						PrioritiseAreas = info.GetBoolean("vPrioArea");
						TimePerformance = (ChangeList) info.GetValue("vTP", typeof(ChangeList));
						OverrideSpeedLimitForLayout = info.GetBoolean("vOSL");
						WorkTimeAtLocationsStatisticEnable = info.GetBoolean("vWTLE");
						try
						{
							CanHaveActivityTimesForProductionDrilling = info.GetBoolean("vCHATFP");
							StartPositionID = info.GetInt32("vSP");
						}
						catch
						{
						}
						if (CanHaveActivityTimesForProductionDrilling == true)
							ActivityTimesForProduction = (DistributionInfoList) info.GetValue("vATFP", typeof(DistributionInfoList));
						WorkRules = (WorkConstraints) info.GetValue("vWR", typeof(WorkConstraints));
						PlannedPeriodsNotAvailable = (System.Collections.Generic.List<DateTime[]>) info.GetValue("vPPNA", typeof(System.Collections.Generic.List<DateTime[]>));
						if (SaveOutputData)
						{
							ElectricalTime = info.GetDouble("ElTime");
							DieselTime = info.GetDouble("DieselTime");
							StatisticsMetersDeveloped = info.GetDouble("MtrDev");
							StatisticsNumberOfRounds = info.GetInt32("StatNOR");
							WorkTimeAtLocations = (WorkAtLocationList)info.GetValue("StatWTL", typeof(WorkAtLocationList));
							WorkTime = info.GetDouble("WorkTime");
							this.WorkTimeAtSections = (WorkAtSectionList) info.GetValue("WorkTimeAtSections", typeof(WorkAtSectionList));
							StatisticsUtilization = info.GetDouble("StatUtilization");
							StatisticTotalWorkTimeAtFaces = info.GetDouble("StatWorkTimeAtFaces");
							StatisticTotalSetups = info.GetInt32("StatFaces");
							try
							{
								this.StatisticsBreaks = (SequenceStatistic)info.GetValue("StatSB", typeof(SequenceStatistic));
								// Streams written before the per-period lists were kept end here.
								StatisticsTimePerTimeTypePerPeriod = (TimeStatisticsInfoList)info.GetValue("StatTPP", typeof(TimeStatisticsInfoList));
								StatisticsSubTimePerTimeTypePerPeriod = (TimeStatisticsInfoList)info.GetValue("StatSubTPP", typeof(TimeStatisticsInfoList));
								StatisticsPeriodicWorkTimeAtLocations = (WorkAtLocationStatisticsList)info.GetValue("StatPWTL", typeof(WorkAtLocationStatisticsList));
								StatisticsPeriodicWorkTimeAtSections = (WorkAtLocationStatisticsList)info.GetValue("StatPWTS", typeof(WorkAtLocationStatisticsList));
								StatisticPeriodicTravelledDistance = (List<ValueInfo>)info.GetValue("StatPTD", typeof(List<ValueInfo>));
								StatisticsPeriodicBrokenInfo = (List<InfoList>)info.GetValue("StatPBI", typeof(List<InfoList>));
							}
							catch
							{
							}
						}
						break;
					}
					default : throw new Exception(String.Format("Version {0} isn't supported for mine vehicle class!", version));
				}
				GetStorageValues(info);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Fel i MineVehicle:" + Name + " " + ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Custom serializer that saves all base class properties.
		/// </summary>
		/// <param name="info">The data holder.</param>
		/// <param name="context">The context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			// Bump this number and add a matching case in the deserialisation constructor whenever
			// a key is added or removed; the constructor rejects unknown versions.
			info.AddValue("mvVer", 5);
			AddStorageValues(info);
			info.AddValue("Type", m_Type);
			info.AddValue("PMschedule", this.m_PMschedule);
			info.AddValue("AllowedActivities", this.PossibleActivities);
            info.AddValue("AllowedMineAreas", this.AllowedMineAreas);
			info.AddValue("ShiftSchedule", this.CurrentShift);
			// "SS" is written but never read back by the deserialisation constructor.
			info.AddValue("SS", this.ShiftSchedule);
			info.AddValue("MTBFCollection", this.m_MTBFCollection);
			info.AddValue("Length", this.m_Length);
			info.AddValue("ActivityTimes", this.ActivityTimes);
			info.AddValue("PrepTime", this.MobilizationTimes);
			info.AddValue("MasterVehicle", this.MasterVehicle);
			info.AddValue("Speed1", m_SpeedFlatAndDown);
			info.AddValue("Speed2", m_SpeedUp);
			info.AddValue("PreferredAct", m_PreferredActivity);
			info.AddValue("bvAA", allowedActivities);
			info.AddValue("TimeAffection", this.TimeAffectionInfo);
			info.AddValue("VehHours", vehicleHours);
			info.AddValue("GenAvailability", generalAvailability);
			info.AddValue("MustHaveActivityTimes", MustHaveActivityTimes);
			info.AddValue("TimeSched", WorkTimeSchedule);
			info.AddValue("IdleLocID", IdleLocationID);
			info.AddValue("Chans2RepairWorkShop", ChansToRepairInWorkShop);
			info.AddValue("vUseStart", UseStartDate);
			info.AddValue("vStart", StartDate);
			info.AddValue("vUseEnd", UseEndDate);
			info.AddValue("vEnd", EndDate);
			info.AddValue("vTP", TimePerformance);
			info.AddValue("vGA", AdvancedGeneralAvailability);
			info.AddValue("vPrioArea", PrioritiseAreas);
			info.AddValue("vOSL", OverrideSpeedLimitForLayout);
			info.AddValue("vWTLE", WorkTimeAtLocationsStatisticEnable);
			info.AddValue("vCHATFP", this.CanHaveActivityTimesForProductionDrilling);
			if (CanHaveActivityTimesForProductionDrilling == true)
				info.AddValue("vATFP", ActivityTimesForProduction);
			info.AddValue("vSP", StartPositionID);
			info.AddValue("vWR", WorkRules);
			info.AddValue("vPPNA", this.PlannedPeriodsNotAvailable);
			if (SaveOutputData)
			{
				info.AddValue("WorkTime", WorkTime);
				info.AddValue("ElTime", ElectricalTime);
				info.AddValue("DieselTime", DieselTime);
				info.AddValue("WorkTimeAtSections", this.WorkTimeAtSections);
				info.AddValue("StatUtilization", this.StatisticsUtilization);
				info.AddValue("StatWorkTimeAtFaces", this.StatisticTotalWorkTimeAtFaces);
				info.AddValue("StatFaces", this.StatisticTotalSetups);
				info.AddValue("MtrDev", this.StatisticsMetersDeveloped);
				info.AddValue("StatNOR", this.StatisticsNumberOfRounds);
				info.AddValue("StatWTL", this.WorkTimeAtLocations);
				info.AddValue("StatSB", this.StatisticsBreaks);
				info.AddValue("StatTPP", this.StatisticsTimePerTimeTypePerPeriod);
				info.AddValue("StatSubTPP", this.StatisticsSubTimePerTimeTypePerPeriod);
				info.AddValue("StatPWTL", this.StatisticsPeriodicWorkTimeAtLocations);
				info.AddValue("StatPWTS", this.StatisticsPeriodicWorkTimeAtSections);
				info.AddValue("StatPTD", this.StatisticPeriodicTravelledDistance);
				info.AddValue("StatPBI", this.StatisticsPeriodicBrokenInfo);
			}
		}
		#endregion

		#region Public Functions and Methods
		/// <summary>
		/// Change state of the vehicle taking all specialties into consideration.
		/// </summary>
		/// <param name="newState">The new state.</param>
		/// <param name="UpdateStatistics">Update statistics for the current state before constructing a new one.</param>
		internal void ChangeState(ObjectStateEnum newState, bool UpdateStatistics)
		{
			ObjectStateEnum curState = State;
			
			// Break time is accumulated here only when the state changes outside a statistics
			// update and the vehicle is not leaving NotAvailable, because the NotAvailable handler
			// in Body adds its own share.
			if (BreakStart != -1 && UpdateStatistics == false && curState != ObjectStateEnum.NotAvailable)
			{
				if (ShiftSchedule == null)
				{
					TotalBreakTime += Scheduler.scheduler().CurrentTime() - BreakStart;
				}
				// Moving into Break or EndOfShift restarts the break clock; any other state ends
				// the break.
				if (newState != ObjectStateEnum.Break && newState != ObjectStateEnum.EndOfShift)
				{
					//Remove break time.
					BreakStart = -1;
				}
				else
				{
					BreakStart = Scheduler.scheduler().CurrentTime();
				}
			}

			// With UpdateStatistics set, asking for the current state only refreshes statistics in
			// the base class and returns, without any of the side effects below.
			if (curState == newState)
			{
				if (UpdateStatistics == true) //Update statistics anyway without changing state
				{
					base.ChangeState(newState);
					return;
				}
			}
			// Leaving Work marks the pause as long, which later forces a fresh look for work
			// instead of resuming the same job.
			if (curState == ObjectStateEnum.Work)
			{
				LongPauseLength = true;
			}
			else
				NotWorking = false;

			switch (newState)
			{
				case ObjectStateEnum.Work:
					#region Handle Work
						switch (curState)
						{
							case ObjectStateEnum.Idle:
								// Waking the idle wait only if nothing is already queued avoids a
								// second release of the same process.
								if (IdleOL.BackOrder == 0)
									IdleOL.Order(true); //Vi kan ändå beräkna senast uppdaterad tid till 'nu' då vi stannar upp
								break;
							case ObjectStateEnum.Repair:
								if (this.WorkLocation.BoulderStatus.HasBoulder)
								{
									throw new Exception("New state cannot be work when the vehicle is still fixing boulder!");
								}
								break;
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift:
								IdleOL.Order();
								break;
							case ObjectStateEnum.Broken:
								// A vehicle may go back to Work from Broken only once the repair
								// time has run out.
								if (this.MTBFCollection != null && this.MTBFCollection.Time4Repair > 0)
									throw new Exception("New state cannot be WORK when the vehicle is still BROKEN!");
								break;
							case ObjectStateEnum.Start:
							case ObjectStateEnum.Work:
							case ObjectStateEnum.Specific:
							case ObjectStateEnum.PreventiveMaint:
								break;

							default: throw new Exception("New vehicle state cannot be WORK when Current state is " + curState.ToString());
						}
						base.SetNextState(ObjectStateEnum.Work);
						break;
					#endregion
				case ObjectStateEnum.EndOfShift:
				case ObjectStateEnum.Break:
					#region Handle EndOfShift+Break
						// Reservations are dropped before a break so other vehicles can take the
						// reserved faces meanwhile.
						ClearReservation();
						switch (curState)
						{
							case ObjectStateEnum.Idle: 
							case ObjectStateEnum.WaitForResource:
								IdleOL.Order();
								break;
							case ObjectStateEnum.NotAvailable:
								if (newState == ObjectStateEnum.EndOfShift && GeneralAvailabilityLogic != null)
								{
									GeneralAvailabilityLogic.Pause();
								}
								break;
							case ObjectStateEnum.Work:
								// The vehicle leaves the location's wait list only if it could
								// keep working alone or is already queued there, and no vehicle
								// lock holds it.
								if (LastActivityDone.TheActivity.AllowInteruption && CanWorkIndependent(WorkLocation) || (WorkLocation.WaitList.Current > 0 && WorkLocation.WaitList.Contains(this)) && 
									lockedBy == null && LockedVehicle == null)
								{
									WorkLocation.WaitList.Order(this);
								}
								break;
							case ObjectStateEnum.Broken:
								MTBFCollection.StopRepair();
								break;
							case ObjectStateEnum.Repair:
								this.WorkLocation.BoulderStatus.Stop2Fix();
								break;
							case ObjectStateEnum.PreventiveMaint:
								PMschedule.Stop2DoPM();
								break;
							case ObjectStateEnum.EndOfShift:
							case ObjectStateEnum.Break:
								IdleOL.Order();
								break;
							case ObjectStateEnum.Specific:
								if (Type == VehicleTypeEnum.Concrete)
									IdleOL.Order();
								break;
							case ObjectStateEnum.Start:
								break;

							default: throw new Exception(String.Format("New vehicle state cannot be {0} when Current state is {1}", newState, curState.ToString()));
						}
						base.SetNextState(newState);
						// A break that follows NotAvailable must not restart the break clock,
						// because the NotAvailable handler in Body has already set it.
						if (curState != ObjectStateEnum.NotAvailable || newState != ObjectStateEnum.Break)
						{
							//The next state is for some reason not called so we must call it here.
							if (ShiftSchedule == null)
							{
								BreakStart = Scheduler.scheduler().CurrentTime();
							}
							else
							{
								this.CurrentShiftStatus.BreakStartTime = Scheduler.scheduler().CurrentTime();
							}
							LastBreakState = newState;
						}
						break;
					#endregion
				case ObjectStateEnum.Idle:
					#region Handle Idle
						switch (curState)
						{
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift: 
								IdleOL.Order();
								break;
							case ObjectStateEnum.Work:
								LongPauseLength = false;
								break;
							case ObjectStateEnum.PreventiveMaint:
								// Idle requested during preventive maintenance is ignored so the
								// maintenance is not cut short.
								return;
							case ObjectStateEnum.Start:
							case ObjectStateEnum.Idle:
							case ObjectStateEnum.NotAvailable:
								break;

							default: throw new Exception(String.Format("New vehicle state cannot be {0} when Current state is {1}", newState, curState.ToString()));
						}
						base.SetNextState(ObjectStateEnum.Idle);
						break;
					#endregion
				case ObjectStateEnum.Broken:
					#region Handle Broke
						ClearReservation();
						switch (curState)
						{
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift: 
								IdleOL.Order();
								break;
							case ObjectStateEnum.Work:
								if (this.WorkLocation.AllowInteruption && WorkLocation.WaitList.Current > 0)
								{
									if (WorkLocation.WaitList.First() == this)
									{
										WorkLocation.WaitList.Order();
										NotWorking = true;
									}
								}
								// With ChansToRepairInWorkShop at 100 the vehicle always stops its
								// work and releases the location lock; below that it keeps the
								// lock when a uniform draw from 0 to 100 exceeds the chance, e.g.
								// a chance of 30 keeps the work about 70% of the time.
								bool keepCurrentWork = false;
								if (this.ChansToRepairInWorkShop < DrillLengthPerTurn)
								{
									//We determine to repair now or not
									double temp = Distribution.Uniform(0, 100);
									if (temp > this.ChansToRepairInWorkShop)
										keepCurrentWork = true; //We don't want to repair in workshop and we continue working...
								}
								StopActivity(!keepCurrentWork);
								break;
							case ObjectStateEnum.Specific:
								StopVehicleSpecificWork();
								break;
							case ObjectStateEnum.NotAvailable:
								break;
							default: throw new Exception(String.Format("New vehicle state cannot be {0} when Current state is {1}", newState, curState.ToString()));
						}
						base.SetNextState(ObjectStateEnum.Broken);
						break;
					#endregion
				case ObjectStateEnum.PreventiveMaint:
					#region Handle PM
						ClearReservation();
						switch (curState)
						{
							case ObjectStateEnum.Idle:
							case ObjectStateEnum.WaitForResource:
								IdleOL.Order();
								break;
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift:
								// The idle wait is woken only when the shift is no longer in a
								// break or end-of-shift period; otherwise the vehicle keeps
								// sleeping through the shift event.
								if (CurrentShiftStatus != null)
								{
									if (this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.Blank)
									{
										IdleOL.Order();
									}
								}
								else if (this.currentShift.CurrentState == ShiftTimeTypeEnum.Blank)
								{
									IdleOL.Order();
								}
								break;
							case ObjectStateEnum.Work:
								if (this.WorkLocation.AllowInteruption && WorkLocation.WaitList.Current > 0)
								{
									if (WorkLocation.WaitList.First() == this)
									{
										WorkLocation.WaitList.Order();
									}
								}
								break;
							case ObjectStateEnum.Specific:
							case ObjectStateEnum.Broken:
							case ObjectStateEnum.PreventiveMaint:
							case ObjectStateEnum.NotAvailable:
								break;
							default: throw new Exception(String.Format("New vehicle state cannot be {0} when Current state is {1}", newState, curState.ToString()));
						}
						base.SetNextState(ObjectStateEnum.PreventiveMaint);
						break;
					#endregion
				case ObjectStateEnum.Repair:
					#region Handle Repair
						ClearReservation();
						switch (curState)
						{
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift:
								IdleOL.Order();
								break;
							case ObjectStateEnum.Idle:
								if (IdleOL.BackOrder == 0)
									IdleOL.Order(true);
								break;
							case ObjectStateEnum.Work:
								break;
							default: throw new Exception(String.Format("New vehicle state cannot be {0} when Current state is {1}", newState, curState.ToString()));
						}
						base.SetNextState(ObjectStateEnum.Repair);
						break;
					#endregion
				case ObjectStateEnum.NotAvailable:
					#region Handle Not Available
						switch (curState)
						{
							case ObjectStateEnum.Idle:
							case ObjectStateEnum.WaitForResource:
								IdleOL.Order();
								break;
							case ObjectStateEnum.Broken:
								m_MTBFCollection.StopRepair();
								break;
							case ObjectStateEnum.Specific:
								StopVehicleSpecificWork();
								break;
						}
						base.SetNextState(newState);
						break;
					#endregion
				case ObjectStateEnum.Specific:
					#region Handle Specific
						switch (curState)
						{
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift:
								IdleOL.Order();
								break;
						}
						base.SetNextState(newState);
						break;
					#endregion
				case ObjectStateEnum.WaitForResource:
					#region Handle WaitForResource
						switch (curState)
						{
							case ObjectStateEnum.Idle:
								IdleOL.Order();
								break;
							case ObjectStateEnum.NotAvailable:
								// Leaving NotAvailable, Break or EndOfShift straight into
								// WaitForResource is turned into Idle so the vehicle looks for
								// work again first.
								newState = ObjectStateEnum.Idle;
								break;
							case ObjectStateEnum.Break:
							case ObjectStateEnum.EndOfShift:
								newState = ObjectStateEnum.Idle;
								IdleOL.Order();
								break;
							case ObjectStateEnum.Work:
							case ObjectStateEnum.Specific:
								break;
							default: throw new Exception(String.Format("New vehicle state cannot be {0} when Current state is {1}", newState, curState.ToString()));
						}
						base.SetNextState(newState);
						break;
					#endregion
			}
		}

		/// <summary>
		/// Gets a readable name of a vehicle type.
		/// </summary>
		/// <param name="type">The vehicle type.</param>
		/// <returns>The name of the type.</returns>
		public static string GetTypeName(VehicleTypeEnum type)
		{
			// The table is built lazily on first use and is never rebuilt; a type missing from it
			// gives null.
			if (htTypes == null)
			{
				htTypes = new Hashtable();
				htTypes.Add(VehicleTypeEnum.All, "All vehicles");
				htTypes.Add(VehicleTypeEnum.Drillrig, "Face drill rig");
				htTypes.Add(VehicleTypeEnum.Loader, "Loader");
				htTypes.Add(VehicleTypeEnum.Truck, "Truck");
				htTypes.Add(VehicleTypeEnum.Loader4Blast, "Charger");
				htTypes.Add(VehicleTypeEnum.Concrete, "Concrete vehicle");
				htTypes.Add(VehicleTypeEnum.ShotCrete, "Shotcrete vehicle");
				htTypes.Add(VehicleTypeEnum.BoltDriller, "Bolter");
				htTypes.Add(VehicleTypeEnum.Scaler, "Scaler");
				htTypes.Add(VehicleTypeEnum.Other, "Other");
				htTypes.Add(VehicleTypeEnum.CableBolter, "Cable bolter");
				htTypes.Add(VehicleTypeEnum.LongHole, "Long hole rig");
				htTypes.Add(VehicleTypeEnum.Train, "Train");
				htTypes.Add(VehicleTypeEnum.WaterVehicle, "Water vehicle");
				htTypes.Add(VehicleTypeEnum.MultiFunctional, "Multi functional vehicle");
				htTypes.Add(VehicleTypeEnum.ContinuousMiner, "Continuous miner");
			}
			return (string) htTypes[type];
		}

		/// <summary>
		/// Starts a new statistics period.
		/// </summary>
		public override void NewStatisticsPeriod()
		{
			base.NewStatisticsPeriod();
		}

		/// <summary>
		/// Checks if the vehicle can work alone at the location.
		/// </summary>
		/// <param name="loc">The location.</param>
		/// <returns>True if only one vehicle is needed, otherwise false.</returns>
		public virtual bool CanWorkIndependent(MineLocation loc)
		{
			if (loc.CurrentActivityStatus.GetVehiclesNeededAsNumber(loc.CurrentActivityStatus.CurrentPhase) == 1)
				return true;
			return false;
		}

		/// <summary>
		/// Clears the reservation when it's done.
		/// </summary>
		public void ClearReservation()
		{
			// Reservations are released only when the vehicle holds locked or reserved locations.
			if (LockedLocations.Count > 0)
			{
				bool releaseVehicle = false;

				if (this.ResourcePoolRequirements != null)
				{
					releaseVehicle = this.ResourcePoolRequirements.ReleaseResources(this, false, true );
				}
				if (releaseVehicle == true)
				{
					ClearLockedLocations();
				}

				LockedLocationInfo info = null;
				for (int i = 0 ; i < LockedLocations.Count ; i++)
				{
					info = LockedLocations[i];
					if (info.LockType == LockedLocationInfo.LockTypeEnum.Reserved)
					{
						// The index is stepped back after removal so the next entry, which has
						// moved into this slot, is not skipped.
						LockedLocations.RemoveAt(i--);
						if (Reservations.IsReserved(info.loc.ID, info.loc.CurrentActivityStatus.TheActivity, info.loc.CurrentWorkCyclesDone))
						{
							bool forWork = Reservations.IsForWorkNow(info.loc.ID, info.loc.CurrentActivityStatus.TheActivity, info.loc.CurrentWorkCyclesDone);
							// A reservation made while the vehicle was busy counts as reserved
							// rather than working at the location, so it must be undone with the
							// matching call.
							if (forWork == false)
								info.loc.CurrentActivityStatus.RemoveReservedVehicleFromWork(this.MasterVehicle);
							else
								info.loc.CurrentActivityStatus.StopVehicleWork(this.MasterVehicle);
						}
						Reservations.Remove(info.loc.ID);
						// Marking the location invalid makes it be re-evaluated by other vehicles
						// looking for work.
						info.loc.CheckAndInvalidateActivity(null, ID);
					}
				}
			}
			// Clearing the pending flag lets another vehicle's reservation of this one be accepted
			// again.
			ReservationPending = false;
		}

		/// <summary>
		/// The simulation process that runs this vehicle.
		/// </summary>
		internal MineVehicleProcess Process
		{
			get { return Simulator.Instance.Vehicles.FindVehicle(ID); }
		}

		/// <summary>
		/// Main run function of the machine. Governs state of vehicle and action with other objects in time.
		/// </summary>
		public override void Body()
		{
			// Body is the simulation process of the vehicle; it loops through states until it is
			// terminated or the end date is reached, then releases all it holds.
			this.SetName(ThreadName);

			// The self-assignment runs the Acceleration setter once more at process start.
			Acceleration = Acceleration;

            bool EndDateReachedAlready = false;
			// A start date on or after the simulation start keeps the vehicle NotAvailable until
			// that moment, e.g. a start one day later holds 86400 seconds.
			if (UseStartDate == true && this.StartDate >= Simulator.Instance.SimulationStartDate)
			{
				ChangeState(ObjectStateEnum.NotAvailable);
				Hold((this.StartDate - Simulator.Instance.SimulationStartDate).TotalSeconds);
				ChangeState(ObjectStateEnum.Start);
			}
			if (UseEndDate == true)
			{
                // If the end date has already passed, the vehicle never enters the main loop and
                // goes straight to clean-up.
                if (this.EndDate > Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime))
                {
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_ENDDATE, new WaitTimeMulti.WaitTimeDoneDelegate(this.EndDateReachedCallback), 0, (this.EndDate - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds);
                }
                else
                    EndDateReachedAlready = true;
			}

			MineLayout layout = Simulator.Instance.Layout;
			MineLocation FirstWorkLocation = null;
			// StartToWorkAt names a section, whose current face is used, or a location; Guid.Empty
			// means no start work.
			if (StartSettings != null && StartSettings.StartToWorkAt != Guid.Empty)
			{
                if (layout.FindSectionOrLocation(StartSettings.StartToWorkAt) is MineSection)
                {
                    MineSection sec = layout.FindSection(StartSettings.StartToWorkAt);
                    if (sec != null)
                    {
                        if (sec.Type == MineSection.SectionTypeEnum.Development)
                        {
                            FirstWorkLocation = ((DevelopmentSectionData)sec).GetCurrentFace();
                        }
                    }
                }
                else
                    FirstWorkLocation = (MineLocation)layout.FindLocation(StartSettings.StartToWorkAt);
				if (FirstWorkLocation != null)
					FirstWorkLocation.BlockedUntilCheckedBy = this;
			}
			if (DoNotStartWorkBefore > 0 && Simulator.Instance.CurrentSimulationTime < DoNotStartWorkBefore)
			{
				ChangeState(ObjectStateEnum.NotAvailable);
				Hold((double)(DoNotStartWorkBefore - Simulator.Instance.CurrentSimulationTime));
				ChangeState(ObjectStateEnum.Start);
			}
			Init(); //Initiates myself
			double tempTravelDistance = 0;
			ObjectStateEnum newState = ObjectStateEnum.Start;
			ObjectStateEnum oldState = ObjectStateEnum.Start;
			// Hold(0) gives every other process a chance to start before this one claims its first
			// work.
			Hold(0);
			if (EndDateReachedAlready == false)
			{
				if (StartSettings != null && StartSettings.StartToWorkAt != Guid.Empty)
				{
					if (layout.FindSectionOrLocation(StartSettings.StartToWorkAt) is MineSection)
					{
						MineSection startSection = layout.FindSection(StartSettings.StartToWorkAt);
						if (startSection != null && startSection.Type == MineSection.SectionTypeEnum.Development)
						{
							FirstWorkLocation = ((DevelopmentSectionData)startSection).GetCurrentFace();
							WorkLocation = FirstWorkLocation;
						}
					}
					else
					{
						FirstWorkLocation = (MineLocation)layout.FindLocation(StartSettings.StartToWorkAt);
						WorkLocation = FirstWorkLocation;
					}
					if (FirstWorkLocation != null)
					{
						// The work location becomes the start position only if no explicit start
						// position was given.
						if (StartSettings.StartPositionID == Guid.Empty)
						{
							m_CurrentLocation = m_NextLocation = FirstWorkLocation;
						}
						ClearReservation();
						WorkLocation.CurrentActivityStatus.StopVehicleWork(MasterVehicle);
					}
					StartSettings.StartToWorkAt = Guid.Empty;
				}
				while (true)
				{
					HasJustGotWork = false;
					// Break time left over from an interrupted break sends the vehicle back into
					// the same break state first, unless the vehicle is in a planned non-available
					// period.
					if (this.BrokenIsNonAvailablePeriod == null && ((this.ShiftSchedule == null && this.TotalBreakTime > 0) ||
						(this.ShiftSchedule != null && this.CurrentShiftStatus.AccumulatedBreakTime > 0)))
					{
						newState = this.LastBreakState; //Go to break again
						FinishCurrentWork = false;
					}
					else 
					{
						// FinishCurrentWork makes the vehicle go on with the same location and
						// registers it there again as working.
						if (FinishCurrentWork == true)
						{
							newState = ObjectStateEnum.Work;
							WorkLocation.CurrentActivityStatus.StartVehicleWork(MasterVehicle);
							this.Reservations.Add(WorkLocation.ID, WorkLocation.CurrentActivityStatus.TheActivity, WorkLocation.CurrentWorkCyclesDone, true);
						}
						else
						{
							newState = GetNextState(true);
							if (newState == ObjectStateEnum.Blank)
								newState = ObjectStateEnum.Idle;
						}
					}
					oldState = State;
					ChangeState(newState);
					// Staying in Work without a long pause restarts the same job, so the vehicle
					// is registered at the location again because the previous pass removed it.
					if (this.ForgetWorkLocation == false && this.LongPauseLength == false && this.FinishCurrentWork == false && oldState == ObjectStateEnum.Work && oldState == newState)
					{
						WorkLocation.CurrentActivityStatus.StartVehicleWork(MasterVehicle);
						this.Reservations.Add(WorkLocation.ID, WorkLocation.CurrentActivityStatus.TheActivity, WorkLocation.CurrentWorkCyclesDone, true);
					}

					bool resourcesHandled = false;
					//Nu har fordonet tagit sänder en massa på sig. Kolla om arbetsplatsen, verksamheten och operatörerna är kvar...
					if (oldState == ObjectStateEnum.Work && (newState != ObjectStateEnum.Work && newState != ObjectStateEnum.Idle) )
					{
						//Kolla verksamhetstyp så att vi inte plockat bort den just nu
						if (WorkLocation.CurrentActivityStatus == null || LastActivityDone.TheActivity.Type == WorkLocation.CurrentActivityStatus.TheActivity.Type)
						{
							if (LockedVehicle != null)
							{
								LockedVehicle.UnlockVehicle();
								if (WorkLocation.WaitList.Contains(LockedVehicle))
									WorkLocation.WaitList.Order(LockedVehicle);
								LockedVehicle = null;
							}
							WorkLocation.CheckAndInvalidateActivity(null, ID);
							//Stoppa reservationer
							if (this.ResourcePoolRequirements != null)
							{
								// Going to a break releases the resources with the first flag set,
								// unlike the other states.
								if (newState != ObjectStateEnum.Break)
									this.ResourcePoolRequirements.ReleaseResources(this, false, false);
								else
									this.ResourcePoolRequirements.ReleaseResources(this, true, false);
							}
							resourcesHandled = true;
						}

					}
					//Fordonet kan också ha kommit på lunchrast eller cons innan det får jobb - måste i så fall ta resurserna
					if (resourcesHandled == false && (oldState == ObjectStateEnum.Work || oldState == ObjectStateEnum.Specific))
					{
						if (newState != ObjectStateEnum.Work && this.ResourcePoolRequirements != null)
						{
							if (newState != ObjectStateEnum.Idle && newState != ObjectStateEnum.Break)
								this.ResourcePoolRequirements.ReleaseResources(this, false, false);
							else
								this.ResourcePoolRequirements.ReleaseResources(this, true, false);
						}
					}
						
					// Work locations of these kinds are given up whenever the vehicle stops
					// working, so it looks for one again afterwards.
					if ((WorkLocation != null && WorkLocation.Type == BaseLocation.LocationTypeEnum.BackFillPlant) ||
						((WorkLocation is ProductionLocation && ((ProductionLocation) WorkLocation).HasUnlimitedProduction) ||
						 WorkLocation is SpecialPassLocation || (WorkLocation is TentLocation && this.Type == VehicleTypeEnum.Train)))
					{
						if (newState != ObjectStateEnum.Work)
							WorkLocation = null;
					}

					// Failure and maintenance clocks run only during Work, so breakdowns and
					// maintenance are counted on working time only.
					if (newState == ObjectStateEnum.Work)
					{
						if (this.m_MTBFCollection != null)
							m_MTBFCollection.Start();
						if (PMschedule != null)
							PMschedule.Continue();
					}
					else
					{
						if (this.m_MTBFCollection != null)
							m_MTBFCollection.Pause();
						if (PMschedule != null)
							PMschedule.Halt();
					}
					// Locks are kept through a break at a location this vehicle has locked, so the
					// work can go on after the break.
					if (!(newState == ObjectStateEnum.Break && WorkLocation != null && WorkLocation.LockedBy == this))
					{
						if (newState != ObjectStateEnum.Work || LongPauseLength == true)
						{
							ClearLockedLocations();
						}
					}
					if (ForgetWorkLocation == true)
					{
						WorkLocation = null;
						ForgetWorkLocation = false;
					}
					//Performs what the new state says to do
					switch (newState)
					{
						
						#region idle
						case ObjectStateEnum.Idle:
							#region Handle Idle and Start
							// When work is found the vehicle waits here until it is released for
							// it.
							MineLocation loc = Simulator.Instance.Works.Look4Work(Process, true, false)?.Loc;
							if (EndDateReached == true)
							{
								EndDateReachedAlready = true;
								if (loc != null)
									IdleOL.Wait(this);
							}
	                        else if (loc != null)
	                        {
	                            IdleOL.Wait(this);
	                        }
							else if (this.ResourceShortage == true)
							{
								ChangeState(ObjectStateEnum.WaitForResource, false);
							}
							else 
							{
	                            if (this.ResourcePoolRequirements != null)
	                            {
	                                this.ResourcePoolRequirements.ReleaseResources(this, false, false);
	                            }
								if (LockedLocations.Count == 0)
								{
									LongPauseLength = true;
									if (this.ShallPerformVehicleSpecificWork)
										ChangeState(ObjectStateEnum.Specific, false);
									else
									{
										BaseLocation bestIdleLoc = null;
										MineSection sectionToIdleLocation = null; 
										if (this.IdleLocation != null)
											bestIdleLoc = IdleLocation;
										else
										{
											DestinationInfoList searchedLocs = null;
											FoundLocationInfo found = layout.FindClosestLocation(CurrentLocation, DestinationEnum.IdleLocation, null, null, 0, true, -1, null, ref searchedLocs);
											bestIdleLoc = found.FoundLocation;
											sectionToIdleLocation = found.FoundSection;
										}
										// The vehicle drives to an idle location only when one is
										// configured or the closest one lies within 200 length
										// units of the layout.
										if (bestIdleLoc != null && bestIdleLoc.ID != CurrentLocation.ID)
										{
											if (this.IdleLocation != null || 
												(sectionToIdleLocation == null || sectionToIdleLocation.Distance < 200))
											{
												// VehicleLocked keeps the vehicle from counting as
												// free while it is driving to the idle location.
												VehicleLocked = true;
												Travel(bestIdleLoc, false);
												VehicleLocked = false;
												//If no state change is done and the method is left
												newState = GetNextState(false);
												//Kolla om får jobb och i så fall byt tillbaks till jobb
												if (newState == ObjectStateEnum.Blank)
												{
													loc = Simulator.Instance.Works.Look4Work(Process, true, false)?.Loc;
													if (loc != null)
														IdleOL.Wait(this);
												}
											}
										}
										newState = GetNextState(false);
										if (newState == ObjectStateEnum.Blank)
											IdleOL.Wait(this);
										else
										{
											// Blank keeps the state just queued from being acted
											// on here; it is picked up at the top of the loop.
											newState = ObjectStateEnum.Blank; //To remove the same next state as stored now when issueing a goto state
											if (IdleOL.BackOrder > 0)
												IdleOL.ClearBackOrder();
										}
										VehicleLocked = false;
									}
								}
								else
								{
									IdleOL.Wait(this);
								}
							}
							break;
							#endregion
						#endregion
						#region work
						case ObjectStateEnum.Work:
							#region Handle Main Work
							// After a long pause the vehicle looks for work again instead of
							// resuming its old job.
							if (this.LongPauseLength == true)
							{
								//The state must be changed to idle since we had a too long break period (ex: we missed break and had to break with a long break)
								ChangeState(ObjectStateEnum.Idle);
								loc = Simulator.Instance.Works.Look4Work(Process, true, false)?.Loc;
								if (loc != null)
									IdleOL.Wait(this);
							}
							else
							{
								ClearReservation();
								if (WorkLocation != null)
								{
									//If just continued after broken, parallell work etc. we don't want mobilization.
									if (WorkLocation.CurrentWorkCyclesDone != -1 && PreparationTimeLeft == 0 && WorkLocation == CurrentLocation && NextMobilizeEvent == MobilizeEnum.None)
									{
										if (this.LastActivityDone != null && LastActivityDone == WorkLocation.CurrentActivityStatus && LastWorkCycleNumberDone == WorkLocation.CurrentWorkCyclesDone)
											NextMobilizeEvent = MobilizeEnum.None;
										else
										{
											// Minor drill site mobilization applies only when
											// enabled and the vehicle returns to the activity it
											// did last, in the same cycle or the one after.
											if (EnableAutoMinorMobilization == true
												&& this.LastActivityDone != null && LastActivityDone == WorkLocation.LastActivityStatusDone
												&& (LastWorkCycleNumberDone == WorkLocation.CurrentWorkCyclesDone
												|| LastWorkCycleNumberDone == WorkLocation.CurrentWorkCyclesDone - 1))
												NextMobilizeEvent = MobilizeEnum.DrillsiteMobilization;
											else
												LastWorkCycleNumberDone = WorkLocation.CurrentWorkCyclesDone;
										}
									}
									else
										LastWorkCycleNumberDone = WorkLocation.CurrentWorkCyclesDone;
									m_LastActivityDone = m_WorkLocation.CurrentActivityStatus;
									WorkLocation.LockedBy = this;
									// The start time of the whole visit, travel included, is
									// stored here despite the variable's name; it is used for the
									// section and location statistics below.
									tempTravelDistance = Simulator.Instance.CurrentSimulationTime;
									WorkPhase = WorkPhaseEnum.TowardsWorkLoc;
									// Trucks, trains, loaders and concrete vehicles travel inside
									// their own Work, so they are not driven here.
									if (this.Type == VehicleTypeEnum.MultiFunctional || 
										//For truck & trains we leave the travel until the vehicles are attached to the wagons
										(!(this is IConcreteVehicle) && 
										!(this is TruckVehicle) && 
										!(this is ILoaderVehicle) && 
										!(this is TrainVehicle)))
									{
										// The travel time is marked as abortable for the activity
										// cycle, and the mark is cleared after arrival.
										WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
										if (CurrentLocation != WorkLocation)
											Travel(WorkLocation, false);
										WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;
									}
									StatisticStartWorkTimeAtLocation = Scheduler.scheduler().CurrentTime();
									// Work is skipped when a break, end of shift, breakdown or
									// repair is already queued.
									if (HasStillWork())
									{
										WorkTimeStarted = Simulator.Instance.CurrentSimulationTime;

										Work();

										WorkTime += Simulator.Instance.CurrentSimulationTime - WorkTimeStarted;
										WorkTimeStarted = -1;
									
	                                    // check if the Vehicle should be idle, waiting for resources, while still being locked by the Location
	                                    if ( (m_WorkLocation.LockedBy != null) && (LastActivityDone == m_WorkLocation.CurrentActivityStatus) && ( ResourcePoolRequirements != null ))
	                                    {
	                                        LockedLocations.ReserveLocation(m_WorkLocation, LockedLocationInfo.LockTypeEnum.LockedWaiting4Resource);
	                                    }
									}
									WorkPhase = WorkPhaseEnum.None;
									// The vehicle is taken off the location's worker count only if
									// the count is above zero, so it cannot go negative.
									if (Reservations.IsReserved(WorkLocation.ID, LastActivityDone.TheActivity, WorkLocation.CurrentWorkCyclesDone))
									{
										if ((MasterVehicle == ObjectTypeEnum.Master && LastActivityDone.MasterVehiclesWorking > 0) ||
											(MasterVehicle == ObjectTypeEnum.Slave && LastActivityDone.SlaveVehiclesWorking > 0))
										LastActivityDone.StopVehicleWork(MasterVehicle);
									}
									Reservations.Remove(m_WorkLocation.ID);
									WorkLocation.AddWorkTimePerTypeStatistics((int) Type, Scheduler.scheduler().CurrentTime() - StatisticStartWorkTimeAtLocation);
									switch (WorkLocation.Type)
									{
										case BaseLocation.LocationTypeEnum.Development:
											WorkAtSectionInfo info = WorkTimeAtSections.Find(((DevelopmentLocation) WorkLocation).ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Work);
											if (info == null)
											{
												info = new WorkAtSectionInfo(((DevelopmentLocation) WorkLocation).ThisSection.ID, WorkAtSectionInfo.WorkTypeEnum.Work);
												WorkTimeAtSections.Add(info);
											}
											// Development section time includes the travel to the
											// location because it is measured from
											// tempTravelDistance.
											info.WorkTime += Simulator.Instance.CurrentSimulationTime - tempTravelDistance;
											break;
										default:
											if (WorkTimeAtLocationsStatisticEnable)
												WorkTimeAtLocations.AddTime(WorkLocation.ID, WorkLocation.Area, WorkAtLocationInfo.WorkTypeEnum.OperationTime, Simulator.Instance.CurrentSimulationTime - tempTravelDistance);
											break;
									}
									PerformAfterWork();
								}
							}
							break;
							#endregion
						#endregion
						#region earlymealbreak
	                    case ObjectStateEnum.EarlyMealBreak:
							{
								// An early meal break becomes an ordinary break the next time
								// round the loop.
								base.SetNextState(ObjectStateEnum.Break);
							}
							break;
	                    #endregion
	                    #region earlyendofshift
	                    case ObjectStateEnum.EarlyEndOfShift:
							{
								base.SetNextState(ObjectStateEnum.EndOfShift);
							}
							break;
	                    #endregion
						#region Break
						case ObjectStateEnum.Break:
						case ObjectStateEnum.EndOfShift:
							#region Handle Break
							if (this.SubState != VehicleSubStateEnum.Unknown)
								ChangeSubState(VehicleSubStateEnum.Unknown);

							double timeLeftOfBreak = -1;
							SequenceObject seqObject = null;
							if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
							{
								seqObject = new SequenceObject(Simulator.Instance.CurrentSimulationTime, 0, -1, -1, ActivityTypeEnum.Any, newState == ObjectStateEnum.Break ? SequenceObject.MealbreakId: SequenceObject.OffShiftId, null);
							}
							if (BreakStart == -1)
							{
								BreakStart = Simulator.Instance.CurrentSimulationTime;
							}
							double nextHoldTime = 0;
							if (GeneralAvailabilityLogic != null && newState == ObjectStateEnum.EndOfShift)
							{
								GeneralAvailabilityLogic.Pause();
							}

							if (ShiftSchedule != null)
							{
								if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
								{
									if (this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.MealBreak ||
										this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd || 
										this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.EarlyMealBreak ||
										this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.EarlyShiftEnd)
									{
										// The original event time is stored as metadata on the
										// break statistic; when it equals DoNotStartWorkBefore it
										// is shifted to zero, and the delay is cleared after its
										// first use.
										timeLeftOfBreak = this.CurrentShiftStatus.LastEvent.OriginalEventTime;
										if (this.DoNotStartWorkBefore != 0)
										{
											double newRunTime = timeLeftOfBreak;
											if (timeLeftOfBreak == this.DoNotStartWorkBefore)
											{
												newRunTime = timeLeftOfBreak - this.DoNotStartWorkBefore;
											}
											this.DoNotStartWorkBefore = 0;
											timeLeftOfBreak = newRunTime;
										}
									}
								}

								Simulator.Instance.ShiftProcess.StartBreak(CurrentShiftStatus);
								TimeUntilNextBreakFromLastEvent = -1;
								TimeWhenNextShiftEndFromLastEvent = -1;

								// On the first pass, a break with no accumulated time or one just
								// started by a shift event waits for the shift process to wake the
								// vehicle instead of holding.
								Boolean firstCall = true;
								do
								{
									if (firstCall == true)
									{
										firstCall = false;
										if (CurrentShiftStatus.AccumulatedBreakTime == 0 || 
											CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.EarlyMealBreak ||
											CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.EarlyShiftEnd ||
											this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.MealBreak ||
											this.CurrentShiftStatus.LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd)
										{
											IdleOL.Wait(this);
											firstCall = false;
											continue;
										}
									}
									nextHoldTime = Scheduler.scheduler().CurrentTime();
									// Rounding to one decimal keeps floating-point remainders such
									// as 0.00001 from forcing an extra hold.
									CurrentShiftStatus.AccumulatedBreakTime = Math.Round(CurrentShiftStatus.AccumulatedBreakTime, 1);
									Hold(CurrentShiftStatus.AccumulatedBreakTime);
									// The time actually held is subtracted because the hold can be
									// ended early by another process, e.g. 600 s left and woken
									// after 400 s leaves 200 s.
									CurrentShiftStatus.AccumulatedBreakTime -= Simulator.Instance.CurrentSimulationTime - nextHoldTime;
									CurrentShiftStatus.AccumulatedBreakTime = Math.Round(CurrentShiftStatus.AccumulatedBreakTime, 1);
								} while (CurrentShiftStatus.AccumulatedBreakTime > 0);
							}
							else
							{
								//Model time but not shift time...we just kind of sleep here
								do
								{
									nextHoldTime = Scheduler.scheduler().CurrentTime();
									if (TotalBreakTime > 0)
									{
										Hold(TotalBreakTime);
									}
									else
									{
										IdleOL.Wait(this);
									}
									// The wait may be shorter or longer than the break, so only
									// the time actually spent is subtracted, and the result is
									// rounded to one decimal.
									TotalBreakTime -= Scheduler.scheduler().CurrentTime() - nextHoldTime;
									TotalBreakTime = Math.Round(TotalBreakTime, 1);
									if (TotalBreakTime <= 0)
									{
										TotalBreakTime = 0;
										BreakStart = -1;
									}
								}
								while (TotalBreakTime > 0);
							}
							LongPauseLength =true;
							m_LastActivityDone = null;
							if (GeneralAvailabilityLogic != null && newState == ObjectStateEnum.EndOfShift)
							{
								GeneralAvailabilityLogic.Continue();
							}

							TimeUntilNextBreakFromLastEvent = -1;
							TimeWhenNextShiftEndFromLastEvent = -1;

							if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
							{
								seqObject.EndTime = Simulator.Instance.CurrentSimulationTime;
								if (timeLeftOfBreak >= 0)
								{
									seqObject.MetaData = timeLeftOfBreak.ToString();
								}
								StatisticsBreaks.Add(seqObject);
							}
							break;
							#endregion
						#endregion
						#region broken
						case ObjectStateEnum.Broken:
							#region Handle broken
							if (this.SubState != VehicleSubStateEnum.Unknown)
								ChangeSubState(VehicleSubStateEnum.Unknown);
							// The vehicle drives to the workshop only when it gave up its location
							// lock and is not there already; a state queued during the trip ends
							// the handling here.
							if (this.ReleaseLocationLock == true && this.CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop)
							{
								MineLocation loc2 = (MineLocation) layout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, false);
								if (loc2 != null)
								{
									Travel(loc2, false);
									ObjectStateEnum state = GetNextState(false);
									if (state != ObjectStateEnum.Blank)
									{
										break;
									}
								}
							}
							// A planned non-available period appears as Broken; any ongoing
							// breakdown is repaired at once and the vehicle holds to the end of
							// the period.
							if (this.BrokenIsNonAvailablePeriod != null)
							{
								if (this.m_MTBFCollection != null && this.m_MTBFCollection.Broken == true)
								{
									this.m_MTBFCollection.RepairInstantly();
								}
								if (GeneralAvailabilityLogic != null && newState == ObjectStateEnum.EndOfShift)
								{
									GeneralAvailabilityLogic.Pause();
								}

								DateTime tempDate2 = Simulator.Instance.SimulationStartDate;
								DateTime tempNow = tempDate2.AddSeconds(Simulator.Instance.CurrentSimulationTime);
								if (tempNow < this.BrokenIsNonAvailablePeriod[1])
								{
									double howLongToHold = (this.BrokenIsNonAvailablePeriod[1] - tempNow).TotalSeconds;
									Hold(howLongToHold);
								}
								this.BrokenIsNonAvailablePeriod = null;
								// The next planned period is scheduled right after this one ends,
								// since each period arms only the next.
								DateTime[] nextNonAvailablePeriod = GetNextNonAvailablePeriod(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime));
								if (nextNonAvailablePeriod != null)
								{
									NextNonAvailableInfo = new NextNonAvailablePeriodInfo();
									NextNonAvailableInfo.SetNextPeriod(nextNonAvailablePeriod);
									Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_NONPLANNED, this.NonAvailablePeriodStarts, nextNonAvailablePeriod,
										(nextNonAvailablePeriod[0] - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds);
								}
								else
								{
									NextNonAvailableInfo = null;
								}
								ShiftTimeTypeEnum shiftState = ShiftTimeTypeEnum.Start;
								OldState = ObjectStateEnum.Idle;
								if (this.currentShift != null)
								{
									if (this.currentShift.LastState != ShiftTimeTypeEnum.Blank)
									{
										shiftState = this.currentShift.LastState;
									}
									TotalBreakTime = 0;
									BreakStart = -1;
								}
								else
								{
									if (this.CurrentShiftStatus.LastEvent != null && this.CurrentShiftStatus.LastEvent.EventType != ShiftTimeTypeEnum.Blank)
									{
										shiftState = this.CurrentShiftStatus.LastEvent.EventType;
									}
									this.CurrentShiftStatus.AccumulatedBreakTime = 0;
								}

								// The shift state seen before the period decides whether the
								// vehicle goes on with a break or an end of shift, or with Idle
								// otherwise.
								ObjectStateEnum nextStat = ObjectStateEnum.Idle;
								switch (shiftState)
								{
									case ShiftTimeTypeEnum.EarlyMealBreak:
										nextStat = ObjectStateEnum.EarlyMealBreak;
										break;
									case ShiftTimeTypeEnum.MealBreak:
										nextStat = ObjectStateEnum.Break;
										break;
									case ShiftTimeTypeEnum.EarlyShiftEnd:
										nextStat = ObjectStateEnum.EarlyEndOfShift;
										break;
									case ShiftTimeTypeEnum.ShiftEnd:
										nextStat = ObjectStateEnum.EndOfShift;
										break;
								}
								this.NextState.Add(nextStat);
								if (GeneralAvailabilityLogic != null && newState == ObjectStateEnum.EndOfShift)
								{
									GeneralAvailabilityLogic.Continue();
								}

								// A second wait object is registered for the same next period
								// after the one above.
								nextNonAvailablePeriod = GetNextNonAvailablePeriod(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime));
								if (nextNonAvailablePeriod != null)
								{
									Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_NONPLANNED, this.NonAvailablePeriodStarts, nextNonAvailablePeriod,
										(nextNonAvailablePeriod[0] - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds);
								}
							}
							else
							{
								//Let the Availability process take over now
								MTBFCollection.Start2Repair(this);
							}
							this.ReleaseLocationLock = false;
							// Operating seconds are passed to the failure process so the next
							// breakdown is drawn from the current vehicle hours.
							if (m_MTBFCollection != null)
								m_MTBFCollection.CurrentOpSeconds = this.CurrentOperatingSeconds;
							m_LastActivityDone = null;
							break;
							#endregion
						#endregion
						#region Preventive Maintenance
						case ObjectStateEnum.PreventiveMaint:
							#region Handle PM
							if (this.SubState != VehicleSubStateEnum.Unknown)
								ChangeSubState(VehicleSubStateEnum.Unknown);
							PerformPM();
							m_LastActivityDone = null;
							break;
							#endregion
						#endregion
						#region NotAvailable
						case ObjectStateEnum.NotAvailable:
							#region Handle NotAvailable
							if (this.SubState != VehicleSubStateEnum.Unknown)
								ChangeSubState(VehicleSubStateEnum.Unknown);
							// A concrete vehicle going unavailable pairs with a shotcrete vehicle
							// that is already unavailable and has no dependency, so both are later
							// released together.
							if (this.Type == VehicleTypeEnum.Concrete)
							{
								//At this point we must check the shotcrete vehicles to determine if they shall stop aswell
								bool shotcreteVehicleFound = false;
								int vehicleIndex = 0;
								for (vehicleIndex = 0 ; vehicleIndex < Simulator.Instance.Vehicles.Count ; vehicleIndex++)
								{
									if (Simulator.Instance.Vehicles[vehicleIndex].TheVehicle.Type == VehicleTypeEnum.ShotCrete)
									{
										if (Simulator.Instance.Vehicles[vehicleIndex].NotAvailableDependency != null &&
											Simulator.Instance.Vehicles[vehicleIndex].NotAvailableDependency.Contains(ID))
										{
											shotcreteVehicleFound = true;
											break;
										}
									}
								}
								if (shotcreteVehicleFound == false)
								{
									for (vehicleIndex = 0 ; vehicleIndex < Simulator.Instance.Vehicles.Count ; vehicleIndex++)
									{
										if (Simulator.Instance.Vehicles[vehicleIndex].TheVehicle.Type == VehicleTypeEnum.ShotCrete)
										{
											if (Simulator.Instance.Vehicles[vehicleIndex].State == ObjectStateEnum.NotAvailable &&
												Simulator.Instance.Vehicles[vehicleIndex].NotAvailableDependency == null)
											{
												//They must be notificated about each other
												Simulator.Instance.Vehicles[vehicleIndex].NotAvailableDependency = new IDGroupList(IDGroupList.GroupTypeEnum.NotAvailable);
												Simulator.Instance.Vehicles[vehicleIndex].NotAvailableDependency.Add(this.ID);
												break;
											}
										}
									}
								}
								// When the search finds no shotcrete vehicle, the rest of the
								// handler, including PerformNotAvailable, is skipped.
								if (vehicleIndex >= Simulator.Instance.Vehicles.Count)
								{
									break;
								}
							}
							// Break time that overlapped the non-available period is counted so it
							// is still taken afterwards.
							if (this.ShiftSchedule != null && this.CurrentShiftStatus.BreakStartTime >= 0)
							{
								this.CurrentShiftStatus.AccumulatedBreakTime += Simulator.Instance.CurrentSimulationTime - this.CurrentShiftStatus.LastEvent.EventTime;
							}
							else if (this.ShiftSchedule == null && this.BreakStart != -1)
							{
								TotalBreakTime += Simulator.Instance.CurrentSimulationTime - BreakStart;
							}
							if (WorkLocation != null)
							{
								if (WorkLocation.LockedBy == this)
									WorkLocation.LockedBy = null;
							}
							PerformNotAvailable();
							newState = GetNextState(false);
							if (newState == ObjectStateEnum.EndOfShift ||
								newState == ObjectStateEnum.Break)
							{
								if (this.ShiftSchedule != null)
								{
									this.CurrentShiftStatus.BreakStartTime = Simulator.Instance.CurrentSimulationTime;
								}
								else
								{
									BreakStart = Simulator.Instance.CurrentSimulationTime;
								}
							}
	                        else
	                        {
	                            BreakStart = -1;
	                        }
							if (this.Type == VehicleTypeEnum.ShotCrete)
							{
								NotAvailableDependency = null;
							}
							if (this.EndDateReached == true)
							{
								EndDateReachedAlready = true;
							}
							break;
							#endregion
						#endregion
						#region Specific
						case ObjectStateEnum.Specific:
							#region Handle Specific
							// Specific work runs only when the resources can be reserved;
							// otherwise the reservation made for it is undone and the vehicle
							// waits for resources.
							if (this.ResourcePoolRequirements == null || this.ResourcePoolRequirements.ReserveResources(null, this, true ) )
							{
								VehicleSpecificWork();
								LongPauseLength = true;
							}
							else
							{
								//Ta bort reservationen om det finns någon inför specifik tid - reservationen har gjorts i CanVehicleWorkAtLocation
								if (WorkLocation != null)
								{
									if (!Reservations.IsEmpty)
									{
										if (Reservations.IsReserved(WorkLocation.ID, LastActivityDone.TheActivity, WorkLocation.CurrentWorkCyclesDone))
										{
											if ((MasterVehicle == ObjectTypeEnum.Master && LastActivityDone.MasterVehiclesWorking > 0) ||
												(MasterVehicle == ObjectTypeEnum.Slave && LastActivityDone.SlaveVehiclesWorking > 0))
											LastActivityDone.StopVehicleWork(MasterVehicle);
										}
										Reservations.Remove(m_WorkLocation.ID);
									}
									//Sprutfordonet kan ibland behöva göra miner om borrning eller lastning...
									if (CanPerformActivityNow(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave))
									{
										HasJustGotWork = false;
									}
								}
								ChangeState(ObjectStateEnum.WaitForResource, false);
							}
							break;
							#endregion
						#endregion
						#region WaitForResource
						case ObjectStateEnum.WaitForResource:
							IdleOL.Wait(this);
							break;
						#endregion
						#region Repair
						case ObjectStateEnum.Repair:
							if (this.SubState != VehicleSubStateEnum.Unknown)
								ChangeSubState(VehicleSubStateEnum.Unknown);
							this.WorkLocation.WaitList.Order();
							if (CurrentLocation != WorkLocation)
							{
								Travel(WorkLocation, false);
								ObjectStateEnum state = GetNextState(false);
								if (state != ObjectStateEnum.Blank)
								{
									break;
								}
							}
							this.WorkLocation.BoulderStatus.Start2Fix(this);
							this.ReleaseLocationLock = false;
							m_LastActivityDone = null;
							break;
							#endregion
					}
					// The loop ends only on termination or at the end date, and even then the
					// current work normally finishes first.
					if (Terminated == false && EndDateReachedAlready == false)
					{
						continue; //Go back to the begining and continue
					}
					if (EndDateReached == true && m_WorkLocation == null)
					{
						//Allow the vehicle to terminate if the work location is null. Normally we shall let the vehicle
						//finish its current work but this is an exception when we wan't to make sure the vehicles terminates
						break;
					}
				}
			}
			if (this.ResourcePoolRequirements != null)
			{
				this.ResourcePoolRequirements.ReleaseResources(this, false, false);
			}
			if (WorkLocation != null && WorkLocation.LockedBy == this)
				WorkLocation.LockedBy = null;
			if (this.Type == VehicleTypeEnum.Train || this.Type == VehicleTypeEnum.Loader || this.Type == VehicleTypeEnum.Truck)
			{
				Simulator.Instance.ClearAverageMachinesForArea(this.AllowedMineAreas);
			}
			// The state is set directly, without ChangeState, so no transition checks or side
			// effects run during shutdown.
			m_State = ObjectStateEnum.NotAvailable;
			// The vehicle is removed from the per-activity lists it was added to in Init, so it is
			// no longer offered work.
			for (int i = 0 ; i < PossibleActivities.Length ; i++)
			{
				List<MineVehicle> list = (List<MineVehicle>) VehicleList.VehiclesPerActivityType[PossibleActivities[i]];
				list.Remove(this);
			}
			TerminateMyProcesses();
			Cancel();
		}

		/// <summary>
		/// Method that returns true if this vehicle can work in or by the <see cref="MineLocation"/>, otherwise
		/// false.
		/// </summary>
		/// <param name="loc">Location to use the vehicle in.</param>
		/// <param name="actType">The activity in question.</param>
		/// <param name="force">If we shall force the vehicle to work at the location.</param>
		/// <returns>True if possible otherwise false.</returns>
		public virtual bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
		{
			// A vehicle that is the current performer at its own work location does not take on
			// more work.
			if (this.WorkLocation != null && m_WorkLocation.CurrentActivityStatus.ActivityPerformer != null && m_WorkLocation.CurrentActivityStatus.ActivityPerformer == this)
				return false;
			if (LockedLocations.Count > 0)
			{
				for (int i = 0 ; i < LockedLocations.Count ; i++)
				{
					// The first lock of a kind other than Lock or Reserved decides the answer:
					// work is accepted only at that location, and the lock is removed.
					if (LockedLocations[i].LockType != LockedLocationInfo.LockTypeEnum.Lock &&
						LockedLocations[i].LockType != LockedLocationInfo.LockTypeEnum.Reserved)
					{
						if (LockedLocations[i].loc == loc)
						{
							LockedLocations.RemoveLockedLocation(LockedLocations[i].loc);
							return true;
						}
						return false;
					}
				}
			}
			if (loc.State != LocationStateEnum.Done && CanVehicleWorkAtLocation(loc, actType, null, false) == true)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Travel from current position to a specified new locations.
		/// </summary>
		/// <param name="target">Location to travel to.</param>
		/// <param name="CalculateOnly">Specifies if the method will only calculate the distance.</param>
		/// <returns>Returns the TotalTravelTime that vehicle took to target.</returns>
		internal double Travel(BaseLocation target, bool CalculateOnly)
		{
            double tempPath = 0;
            return Travel(target, CalculateOnly, out tempPath);
        }

		/// <summary>
		/// Travel from current position to a specified new locations.
		/// </summary>
		/// <param name="target">Location to travel to.</param>
		/// <param name="CalculateOnly">Specifies if the method will only calculate the distance.</param>
		/// <param name="distanceMeters">Returns the distance travelled in meters.</param>
		/// <returns>Returns the TotalTravelTime that vehicle took to target.</returns>
		internal double Travel(BaseLocation target, bool CalculateOnly, out double distanceMeters)
		{
			distanceMeters = 0;
			// Travelling to the current location takes no time and changes nothing.
			if (m_CurrentLocation != target)
			{
                m_Destination = target;
                BaseLocation fromLoc;
                BaseLocation nextLoc;
				BaseLocation[] sections = null;
				int sectionIndex=0;
				System.Collections.Generic.List<CProcess> processList = null;
				MineSection sec = null;
				Guid hashIndex = Guid.Empty;
				double tempTotalTime = 0;
				BaseLocation prevMeetingLoc = m_CurrentLocation;
				TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

				fromLoc = m_CurrentLocation;
				BaseLocation endUp3DNodeLocation = null;
				MineLayout layout = Simulator.Instance.Layout;
				// Without a direct or generated route the vehicle jumps to the target without
				// travel time.
				MineSection section2Destination = m_CurrentLocation.FindSection(target, !CalculateOnly, false);
				if (section2Destination == null)
				{
					//Se om vi kan skapa en sektion som passar oss...
					section2Destination = layout.FindWithCreateRouteBetween(m_CurrentLocation, target, true);
					if (section2Destination == null)
					{
						//Vi har inte kunnat komma framåt - hoppa direkt till målet
						m_CurrentLocation = target;
						endUp3DNodeLocation = m_NextLocation = target;
					}
				}
				if (section2Destination != null)
				{
					//Determine if the vehicle shall show up on the 3Dviewer...
					bool enable3DSearch = false;


					if (section2Destination.Route != null)
					{
						sections = section2Destination.Route.GetLocations().ToArray();
						// The route's stored order goes from the first to the second station, so
						// it is reversed when the target is the first station.
						if (target.ID != section2Destination.ConnectedStations[1])
						{
							Array.Reverse(sections);
						}
					}
					ChangeSubState(VehicleSubStateEnum.Travelling);
					do
					{
						m_CurrentLocation = fromLoc;
						if (sections != null && sectionIndex < sections.Length)
							nextLoc = sections[sectionIndex];
						else
							nextLoc = target;
                        sec = fromLoc.FindSection(nextLoc, false, false);
                        if (sec != null)
                        {
                            // Grade is in percent, e.g. 0.125 becomes 12.5; a positive grade uses
                            // the uphill speed.
                            double grade = sec.GetGrade(fromLoc.ID) * 100;
                            this.MaxSpeed = this.GetSpeedAtGrade(grade);
							if (!this.OverrideSpeedLimitForLayout)
							{
								// Speed is scaled by 1.03 minus the rolling resistance and then
								// capped by the section's limits, e.g. 7 m/s at resistance 0.03
								// stays 7 m/s.
								this.MaxSpeed *= (1.03 - sec.RollingResistance);
								if (grade >= 0)
								{
									if (this.MaxSpeed > sec.SpeedLimitUpAndFlat)
										this.MaxSpeed = sec.SpeedLimitUpAndFlat;
								}
								else
								{
									if (this.MaxSpeed > sec.SpeedLimitDown)
										this.MaxSpeed = sec.SpeedLimitDown;
								}
							}

							m_NextLocation = nextLoc;
							if (enable3DSearch == false && Simulator.Instance.Does3DEngineExist == true && CalculateOnly == false)
							{
								enable3DSearch = true;
								BaseLocation startPointLoc = null;
								BaseLocation endportLoc = null;
								double distanceToDriveSoFar = 0;
								MineSection sect4Distance = fromLoc.FindSection(nextLoc, false, true);
								if (sect4Distance == null)
								{
									startPointLoc = target;
									endportLoc = target;
									distanceToDriveSoFar = 0;
								}
								else
								{
									distanceToDriveSoFar = sect4Distance.Distance;
									startPointLoc = GetLocationIDfor3DEvent(false, fromLoc, nextLoc);
									if (fromLoc is DevelopmentLocation)
									{
										MineSection tempSection = startPointLoc.FindSection(nextLoc, false, true);
										distanceToDriveSoFar = tempSection.Distance;
									}
									endportLoc = GetLocationIDfor3DEvent(true, fromLoc, nextLoc);
									if (nextLoc is DevelopmentLocation)
									{
										distanceToDriveSoFar = sec.Distance;
									}
								}
								this.Add3DEvent(SimEvent.SimEventEnum.VehicleStart, 0, startPointLoc.ID, endportLoc.ID);
								startPointLoc = GetLocationIDfor3DEvent(false, m_CurrentLocation, m_NextLocation);
								if (fromLoc is DevelopmentLocation)
								{
									fromLoc.FindSection(m_NextLocation, false, true);
									startPointLoc.FindSection(m_NextLocation, false, true);
									distanceToDriveSoFar = sect4Distance.Distance;
								}
								endportLoc = GetLocationIDfor3DEvent(true, m_CurrentLocation, m_NextLocation);
								MineSection tmpSection = startPointLoc.FindSection(endportLoc, false, true);
									
								if (fromLoc is DevelopmentLocation)
								{
									this.Add3DEvent(SimEvent.SimEventEnum.VehicleMove, distanceToDriveSoFar, tmpSection.ID, endportLoc.ID);
								}
								else
								{
									this.Add3DEvent(SimEvent.SimEventEnum.VehicleMove, distanceToDriveSoFar, startPointLoc.ID, tmpSection.ID);
								}
							}
							// Only on the single-lane sections where a meeting can happen does the
							// vehicle check for oncoming traffic and give way.
							if (m_CurrentLocation == prevMeetingLoc && CalculateOnly == false)
							{
								if (sec.DoubleLanes == false)
								{
									processList = m_CurrentLocation.GetObjectsTravelTowardsThis(sec.ID);
									if (processList != null && processList.Count > 0)
									{
										//we must calculate the meeting time...
										this.TravelDistanceInfo.DistanceRecorded = 0;
										VehicleSubStateEnum oldSub3 = this.SubState;
										ChangeSubState(VehicleSubStateEnum.MeetingSubState);

                                        // Where meetings are not allowed the vehicle waits until
                                        // no vehicle travels towards it and then takes one meeting
                                        // time; otherwise it pays one meeting time per oncoming
                                        // vehicle.
                                        if (sec.DoubleLanes == false)
                                        {
                                            do
                                            {
                                                m_CurrentLocation.WaitingVehicles.Add(Process);
                                                IdleOL.Wait(this);
                                                m_CurrentLocation.WaitingVehicles.Remove(Process);
                                                processList = fromLoc.GetObjectsTravelTowardsThis(sec.ID);
                                            } while (processList != null && processList.Count > 0);
                                            Hold(GeneralSettings.MeetingTime);
                                        }
                                        else
                                        {
                                            Hold(GeneralSettings.MeetingTime * processList.Count);
                                        }

										ChangeSubState(oldSub3);
                                    }
									prevMeetingLoc = layout.GetNextPossibleMeetingSpot(
										section2Destination, m_CurrentLocation, target, out hashIndex);
									// When no meeting spot is found, the section ID is used as the
									// key for traffic towards this location.
									if (hashIndex == Guid.Empty)
									{
										hashIndex = sec.ID;
									}
									if (sec.DoubleLanes == false)
									{
										processList = prevMeetingLoc.GetObjectsTravelTowardsThis(hashIndex);
										if (processList != null)
										{
											MineVehicle mv = null;
											for (int i = 0 ; i < processList.Count ; i++)
											{
												mv = (MineVehicle) processList[i];
												// Vehicles already heading for the next meeting spot
												// record this one as tailing them, so they release
												// it when they arrive.
												mv.TailingMachines.Add(this);
												++NumberOfVehiclesTailing;
											}
										}
									}
									processList = null;
								}
								else
								{
									prevMeetingLoc = nextLoc;
									hashIndex = sec.ID;
								}
								prevMeetingLoc.AddObjectTravelTowardsThis(hashIndex, this);
							}
                            if (nextLoc.ID != target.ID)
                                tempTotalTime += this.Travel(sec.Distance, true, CalculateOnly, Simulator.Instance.Does3DEngineExist || Simulator.Instance.DoesLoggingExist);
                            else
                                tempTotalTime += this.Travel(sec.Distance, false, CalculateOnly, Simulator.Instance.Does3DEngineExist || Simulator.Instance.DoesLoggingExist);

							distanceMeters += sec.Distance;
							if (nextLoc == prevMeetingLoc && CalculateOnly == false)
							{
								prevMeetingLoc.RemoveObjectTravelTowardsThis(hashIndex, this);
								//Order all remaining vehicles
								if (sec.DoubleLanes == false)
								{
									if (nextLoc.WaitingVehicles.Count > 0)
									{
										for (int i = 0 ; i < nextLoc.WaitingVehicles.Count ; i++)
										{
											nextLoc.WaitingVehicles[i].IdleOL.Order();
										}
									}
									// On arrival the vehicle releases those tailing it, then waits
									// until the vehicles it tails have arrived too.
									while (TailingMachines.Count> 0)
									{
										--TailingMachines[0].NumberOfVehiclesTailing; //We are now finished travelling so we can no longer block the other vehicles
										TailingMachines[0].IdleOL.Order();
										TailingMachines.RemoveAt(0);
									}
									while (NumberOfVehiclesTailing > 0)
									{
										IdleOL.Wait(this);
									}
								}
								
							}
						}
						else
						{
							string tempFrom = fromLoc.Name;
							string tempTo = nextLoc.Name;
							if (fromLoc.Type == BaseLocation.LocationTypeEnum.Development)
								tempFrom = ((DevelopmentLocation) fromLoc).ThisSection.Name;
							if (nextLoc.Type == BaseLocation.LocationTypeEnum.Development)
								tempTo = ((DevelopmentLocation) nextLoc).ThisSection.Name;
							Scheduler.PrintMessage(String.Format("Veh {0} hittar inte vägen mellan {1}(ID:{2}) och {3}(ID:{4})!", Name, tempFrom, fromLoc.ID, tempTo, nextLoc.ID));
						}
						if (nextLoc == target)
							endUp3DNodeLocation = fromLoc;
						m_CurrentLocation = target;
						fromLoc = nextLoc;
						++sectionIndex;
					} while (nextLoc != target); //This is the end of buildup the intermediate meetings, might be several within the same section

					ChangeSubState(VehicleSubStateEnum.Unknown);
				}
				if (Simulator.Instance.Does3DEngineExist == true && CalculateOnly == false)
				{
					BaseLocation beginningLoc = null;
					BaseLocation tmpEnd = null;
					double distanceToDriveSoFar = 0;
					MineSection thisSection = endUp3DNodeLocation.FindSection(m_NextLocation, false, true);
					if (thisSection == null)
					{
						//Start/end by target
						beginningLoc = target;
						tmpEnd = target;
						distanceToDriveSoFar = 0;
						this.Add3DEvent(SimEvent.SimEventEnum.VehicleStop, 0, tmpEnd.ID, Guid.Empty);
					}
					else
					{
						distanceToDriveSoFar = thisSection.Distance;
						beginningLoc = GetLocationIDfor3DEvent(false, endUp3DNodeLocation, target);
						if (endUp3DNodeLocation is DevelopmentLocation)
						{
							beginningLoc.FindSection(m_NextLocation, false, true);
							distanceToDriveSoFar = thisSection.Distance;
						}
						tmpEnd = GetLocationIDfor3DEvent(true, endUp3DNodeLocation, target);
						if (m_NextLocation is DevelopmentLocation)
						{
							distanceToDriveSoFar = sec.Distance;
						}
						thisSection = beginningLoc.FindSection(tmpEnd, false, true);

						if (endUp3DNodeLocation is DevelopmentLocation)
						{
							this.Add3DEvent(SimEvent.SimEventEnum.VehicleMove, distanceToDriveSoFar, thisSection.ID, tmpEnd.ID);
						}
						else
						{
							this.Add3DEvent(SimEvent.SimEventEnum.VehicleMove, distanceToDriveSoFar, beginningLoc.ID, thisSection.ID);
						}
					}
				}
				// Every travel, including one that only calculates, adds its elapsed simulation
				// time to diesel time.
				DieselTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;
				TimeCountStarted = -1;
				return tempTotalTime;
			}
			return 0;
		}

		/// <summary>
		/// Get speed at this grade.
		/// </summary>
		/// <param name="grade">Grade in decimal form.</param>
		/// <returns>Speed in m/s.</returns>
		public virtual double GetSpeedAtGrade(double grade)
		{
			// Zero grade counts as flat and uses the flat and downhill speed.
			if (grade > 0)
				return SpeedUp;
			return SpeedFlatAndDown;
		}

		public void Transfer(BaseLocation newLoc)
		{
			if (m_NextLocation.ID == newLoc.ID)
				m_NextLocation = newLoc;
			m_CurrentLocation = newLoc;
		}

		/// <summary>
		/// Assigns shift schedule to the vehicle.
		/// </summary>
		/// <param name="ss">The schedule.</param>
		public void AssignShiftSchedule(ShiftSchedule ss)
		{
			if (ss == null)
			{
				if (this.CurrentShift != null)
				{
					this.CurrentShift.terminate();
				}
				this.currentShift = null;
				return;
			}
			//Implicit activation of custody
			ss.ShiftCallback = new ShiftCallbackDelegate(this.ShiftScheduleCallback);
			// An unnamed schedule is named after the vehicle so its process can be identified.
			if (ss.ThreadName == "")
			{
				ss.ThreadName = String.Format("Shift-{0}", ThreadName);
				ss.SetName(ss.ThreadName);
			}
			if (currentShift != null)
				currentShift.terminate();
			currentShift = ss;
		}

		/// <summary>
		/// Assigns shift schedule to the vehicle.
		/// </summary>
		/// <param name="shiftUtilization">Contains the total shift capacity after all breaks have been done<br></br> You can still use for example <see cref="ShiftSchedule.GetDefaultIndex()"/> to get default values
		/// for euro conditions.</param>
		/// <param name="hoursPerShift">Number of hours each shift includes before implementing plan and consumption breaks.</param>
		/// <param name="shiftPerWeek">Number of shifts per weeks. If the vehicle</param>
		public void AssignShiftSchedule(int shiftUtilization, double hoursPerShift, int shiftPerWeek)
		{
			//Implicit activation of custody
			ShiftSchedule ss = new ShiftSchedule(-1, shiftUtilization, hoursPerShift, shiftPerWeek, new ShiftCallbackDelegate(this.ShiftScheduleCallback));
			if (ss.ThreadName == "")
			{
				ss.ThreadName = String.Format("Shift-{0}", ThreadName);
				ss.SetName(ss.ThreadName);
			}
			if (currentShift != null)
				currentShift.terminate();
			currentShift = ss;
		}

		/// <summary>
		/// Assigns a shift to the vehicle.
		/// </summary>
		/// <param name="shift">The shift, or null to remove the current shift.</param>
		public void AssignShiftSchedule(Shift shift)
		{
			if (shift == null)
			{
				if (this.ShiftSchedule != null)
				{
					Simulator.Instance.ShiftProcess.RemoveShift(this.ShiftSchedule);
				}
				this.ShiftSchedule = null;
				return;
			}
			this.ShiftSchedule = shift;
		}
		#endregion
		#region Overriden Functions and Methods
		/// <summary>
		/// deallocate all referenced objects
		/// </summary>
		public override void terminate()
		{
			TerminateMyProcesses();
			if (IdleOL != null)
				IdleOL.Clear();
			if (WaitOL != null)
				WaitOL.Clear();
			LockedLocations.Clear();
			if (TimePerformance != null)
				TimePerformance.terminate();
			if (AdvancedGeneralAvailability != null)
				AdvancedGeneralAvailability.terminate();
			base.terminate();
		}

		/// <summary>
		/// Verifies the vehicle input besides base class verification.
		/// </summary>
		/// <param name="Error">Contains reasons for failed verification.</param>
		/// <returns>True if verification is ok otherwise false.</returns>
		public override bool Verify(out string Error)
		{
			Error = "";
			string tempError = "";
			if (!base.Verify(out Error))
				return false;
			if (this.PossibleActivities == null || this.PossibleActivities.Length == 0)
				Error += String.Format("Vehicle {0} doesn't have any allowed activities!", Name);
			if (this.m_PMschedule != null && this.m_PMschedule.Verify(out tempError) == false)
				Error += tempError;
			if (this.m_MTBFCollection != null && this.m_MTBFCollection.Verify(out tempError) == false)
				Error += tempError;
			if (this.MustHaveActivityTimes == true)
			{
				if (this.ActivityTimes == null)
				{
					Error += String.Format("No activity times exist for vehicle {0}!\n", Name);
				}
				else if (this.ActivityTimes.Verify(out tempError) == false)
				{
					Error += tempError;
				}
			}
			//Kolla checkLocationID...
			if (this.IdleLocationID != Guid.Empty)
			{
				MineLayout layout = Simulator.Instance.Layout;
				if (layout.FindLocation(this.IdleLocationID) == null)
				{
					Error += String.Format("The idle location ID {0} for {1} isn't present in the layout!\n", this.IdleLocationID, this.Name);
				}
			}
			if (Error != "")
				return false;
			return true;
		}

		/// <summary>
		/// reset vehicle to start condition
		/// This function serves as the initialization entry for the simulation.
		/// </summary>
		public override void reset()
		{
			base.reset();
            this.BreakStart = -1;
            this.TotalBreakTime = 0;
            this.LastBreakState = ObjectStateEnum.Blank;
			if (m_PMschedule != null)
				m_PMschedule.reset();
			if (m_MTBFCollection != null)
				m_MTBFCollection.reset();
			if (this.GeneralAvailabilityLogic != null)
				this.GeneralAvailabilityLogic.Terminate();
			if (WorkTimeSchedule != null)
				WorkTimeSchedule.reset();

			m_WorkLocation = null;
			m_CurrentLocation = null;
			m_Destination = null;
			m_NextLocation = null;
			NotWorking = false;
			HasJustGotWork = false;
			LongPauseLength = false;
			if (this.ActivityTimes != null)
				ActivityTimes.reset();
			PreparationTimeLeft = 0;
			NextMobilizeEvent = MobilizeEnum.Prepare;
			PrepareLocation = null;
			PreparationOngoing = false;
			m_LastActivityDone = null;
			if (this.LockedLocations != null)
				LockedLocations.Clear();
			if (this.SimEvents != null)
				SimEvents.Clear();
			StatisticStartWorkTimeAtLocation = 0;
			OldTimeType = ShiftTimeTypeEnum.Blank;
			DieselTime = 0;
			ElectricalTime = 0;
			TimeCountStarted = -1;
			WorkTime = 0;
			WorkTimeStarted = -1;
			// Starting operating time is taken from vehicle hours, e.g. 1000 hours give 3600000
			// seconds.
			base.CurrentOperatingSeconds = this.vehicleHours * 3600;
			this.WorkTimeAtSections = new WorkAtSectionList();
			NotAvailableDependency = null;
			ReservationPending = false;
			this.lockedBy = null;
			BestWorkLocation = null;
			this.Reservations.Clear();
			StatisticTotalWorkTimeAtFaces = 0;
			StatisticTotalSetups = 0;
			this.lastCheckedTime = -1;
			EndDateReached = false;
			WaitUntilEnd = null;
			CheckPrioritizedLocations = false;
			if (this.AdvancedGeneralAvailability != null)
				AdvancedGeneralAvailability.reset();
			StatisticsMetersDeveloped = 0;
			StatisticsNumberOfRounds = 0;
			WorkPhase = WorkPhaseEnum.None;
			ForgetWorkLocation = false;
			NumberOfVehiclesTailing = 0;
			TailingMachines.Clear();
			FinishCurrentWork = false;
			OnlyReservedAtLocation = false;
			CurrentShiftStatus = null;
			this.BrokenIsNonAvailablePeriod = null;
			PrecalculatedWorkTimes = null;
		}

		/// <summary>
		/// Stops current activity.
		/// </summary>
		/// <param name="releaseLocationLock">Specifies if the locations lock shall be released.</param>
		public virtual void StopActivity(bool releaseLocationLock)
		{
			ReleaseLocationLock = releaseLocationLock;
			if (PreparationOngoing == true)
			{
				//We are inside the holding at preparation, we must break in order to release the object
				ReActivate();
				if (m_WorkLocation.CurrentActivityStatus == LastActivityDone)
					m_WorkLocation.StopActivity(ReleaseLocationLock, ID, true);
			}
			else if (m_WorkLocation.CurrentActivityStatus == LastActivityDone && LockedBy == null)
				m_WorkLocation.StopActivity(ReleaseLocationLock, ID, false);
		}

		/// <summary>
		/// Reserves a <see cref="MineLocation"/> for work by this vehicle. The vehicle must
		/// break its current activity and wait for all vehicles before it starts on the new location.
		/// </summary>
		/// <param name="loc">The reserved location</param>
		/// <param name="force"> true if our vehicle is handling the force, false if somewhere else</param>
		/// <param name="checkOnly">If only to check weither the vehiclke can make the reservation. It won't
		/// certainly make it! Depending on force</param>
		/// <returns></returns>
		public bool ReserveVehicle(MineLocation loc, bool force, bool checkOnly)
		{
			// No new reservation is accepted while a forced one is still pending.
			if (ReservationPending == false)
			{
				if (LockedLocations.Count == 0 || force == true)
				{
					if (CanWorkAtLocNow(loc, false) == true)
					{
						if (allowedActivities == null || allowedActivities.Contains(loc.CurrentActivityStatus.TheActivity.Type))
						{
							if (ResourcePoolRequirements == null || ResourcePoolRequirements.ReserveResources(loc.CurrentActivityStatus.TheActivity, this, false) == true)
							{
								if (checkOnly == false)
								{
									//Implementera reservationstabell med lista per location sen måste vi hålla reda på 
									//om fordonet blivit reserverat (stoppat up sej) för jobbet ändå
									if (State == ObjectStateEnum.Idle && LockedLocations.Count == 0)
										IdleOL.Order(true); //Vi kan ändå beräkna senast uppdaterad tid till 'nu' då vi stannar upp
									if (force == true)
									{
										ClearReservation();
									}
									LockedLocationInfo info = new LockedLocationInfo();
									info.loc = loc;
									info.LockType = LockedLocationInfo.LockTypeEnum.Reserved;
									if (LastActivityDone == null)
									{
										m_LastActivityDone = loc.CurrentActivityStatus;
									}

									//New implementation
									if (m_State == ObjectStateEnum.Idle || m_State == ObjectStateEnum.Start)
									{
										OnlyReservedAtLocation = false;
										loc.CurrentActivityStatus.StartVehicleWork(MasterVehicle);
										this.Reservations.Add(loc.ID, loc.CurrentActivityStatus.TheActivity, loc.CurrentWorkCyclesDone, true);
									}
									else
									{
										OnlyReservedAtLocation = true;
										loc.CurrentActivityStatus.ReserveVehicleToWork(MasterVehicle);
										this.Reservations.Add(loc.ID, loc.CurrentActivityStatus.TheActivity, loc.CurrentWorkCyclesDone, false);
									}
									LockedLocations.Add(info);
									if (m_State == ObjectStateEnum.Idle || m_State == ObjectStateEnum.Start)
									{
										HasJustGotWork = true;
									}
									// Only a forced reservation is left pending; it blocks further
									// reservations until the work location is set or the
									// reservation is cleared.
									ReservationPending = force;
								}
								return true;
							}
							else if (ResourcePoolRequirements != null)
							{
								// A failed resource reservation sends an idle or starting vehicle
								// to wait for resources.
								if (this.State == ObjectStateEnum.Start || this.State == ObjectStateEnum.Idle)
								{
									ChangeState(ObjectStateEnum.WaitForResource, true);
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if the vehicles specific properties allow for work at specified location. Performs same action as 
		/// <see cref="CanVehiclePerformActivity"/> but uses the constraints that the location instance give.
		/// </summary>
		/// <param name="loc">The MineLocation to check.</param>
		/// <param name="actType">The activity to check work for. If ANY then this parameter is ignored.</param>
		/// <param name="currentAct">The current activity at the location.</param>
		/// <param name="calculateOnly">True only wanting to calculate WorkTime and Distance only.</param>
		/// <returns>True if vehicle can work at given location otherwise false.</returns>
		public bool CanVehicleWorkAtLocation(MineLocation loc, ActivityTypeEnum actType, ActivityStatus currentAct, bool calculateOnly)
		{
			try
			{
				if (currentAct == null)
				{
					currentAct = loc.CurrentActivityStatus;
					if (currentAct == null)
						return false;
				}
				if (EndDateReached == true)
				{
					// After the end date the vehicle can only go on with its current location and
					// activity.
					if (loc != m_WorkLocation || (loc.LockedBy != this && currentAct != LastActivityDone))
						return false;
				}
				if (allowedActivities == null)
				{
					int i = 0;

					// With no allowed list, the location's activity must be one of the possible
					// activities and match actType unless actType is Any.
					for (; i<PossibleActivities.Length &&
							(PossibleActivities[i] != currentAct.TheActivity.Type); i++);
					if (i >= PossibleActivities.Length)
						return false;
					if (actType != ActivityTypeEnum.Any && actType != PossibleActivities[i])
						return false;
				}
				else
				{
					if (!allowedActivities.Contains(currentAct.TheActivity.Type))
						return false;
					if (actType != ActivityTypeEnum.Any && !allowedActivities.Contains(actType))
						return false;
				}
				if (calculateOnly == false)
				{
					if (!loc.CurrentActivityStatus.CanMasterSlaveWorkHere(MasterVehicle))
						return false;
					if (WorkRules != null && WorkRules.Enabled == true)
					{
						if (CheckWorkRules(loc) == false)
							return false;
					}
				}
				if (CanWorkInArea(loc.Area) == false)
					return false;
				return true;
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Checks if vehicle can perform activity.
		/// Mostly used by truck and train vehicle so that we can perform work even if we are travelling to an area
		/// and still not 'attached' to a locations activity where switch type might have been applied generally.
		/// Example is load activity in a transport process where we have to travel to the place where the rock
		/// is loaded and attach the train to train loading machine.
		/// </summary>
		/// <param name="area">Area id</param>
		/// <param name="act">The activity to check</param>
		/// <param name="master">Master type</param>
		/// <param name="ActivityPhase">Activity type</param>
		/// <param name="production">If production sections shall be included</param>
		/// <returns></returns>
		virtual public bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int ActivityPhase, bool production)
		{
			//Kolla area först
			if (MasterVehicle != ObjectTypeEnum.Both && MasterVehicle != master)
				return false;
			if (CanWorkInArea(area) == false)
				return false;
			if (allowedActivities != null)
			{
				//Kolla activity type och ev pågående
				if (!allowedActivities.Contains(act.Type))
					return false;
			}
			else
			{
				int i = 0;
				for (; i<PossibleActivities.Length &&
					(PossibleActivities[i] != act.Type); i++);
				if (i >= PossibleActivities.Length)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Locks a location meaning that the vehicle works against that location as is it was working
		/// on its main work location.
		/// </summary>
		/// <param name="loc">The location.</param>
		public void LockLocation(MineLocation loc)
		{
			if (loc.Lock() == true)
			{
				LockedLocationInfo info = new LockedLocationInfo();
				info.loc = loc;
				info.LockType = LockedLocationInfo.LockTypeEnum.Lock;
				LockedLocations.Add(info);
			}
		}

		/// <summary>
		/// Called when a vehicles availability state have changed and it has another object that shall be
		/// informed about the state change.
		/// </summary>
		/// <param name="notAvailableOccured">The current state.</param>
		public void GeneralAvailablityChanged(bool notAvailableOccured)
		{
			if (notAvailableOccured)
			{
				ChangeState(ObjectStateEnum.NotAvailable, false);
				if (this.NotAvailableDependency != null)
					NotAvailableDependency.SetNotAvailable();
				else
				{
					if (Type == VehicleTypeEnum.ShotCrete)
					{
						int j = 0;
						if (WorkLocation != null && (IsCurrentlyWorking))
						{
							//Find any locator or the selected one that is locating
							for (j = 0 ; j < Simulator.Instance.Vehicles.Count ; j++)
							{
								if (Simulator.Instance.Vehicles[j].TheVehicle.Type == VehicleTypeEnum.Concrete &&
									Simulator.Instance.Vehicles[j].WorkLocation?.Loc == WorkLocation &&
									Simulator.Instance.Vehicles[j].IsCurrentlyWorking)
								{
									NotAvailableDependency = new IDGroupList(IDGroupList.GroupTypeEnum.NotAvailable);
									Simulator.Instance.Vehicles[j].GeneralAvailablityChanged(true);
									NotAvailableDependency.Add(Simulator.Instance.Vehicles[j].ID);
									break;
								}
							}
						}
						// When no concrete vehicle works at the same location, any free concrete
						// vehicle is made unavailable as the partner instead.
						if (WorkLocation == null || j >= Simulator.Instance.Vehicles.Count)
						{
							//Find anyone that is free
							for (j = 0 ; j < Simulator.Instance.Vehicles.Count ; j++)
							{
								if (Simulator.Instance.Vehicles[j].TheVehicle.Type == VehicleTypeEnum.Concrete &&
									Simulator.Instance.Vehicles[j].IsFree)
								{
									NotAvailableDependency = new IDGroupList(IDGroupList.GroupTypeEnum.NotAvailable);
									Simulator.Instance.Vehicles[j].GeneralAvailablityChanged(true);
									NotAvailableDependency.Add(Simulator.Instance.Vehicles[j].ID);
									return;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks if vehicle can work at the location right now which means to check weither the vehicle just got its new work or not.
		/// </summary>
		/// <param name="loc">Location to check against</param>
		/// <param name="directly">If to check if the vehicle is currently doing something be it now broken or in the middle of work for
		/// something, not just work as normal.</param>
		/// <returns>True if vehicle can work at vehicle right now, otherwise false.</returns>
		public virtual bool CanWorkAtLocNow(MineLocation loc, bool directly)
		{
			if (HasJustGotWork == false)
			{
				if (State == ObjectStateEnum.Idle || State == ObjectStateEnum.Work || State == ObjectStateEnum.Start)
				{
					if (directly == true && State == ObjectStateEnum.Work)
					{
						if (WorkLocation != loc)
							return false;
					}
					if (CanVehicleWorkAtLocation(loc, ActivityTypeEnum.Any, null, false))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if the waiting for resource is still ok to continue with.
		/// </summary>
		public void CheckResource()
		{
			if (State == ObjectStateEnum.WaitForResource) 
				IdleOL.Order();
		}

		/// <summary>
		/// Locks a vehicle for own use.
		/// </summary>
		/// <param name="lockingVehicle">The vehicle that locks this vehicle.</param>
		/// <returns>True if locking was ok otherwise false.</returns>
		public bool LockVehicle(MineVehicle lockingVehicle)
		{
			if (this.LockedBy == null || this.LockedBy == lockingVehicle)
			{
				this.lockedBy = lockingVehicle;
				lockingVehicle.LockedVehicle = this;
				// Changing the sub state here makes the vehicle run at least once after it is
				// unlocked.
				ChangeSubState(VehicleSubStateEnum.Unknown); //Do this to make vehicle run at least once after unlock!
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called to unlock a vehicle that is locked to perform something extra.
		/// </summary>
		public void UnlockVehicle()
		{
			if (this.lockedBy != null)
				this.lockedBy.LockedVehicle = null;
			this.lockedBy = null;
		}

		/// <summary>
		/// True when the vehicle can start the second activity while the first runs; only a continuous miner can.
		/// </summary>
		public virtual bool CanActivitiesRunInParalell(ActivityTypeEnum first, ActivityTypeEnum second)
		{
			return false;
		}

		/// <summary>
		/// Checks if the vehicle can perform another activity than the current actually is set up to do.
		/// </summary>
		/// <param name="type">The activity type.</param>
		/// <param name="master">The master type.</param>
		/// <returns>True if the vehicle can perform the activity now, otherwise false.</returns>
		public virtual bool CanPerformActivityNow(ActivityTypeEnum type, ObjectTypeEnum master)
		{
			if ((allowedActivities == null && Array.IndexOf(PossibleActivities, type) >= 0) || 
				(allowedActivities != null && allowedActivities.Contains(type)))
			{
				if (master == ObjectTypeEnum.Both || this.MasterVehicle == master)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines the position of the vehicle at the time of call.
		/// </summary>
		/// <returns>List of SimEvent where the first element is the last location.</returns>
		public List<SimEvent> GetPosition()
		{
			List<SimEvent> evts = new List<SimEvent>();
			SimEvent evt = null;

			if (m_NextLocation != null)
			{
				if (m_NextLocation != m_CurrentLocation || m_NextLocation.Type == BaseLocation.LocationTypeEnum.Development)
				{
					BaseLocation tempLoc = null;
					BaseLocation tempLoc2 = null;
					double dist = 0;

					tempLoc = GetLocationIDfor3DEvent(false, m_CurrentLocation, m_NextLocation);
					if (m_NextLocation == m_CurrentLocation)
					{
						//We are inside a section, we will restart at the current section
						MineSection sec3 = null;
						foreach (KeyValuePair<Guid, List<MineSection>> kvp in m_CurrentLocation.Sections)
						{
							for (int i = 0 ; i < kvp.Value.Count ; i++)
							{
								sec3 = kvp.Value[i];
								if (sec3.Type == MineSection.SectionTypeEnum.Normal && sec3.Route == null)
								{
									dist = sec3.Distance;
									tempLoc = sec3.StartLoc;
									sec3 = ((DevelopmentLocation)m_CurrentLocation).ThisSection;
									if (sec3.ConnectedStations[0] == tempLoc.ID)
										tempLoc2 = sec3.EndLoc;
									else
										tempLoc2 = sec3.StartLoc;
									break;
								}
							}
							if (tempLoc2 != null)
								break;
						}
						evt = new SimEvent(SimEvent.EventTypeEnum.Vehicle, SimEvent.SimEventEnum.VehicleMove, ID);
						evt.Data = dist;
						// The segment's start and end locations are sent by Guid in ID2 and ID3.
						if (tempLoc.Type == BaseLocation.LocationTypeEnum.HP)
							evt.ID2 = tempLoc.ID;
						else
							evt.ID2 = tempLoc.ID;
						if (tempLoc2.Type == BaseLocation.LocationTypeEnum.HP)
							evt.ID3 = tempLoc2.ID;
						else
							evt.ID3 = tempLoc2.ID;
						evts.Add(evt);
					}
					else
					{
						dist = GetCurrentDistanceFromStartLoc();
						{
							BaseLocation tempEnd = null;
							tempEnd = GetLocationIDfor3DEvent(true, m_CurrentLocation, m_NextLocation);
							tempLoc.FindSection(tempEnd, false, false);
							evt = new SimEvent(SimEvent.EventTypeEnum.Vehicle, SimEvent.SimEventEnum.VehicleMove, ID);
							evt.Data = dist;
							if (tempLoc.Type == BaseLocation.LocationTypeEnum.HP)
								evt.ID2 = tempLoc.ID;
							else
								evt.ID2 = tempLoc.ID;
							if (tempEnd.Type == BaseLocation.LocationTypeEnum.HP)
								evt.ID3 = tempEnd.ID;
							else
								evt.ID3 = tempEnd.ID;
							evts.Add(evt);
						}
					}
					return evts;
				}
			}
			if (m_CurrentLocation != null)
			{
				evt = new SimEvent(SimEvent.EventTypeEnum.Vehicle, SimEvent.SimEventEnum.VehicleStop, this.ID);
				if (m_CurrentLocation.Type == BaseLocation.LocationTypeEnum.HP)
					evt.ID2 = m_CurrentLocation.ID;
				else
					evt.ID2 = m_CurrentLocation.ID;
				evts.Add(evt);
			}

			return evts;
		}

		/// <summary>
		/// Returns a new WorkTimeInfo object if none exist for the location otherwise the one that exist is returned.
		/// Only valid for loader and truck (not furtherworking functions or train) because the other 2 doesn't use the
		/// travel times in this function!!!
		/// </summary>
		/// <param name="loc">The location in question.</param>
		/// <returns>The new or old WorkTimeInfo object.</returns>
		public WorkTimeInfo GetPrecalculatedWorkTime(MineLocation loc)
		{
			WorkTimeInfo wti = null;
            if (this.PrecalculatedWorkTimes != null && PrecalculatedWorkTimes.Contains(loc.ID))
            {
                wti = (WorkTimeInfo)PrecalculatedWorkTimes[loc.ID];
            }
			if (wti != null)
			{
				//Se till att alla parametar är desamma, om inte recalcula
				if (wti.RoundIndex != loc.CurrentWorkCyclesDone ||
					wti.ActivityType != loc.CurrentActivityStatus.TheActivity.Type ||
					wti.ActivityID != loc.CurrentActivityStatus.TheActivity.ActivityTypeID ||
					wti.CurrentMode != loc.CurrentActivityStatus.CurrentMode)
				{
					PrecalculatedWorkTimes.Remove(loc.ID);
					wti = null;
				}
			}
			if (wti == null)
			{
				double travelTime = Travel(loc, true);
				double workTimeAtLoc = CalculateWorkTime(loc);
				wti = new WorkTimeInfo(workTimeAtLoc, travelTime, loc.ID,
					loc.CurrentActivityStatus.TheActivity.Type, 
					loc.CurrentActivityStatus.TheActivity.ActivityTypeID, 
					loc.CurrentWorkCyclesDone,
					loc.CurrentActivityStatus.CurrentMode);
				if (this.TimePerformance != null && TimePerformance.Enable == true)
				{
					double performanceFactor = (double) TimePerformance.CurrentValue(Simulator.Instance.CurrentSimulationTime);
					// The performance factor is applied once when the entry is cached, so later
					// changes of the factor reach only new entries.
					wti.WorkTime *= performanceFactor;
				}
				if (PrecalculatedWorkTimes == null)
					PrecalculatedWorkTimes = new System.Collections.Hashtable(5);
				PrecalculatedWorkTimes.Add(loc.ID, wti);
			}
			return wti;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the <see cref="m_Type"/>. Throw an exception if you try to set the type to ALL.
		/// </summary>
		/// <exception cref="Exception">Type cannot be set to ALL.</exception>
		public VehicleTypeEnum Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				if (value != VehicleTypeEnum.All)
					m_Type = value;
				else
					throw new Exception("Vehicle type cannot be set to ALL");
			}
		}

		/// <summary>
		/// Gets <see cref="m_CurrentLocation"/>.
		/// </summary>
		/// <summary>
		/// The failures of the vehicle; the same collection as <see cref="MTBFCollection"/>.
		/// </summary>
		public Availability MechanicalAvailability
		{
			get{return m_MTBFCollection;}
			set{m_MTBFCollection = value;}
		}

		/// <summary>
		/// The general availability changes of the vehicle; the same as <see cref="AdvancedGeneralAvailability"/>.
		/// </summary>
		public GeneralAvailabilityChanger AdvancedGeneralAvailabilityData
		{
			get{return AdvancedGeneralAvailability;}
			set{AdvancedGeneralAvailability = value;}
		}

		/// <summary>
		/// The performance changes over time; the same as <see cref="TimePerformance"/>.
		/// </summary>
		public ChangeList TimePerformanceData
		{
			get{return TimePerformance;}
			set{TimePerformance = value;}
		}

		/// <summary>
		/// The work time schedule; the same as <see cref="WorkTimeSchedule"/>.
		/// </summary>
		public TimeSchedule WorktimeSchedule
		{
			get{return WorkTimeSchedule;}
			set{WorkTimeSchedule = value;}
		}

		/// <summary>
		/// Extra time taken when an activity starts; the same as <see cref="CurrentActivityExtraTime"/>.
		/// </summary>
		public int StartActivityExtraTime
		{
			get{return CurrentActivityExtraTime;}
			set{CurrentActivityExtraTime = value;}
		}

		/// <summary>
		/// Loading and transport statistics settings; vehicles that collect them override it.
		/// </summary>
		public virtual LTStatisticSettings LTSettings
		{
			get{return null;}
			set{}
		}

		/// <summary>
		/// The mobilization time in seconds of the given type, 0 if none is set.
		/// </summary>
		public int GetMobilizationTime(MobilizeEnum mobType)
		{
			return (int)mobType >= 0 && (int)mobType < MobilizationTimes.Length ? MobilizationTimes[(int)mobType] : 0;
		}

		/// <summary>
		/// Sets the mobilization time in seconds of the given type.
		/// </summary>
		public void SetMobilizationTime(MobilizeEnum mobType, int time)
		{
			if ((int)mobType >= MobilizationTimes.Length)
				Array.Resize(ref MobilizationTimes, (int)mobType + 1);
			MobilizationTimes[(int)mobType] = time;
		}

		public BaseLocation CurrentLocation{get{return m_CurrentLocation;}}

		/// <summary>
		/// Gets the first <see cref="MineLocation"/> locked in the collection.
		/// Returns null if none exist, otherwise locked 
		/// locations cause exception since the have to be handled as a stack.
		/// </summary>
		public MineLocation FirstReservedLocation 
		{
			get 
			{
				if (LockedLocations.Count == 0)
					return null;
				int i = 0;
				for (; i<LockedLocations.Count && LockedLocations[i].LockType != LockedLocationInfo.LockTypeEnum.Reserved; i++);
				if (i < LockedLocations.Count)
					return LockedLocations[i].loc;
				return null;
			}
		}

		/// <summary>
		/// Gets/Sets the current work <see cref="MineLocation"/> location. The work location shall be set to null
		/// when the vehicle doesn't have anything to do anymore and shall be idle.
		/// </summary>
		public virtual MineLocation WorkLocation
		{
			get{return m_WorkLocation;}
			set
			{
				if (value != null)
				{
					// Setting a work location clears any pending reservation and registers the
					// vehicle as working there, unless a boulder has to be fixed first.
					ReservationPending = false;
					HasJustGotWork = true;
					value.MarkAsValid();
					if (value != m_WorkLocation)
					{
						FinishCurrentWork = false;
						m_LastActivityDone = null;
					}
					if (value.BoulderStatus == null || value.BoulderStatus.ShallFixBoulderNow == false)
					{
						value.CurrentActivityStatus.StartVehicleWork(MasterVehicle);
						this.Reservations.Add(value.ID, value.CurrentActivityStatus.TheActivity, value.CurrentWorkCyclesDone, true);
					}
					LongPauseLength = false;
				}
				else
				{
					if (m_WorkLocation != null)
					{
						// On a resource shortage the resources are not released, because none were
						// handed out.
						if (this.ResourcePoolRequirements != null && ResourceShortage == false)
						{
							this.ResourcePoolRequirements.ReleaseResources(this, false, false);
						}
						FinishCurrentWork = false;
						ClearLockedLocations();
					}
				}
				m_WorkLocation = value;
			}
		}

		/// <summary>
		/// Returns true if the vehicle is in Idle or Start state (or a free specific state), has not just got work,
		/// has no locked locations and no break, end of shift or not available state waiting,
		/// otherwise false.
		/// </summary>
		public bool IsFree
		{
			get
			{
				if (VehicleLocked == false && (m_State == ObjectStateEnum.Idle ||
					m_State == ObjectStateEnum.Start || (IsVehicleSpecificFreeTime == true &&
					m_State == ObjectStateEnum.Specific)) &&
					HasJustGotWork == false && LockedLocations.Count == 0 &&
					NextState.Contains(ObjectStateEnum.EndOfShift) == false && 
					NextState.Contains(ObjectStateEnum.Break) == false && 
					NextState.Contains(ObjectStateEnum.NotAvailable) == false)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets <see cref="m_Destination"/>. The location the vehicle shall go to. At some points, the
		/// this location can be obsolete due to the known causes of calling 'Travel'.
		/// <seealso cref="CurrentLocation"/>.
		/// </summary>
		public BaseLocation Destination{get{return m_Destination;}}

		/// <summary>
		/// Gets <see cref="m_NextLocation"/>. The next location of the vehicles movements. This
		/// can be the same as the CurrentLocation both for development sections and for locations
		/// when working at those.
		/// </summary>
		public BaseLocation NextLocation{get{return m_NextLocation;}}

		/// <summary>
		/// Gets/Sets the <see cref="m_MTBFCollection"/>.
		/// </summary>
		/// <exception cref="Exception">If you try to set the vehicle availability while simulation is running.</exception>
		public Availability MTBFCollection
		{
			get{return m_MTBFCollection;}
			set
			{
				if (Simulator.Instance.State != SimulationStateEnum.ReadyForRestart)
					throw new Exception("Cannot set vehicle availability! Simulation has already started!");
				if (value != this.m_MTBFCollection)
				{
					if (value == null)
					{
						if (this.m_MTBFCollection != null)
							m_MTBFCollection.terminate();
					}
					// A new availability model gets a process name after the vehicle.
					this.m_MTBFCollection = value;
					if (this.m_MTBFCollection != null)
						this.m_MTBFCollection.NameProcess = String.Format("MTBF-{0}", Name);
				}
				if (value != null)
					value.FailureCallback = new CMTBF.MTBFDelegate(MTBFHandling);
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="m_PMschedule"/>.
		/// </summary>
		/// <exception cref="Exception">If you try to set the preventive maintenance for the vehicle while simulation is running.</exception>
		public PMSchedule PMschedule
		{
			get{return m_PMschedule;}
			set
			{
				if (Simulator.Instance.State != SimulationStateEnum.ReadyForRestart)
					throw new Exception("Cannot set vehicle preventive maintenance! Simulation has already started!");
				if (value == null)
				{
					if (this.m_PMschedule != null)
						m_PMschedule.terminate();
				}
				m_PMschedule = value;
				if (value != null)
				{
					value.NewPMCallback = new CPM.NewPMDelegate(HandleNewPM);
					value.NewPMActivatedCallback = new PMSchedule.NewPMActivatedDelegate(NewPMScheduleActivated);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="m_Length"/>. Throws an exception if the length is negative.
		/// </summary>
		/// <exception cref="Exception" > Cannot be less than 0.</exception>
		public int Length
		{
			get{return m_Length;}
			set
			{
				if (value < 0)
					throw new Exception("Cannot set vehicle length less than 0!");
				m_Length = value;
			}
		}

		/// <summary>
		/// Check if the vehicle currently is performing work. It won't answer for breaks, foreground work!!
		/// </summary>
		public bool IsCurrentlyWorking
		{
			get
			{
				if (NotWorking == true)
					return false;
				if (HasJustGotWork == true || State == ObjectStateEnum.Work)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Gets/Sets speed when driving up. Throws an exception if the speed is negative or 0.
		/// </summary>
		/// <exception cref="Exception" > Speed or 0.</exception>
		public double SpeedUp
		{
			get{return m_SpeedUp;}
			set
			{
				if (value <= 0)
					throw new Exception("Speed up must be above 0!");
				m_SpeedUp = value;
			}
		}

		/// <summary>
		/// Gets/Sets speed when driving flat or down. Throws an exception if the speed is 0 or negative.
		/// </summary>
		/// <exception cref="Exception" > Speed or 0.</exception>
		public double SpeedFlatAndDown
		{
			get{return m_SpeedFlatAndDown;}
			set
			{
				if (value <= 0)
					throw new Exception("Speed flat and down must be above 0!");
				m_SpeedFlatAndDown = value;
			}
		}

		/// <summary>
		/// Gets last activity done (or that currently is ongoing) at the moment at a <see cref="MineLocation"/>
		/// or null if not used.
		/// </summary>
		public ActivityStatus LastActivityDone
		{
			get
			{
				return m_LastActivityDone;
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="m_PreferredActivity"/>. An exception is thrown if you try set the 
		/// preferred activity not as ANY and not as one of the allowed activities.
		/// </summary>
		/// <exception cref="Exception" > Type have to be ANY or one of the allowed types for a vehicle.</exception>
		public ActivityTypeEnum PreferredActivity
		{
			get
			{
				return m_PreferredActivity;
			}
			set
			{
				if (value != ActivityTypeEnum.Any)
				{
					int i = 0;

					for (i=0; i<PossibleActivities.Length && PossibleActivities[i] != value; i++);
					if (i >= PossibleActivities.Length)
						throw new Exception("Only ANY type or one of the allowed types can be set as preferred activity type!");
				}
				m_PreferredActivity = value;
			}
		}

		/// <summary>
		/// Gets/Sets the <see cref="allowedActivities"/>. Sets it to ANY if you try to set it to null.
		/// </summary>
		public System.Collections.Generic.List<ActivityTypeEnum> AllowedActivities
		{
			get
			{
				return allowedActivities;
			}
			set
			{
				System.Collections.Generic.List<ActivityTypeEnum> tempAct = value;

				if (tempAct != null)
				{
					foreach (ActivityTypeEnum actType in tempAct)
					{
						// The result of the search is not used, so activities outside the possible
						// ones are still accepted.
						Array.Find<ActivityTypeEnum>(PossibleActivities, delegate(ActivityTypeEnum act0) {return actType == act0 ;}); 
					}
				}
				// An empty list is ignored so that "any activity" is always expressed as null and
				// never as an empty list.
				if (tempAct == null || tempAct.Count > 0)  //To get 'ANY' behaviour we can assure that the property never is a valid one with no entries in it
					allowedActivities = tempAct;
			}
		}

		/// <summary>
		/// Gets/Sets the general availability which is a percentage value that randomizes also 'working' states
		/// with a not available state.
		/// </summary>
		/// <exception cref="Exception">General availablity must be between 1 and 100%!</exception>
		public int GeneralAvailability
		{
			get
			{
				return generalAvailability;
			}
			set
			{
				// The range is 1 to 100, the same constant as the full turn; 100 turns the random
				// availability off.
				if (value < 1 || value > DrillLengthPerTurn)
					throw new Exception("General availablity must be between 1 and 100%!");
				generalAvailability = value;
			}
		}

		/// <summary>
		/// Gets the current shift that the time type have (index 0). 
		/// Each object with index doesn't own the index. That index is removed
		/// after this method is called and the last state is changed.<br></br>
		/// Has time to get time delimiters for shift.
		/// </summary>
		public ShiftSchedule CurrentShift
		{
			get
			{
				return currentShift;
			}
		}

		/// <summary>
		/// Gets/Sets vehicles start time ie. the hours the vehicle have been used at simulation start. Throws
		/// an exception if the input is negative.
		/// </summary>
		/// <exception cref="Exception">Vehicle hours.</exception>
		public int VehicleHours
		{
			get
			{
				return vehicleHours;
			}
			set
			{
				if (value < 0)
					throw new Exception("Vehicle hours cannot be below 0!");
				vehicleHours = value;
			}
		}

		/// <summary>
		/// Priority of a vehicle for a resource needed for it to work, only used on the vehicle itself
		/// when it's waiting for one of its resources to be released. Then the top priority will be released.
		/// If the vehicle has several resource lockings on the same priority then the time of locking will
		/// decide which locking will be released first.
		/// </summary>
		public double ResourcePriority
		{
			get
			{
                return 0;
			}
		}

		/// <summary>
		/// Gets the main <see cref="MineVehicle"/> that have blocked the vehicle. This can now only occur with master vehicle
		/// and a specific activity (more vehicles) and with a locomotive concept (train vehicle).
		/// </summary>

		public MineVehicle LockedBy
		{
			get{return lockedBy;}
		}

		/// <summary>
		/// Check if the vehicle is waiting for a resource to become available.
		/// </summary>
		public bool IsWaitingForResource
		{
			get
			{
				return State == ObjectStateEnum.WaitForResource;
			}
		}

		/// <summary>
		/// Gets and sets the last time the vehicle thought about a work that it didn't got. This is to reduce 
		/// needless calls to <see cref="CanVehiclePerformActivity"/> etc. because a new task shall not be found
		/// unless a change occured. Expected values to set:
		/// For drill rigs its enough to remember the faces drilled. For conrete vehicle it is the faces and
		/// the time when preferred remucking shall be done or might be started if other refining gallery.
		/// </summary>
		public double LastCheckedTime
		{
			get
			{
				return lastCheckedTime;
			}
			set
			{
				lastCheckedTime = value;
			}
		}

		/// <summary>
		/// Time that is left until next break begin. In seconds.
		/// </summary>
		public double TimeUntilNextBreak
		{
			get
			{
				if (this.TimeUntilNextBreakFromLastEvent < 0)
				{
					// The value from the shift status is cached until the next break or shift
					// event resets it to -1, and the elapsed time since that event is subtracted.
					TimeUntilNextBreakFromLastEvent = CurrentShiftStatus.TimeUntilNextBreakFromLastEvent;
				}
				if (TimeUntilNextBreakFromLastEvent == 0)
				{
					return 0;
				}
				double timeSinceLast = Simulator.Instance.CurrentSimulationTime - CurrentShiftStatus.LastEvent.EventTime;
				return TimeUntilNextBreakFromLastEvent - timeSinceLast;
			}
		}

		/// <summary>
		/// Gets time until shift ends. In seconds.
		/// </summary>
		public double TimeUntilShiftEnd
		{
			get
			{
				if (this.TimeWhenNextShiftEndFromLastEvent < 0)
				{
					TimeWhenNextShiftEndFromLastEvent = CurrentShiftStatus.TimeUntilShiftEndFromLastEvent;
				}
				if (TimeWhenNextShiftEndFromLastEvent == 0)
				{
					return 0;
				}
				double timeSinceLast = Simulator.Instance.CurrentSimulationTime - CurrentShiftStatus.LastEvent.EventTime;
				return TimeWhenNextShiftEndFromLastEvent - timeSinceLast;
			}
		}

		#endregion

		#region Temp Properties
		/// <summary>
		/// Gets/Sets the <see cref="m_LastActivityDone"/>.
		/// Used to find the time later when the last operation was done. This could be statistics etc.
		/// </summary>
		private ActivityStatus m_LastActivityDone
		{
			get
			{
				return m_LastActivityDone2;
			}
			set
			{
				// The time of setting is kept in temp, or -1 when cleared.
				m_LastActivityDone2 = value;
				if (value != null)
				{
					temp = Simulator.Instance.CurrentSimulationTime;
				}
				else
				{
					temp = -1;
				}
			}
		}
	
		/// <summary>
		/// Gets if vehicle shall perform vehicle specific work. Made to enable breaks in e.g. 'WorkShop' for
		/// concrete vehicles while working and maybe something comes in width to be remucked. Then it's
		/// important to both take the break and perform the work after though.
		/// </summary>
		protected virtual bool IsVehicleSpecificFreeTime
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets shall perform vehicle specific work by default and an override of next location
		/// must determine otherwise. This is not the amount of time that it must be on-break this
		/// shall always occur directly.
		/// <seealso cref="IsVehicleSpecificFreeTime"/>
		/// </summary>
		protected virtual bool ShallPerformVehicleSpecificWork
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the <see cref="lockedBy"/>.
		/// </summary>
		private MineVehicle lockedBy
		{
			get
			{
				return m_lockedBy;
			}
			set
			{
				m_lockedBy = value;
			}
		}
		#endregion

		#region Public Get Methods
		/// <summary>
		/// Gets a list of events that have occured
		/// </summary>
		/// <returns>A list of events.</returns>
		public ArrayList GetUpdateEvents()
		{
			double dist;
			BaseLocation fromLoc, toLoc;
			MineSection sec;
			if (m_NextLocation != null && m_NextLocation != m_CurrentLocation)
			{
				dist = GetCurrentDistanceFromStartLoc();
				fromLoc = null;
				toLoc = null;
				toLoc = GetLocationIDfor3DEvent(true, m_CurrentLocation, m_NextLocation);
				fromLoc = GetLocationIDfor3DEvent(false, m_CurrentLocation, m_NextLocation);
				//Create Update XML tag growing each time a movepoint occure
				sec = fromLoc.FindSection(toLoc, false, false);
				if (sec != null)
				{
					if (m_CurrentLocation is DevelopmentLocation)
					{
						Add3DEvent(SimEvent.SimEventEnum.VehicleMove, dist, sec.ID, toLoc.ID);
					}
					else
					{
						Add3DEvent(SimEvent.SimEventEnum.VehicleMove, dist, fromLoc.ID, sec.ID);
					}
				}
			}
			ArrayList tmp = SimEvents;

			SimEvents = new ArrayList();
			return tmp;
		}
		#endregion
		#region Protected Functions And Methods
		/// <summary>
		/// Initiates the vehicle before the simulation starts.
		/// </summary>
		protected virtual void Init()
		{
			if (MTBFCollection != null)
				MTBFCollection.FailureCallback = new CMTBF.MTBFDelegate(this.MTBFHandling);
			MineLayout layout = Simulator.Instance.Layout;
			if (IdleLocationID != Guid.Empty)
			{
				IdleLocation = (MineLocation) layout.FindLocation(IdleLocationID);
			}
			BaseLocation startLoc = null;
			// A start position that is a section gives its available end, otherwise it is a
			// location; without one the idle location, a workshop, a recipient or any
			// location is used, in that order.
			if (StartSettings != null && StartSettings.StartPositionID != Guid.Empty)
			{
				if (layout.FindSectionOrLocation(StartSettings.StartPositionID) is MineSection)
				{
					MineSection sec = layout.FindSection(StartSettings.StartPositionID);
					if (sec != null)
					{
						if (sec.StartLoc.AvailableInLayout)
							startLoc = sec.StartLoc;
						else if (sec.EndLoc.AvailableInLayout)
							startLoc = sec.EndLoc;
					}
				}
				else
				{
					startLoc = layout.FindLocation(StartSettings.StartPositionID);
				}
			}
			if (startLoc == null)
			{
				startLoc = IdleLocation;
				if (startLoc == null)
					startLoc = layout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, true);
				if (startLoc == null)
				{
					startLoc = layout.FindLocation(BaseLocation.LocationTypeEnum.Recipient, null, true);
					if (startLoc == null)
					{
						startLoc = layout.FindLocation(BaseLocation.LocationTypeEnum.Any, null, true);
						if (startLoc == null)
							throw new Exception("Vehicle cannot find any start location!");
					}
				}
			}
			m_CurrentLocation = startLoc;
			m_NextLocation = startLoc;
			if (CurrentShift != null)
			{
				if (CurrentShift.Terminated)
					CurrentShift.UnTerminate();
				CurrentShift.Activate();
			}
			if (this.ShiftSchedule != null)
			{
				CurrentShiftStatus = Simulator.Instance.ShiftProcess.AddShift(this.ShiftSchedule, new ShiftCallbackDelegate(ShiftScheduleCallback), ID);
			}
			if (PMschedule != null)
			{
				PMschedule.NewPMCallback = new CPM.NewPMDelegate(HandleNewPM);
				PMschedule.NewPMActivatedCallback = new PMSchedule.NewPMActivatedDelegate(NewPMScheduleActivated);
				PMschedule.StartPMScheduling(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime), (int) CurrentOperatingSeconds);
			}
			if (m_MTBFCollection != null)
				m_MTBFCollection.CurrentOpSeconds = CurrentOperatingSeconds;
			SetGeneralAvailability();
			if (GeneralAvailabilityLogic != null)
				GeneralAvailabilityLogic.Continue();
			if (WorkTimeSchedule != null && WorkTimeSchedule.Enabled)
			{
				WorkTimeSchedule.UnTerminate();
				WorkTimeSchedule.Activate();
				WorkTimeSchedule.Callback = new TimeSchedule.TimeScheduleCallback(TimeScheduleCallback);
			}
			if (ResourcePoolRequirements != null)
			{
				for (int j = 0 ; j < ResourcePoolRequirements.Count ; j++)
				{
					ResourcePoolRequirements[j].ResourcePoolProc.AttachObjectToResourcePool(this);
				}
			}
			if (TimePerformance != null && TimePerformance.Enable)
			{
				TimePerformance.UnTerminate();
				TimePerformance.Activate();
			}
			if (AdvancedGeneralAvailability != null && AdvancedGeneralAvailability.Enable)
			{
				AdvancedGeneralAvailability.Callback = new GeneralAvailabilityChanger.GeneralAvailabilityChangedDelegate(AdvancedGeneralAvailabilityChanged);
				if (UseStartDate)
					AdvancedGeneralAvailability.StartDate = StartDate;
				else
					AdvancedGeneralAvailability.StartDate = DateTime.MinValue;
				AdvancedGeneralAvailability.UnTerminate();
				AdvancedGeneralAvailability.Activate();
			}
			if (WorkTimeAtLocationsStatisticEnable)
				WorkTimeAtLocations = new WorkAtLocationList();
			// Each possible activity gets a list of vehicles created on first use; Body removes
			// the vehicle from these lists on exit.
			for (int p = 0 ; p < PossibleActivities.Length ; p++)
			{
				if (!VehicleList.VehiclesPerActivityType.Contains(PossibleActivities[p]))
					VehicleList.VehiclesPerActivityType.Add(PossibleActivities[p], new List<MineVehicle>());
				((List<MineVehicle>) VehicleList.VehiclesPerActivityType[PossibleActivities[p]]).Add(this);
			}
			if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
				StatisticsBreaks = new SequenceStatistic();
			if (PlannedPeriodsNotAvailable != null)
			{
				DateTime[] nextPeriod = GetNextNonAvailablePeriod(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime));
				if (nextPeriod != null)
				{
					NextNonAvailableInfo = new NextNonAvailablePeriodInfo();
					NextNonAvailableInfo.SetNextPeriod(nextPeriod);
					Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_NONPLANNED, new WaitTimeMulti.WaitTimeDoneDelegate(NonAvailablePeriodStarts), nextPeriod,
						(nextPeriod[0] - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds);
				}
				else
				{
					NextNonAvailableInfo = null;
				}
			}
		}

		/// <summary>
		/// Checks if the vehicle is allowed to work in an area.
		/// </summary>
		/// <param name="area">The area id.</param>
		/// <returns>True if the vehicle can work in the area, otherwise false.</returns>
		protected bool CanWorkInArea(int area)
		{
			if (Simulator.Instance.Layout.IsAreaBlocked(area))
				return false;
			if (AllowedMineAreas == null)
				return true;
			int i = 0;
			for (; i < AllowedMineAreas.Length && AllowedMineAreas[i] != area; i++);
			if (i < AllowedMineAreas.Length)
				return true;
			return false;
		}

		/// <summary>
		/// Initiates a transportation or loading operation
		/// </summary>
		/// <param name="vehDestination">Vehicle destination, locomotive or other dumping place as loader/charger</param>
		/// <returns></returns>
		protected bool InitLoadingTransportOperation(MineLocation vehDestination)
		{
			LoaderVehicle loader = (LoaderVehicle) this;

			this.WorkLocation.CurrentActivityStatus.LTStatus.LoadersWorking.Add((ILoaderVehicle) Process);
			if (this.WorkLocation.VehicleDecidesDestination==true)
			{
				loader.destLoc = vehDestination;
			}
			else
			{
				loader.destLoc = this.WorkLocation.TransportDestination;
			}
			if (loader.destLoc!=null)
			{
				WorkLocation.BeginActivity(false, this.ID);
				ActivityStatus curActStat = WorkLocation.CurrentActivityStatus;
				loader.TransportAlternative=0;
				if (curActStat.SlaveVehiclesNeeded==0)
				{
					loader.ReserveRockAtDestination();
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Checks, and prepares to do the activity, if the activity is of loading type
		/// </summary>
		/// <returns>True if activity can be performed</returns>
		protected bool CheckAndPrepareToStartLoading()
		{
			LoaderVehicle loader = (LoaderVehicle) this;

			if (this.WorkLocation.Invalid == false)
			{
				LocationStateEnum locState = this.WorkLocation.State;
				if (locState == LocationStateEnum.Broken)
				{
					this.WorkLocation.WaitList.Order();
					this.ChangeState(ObjectStateEnum.Repair);
				}
				else
				{
					//Bool var not used
					bool tempInfoIfEqual; 
					RockInfo rock = this.WorkLocation.GetRockAtLoc(false, -1, out tempInfoIfEqual);
					if (rock != null && rock.Amount > 0)
					{
						ActivityStatus actStat = this.WorkLocation.CurrentActivityStatus;
						if (actStat.SlaveVehiclesNeeded > 0)
						{
							loader.TransportAlternative = LastActivityDone.GetTransportAlternative(rock.RockType);
							if (WorkLocation.LoadUntilEmpty == false)
							{
								FinishCurrentWork = true;
							}
						}
						if (loader.TransportAlternative >= 0)
						{//rock left at work locations
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// If activities needs a locomotive or other vehicle that can be locked, this methods checks and locks the first in the wait list, which is ok to use.
		/// </summary>
		/// <returns>The locked vehicle, or null</returns>
		protected MineVehicle CheckAndLockSlaveVehicle()
		{
			if (this.WorkLocation.WaitList.Current>0)
			{
				if (this.LastActivityDone.SlaveVehiclesNeeded>0 || this.LockedVehicle != null)
				{
					for (int i=0 ; i < this.WorkLocation.WaitList.Current ; i++)
					{
						if (((MineVehicle) this.WorkLocation.WaitList[i]).Type == VehicleTypeEnum.Train ||
							((MineVehicle) this.WorkLocation.WaitList[i]).Type == VehicleTypeEnum.Truck)
						{
							if (((MineVehicle) this.WorkLocation.WaitList[i]).LockVehicle(this))
							{
								this.LockedVehicle = (MineVehicle) this.WorkLocation.WaitList[i];
								break;
							}
						}
					}
				}
			}
			return this.LockedVehicle;
		}
		#endregion

		#region Private Functions and Method
		/// <summary>
		/// The callback function for moving the vehicle.
		/// </summary>
		/// <param name="type"> The vehicle shift type that have occured.</param>
		private void ShiftScheduleCallback(ShiftTimeTypeEnum timeType)
		{
			//Vi ska låtsas som denna tidpunkt stoppar upp arbetet.
			//Då vi hämtar states och senast sparad verksamhet sen tidigare...

			//Vi stoppar upp det pågående arbetet - måste ha en sådan metod på alla som kan ha workLocation

			//When we are at a free period we shall end shift and terminate break afterwards.
			if (timeType == ShiftTimeTypeEnum.FreePeriod)
			{
				// A free period is handled as a shift end, and preventive maintenance is stopped
				// for it.
				timeType = ShiftTimeTypeEnum.ShiftEnd;
				if (PM != null)
				{
					PM.StopPM();
				}
			}
			else
			{
				if (PM != null)
				{
					if (PM.PMStopped)
					{
						PM.StartPM();
					}
				}
			}

            // During a planned non-available period the shift events are ignored, because the
            // period handler restores the shift state when it ends.
            if (this.BrokenIsNonAvailablePeriod != null && this.State == ObjectStateEnum.Broken)
            {
                //Don't bother if we do not need to at the moment.
                return;
            }

			if (timeType == ShiftTimeTypeEnum.EarlyMealBreak || timeType == ShiftTimeTypeEnum.EarlyShiftEnd)
			{
				if (timeType == ShiftTimeTypeEnum.EarlyMealBreak)
				{
					SetNextState(ObjectStateEnum.EarlyMealBreak);
				}
				else
				{
					SetNextState(ObjectStateEnum.EarlyEndOfShift);
				}
				OldState = ObjectStateEnum.Idle;
				//Skriv kod här för att låta metoden veta att vi behöver koordinera transportarbete med andra
				//tidigare också
				if (State == ObjectStateEnum.Idle)
				{
					IdleOL.Order();
				}
				return;
			}
			if (timeType == ShiftTimeTypeEnum.Blank && OldState == ObjectStateEnum.Start)
			{
				//DO NOT call stop activity because the state isn't of type Idle
				//Skriv kod här för att låta metoden veta att vi behöver koordinera transportarbete med andra
				//tidigare också
				ChangeState(ObjectStateEnum.Idle, false);
				OldState = ObjectStateEnum.Idle;
				OldTimeType = ShiftTimeTypeEnum.Start;
				return;
			}
			// The state before the first shift event is remembered only while work or idle; a
			// later Start restores that state.
			if (OldState == ObjectStateEnum.Start)
			{
				OldState = ObjectStateEnum.Idle;
			}
			else if (timeType != ShiftTimeTypeEnum.Blank && OldTimeType == ShiftTimeTypeEnum.Blank &&
				State != ObjectStateEnum.EndOfShift && State != ObjectStateEnum.Break)
			{
				//We remember only states when we do activity.
				OldState = State;
			}
			if (timeType != ShiftTimeTypeEnum.Blank && OldTimeType == ShiftTimeTypeEnum.Blank && State == ObjectStateEnum.Work)
			{
				this.StopActivity(false);
			}
			OldTimeType = timeType;
			// A vehicle that was NotAvailable, or worked and became unavailable, or is still under
			// repair, goes back to Idle instead of its old state when the shift starts.
			if (OldState == ObjectStateEnum.NotAvailable ||
				(State == ObjectStateEnum.NotAvailable && (OldState == ObjectStateEnum.Work))) 
			{
				OldState = ObjectStateEnum.Idle;
			}
			else if (OldState == ObjectStateEnum.Work && (MTBFCollection != null && MTBFCollection.Time4Repair > 0))
			{
				OldState = ObjectStateEnum.Idle;
			}
			//Vi kan stanna eftersom vi inte stannar upp arbetet pga break...
			//Lägg till break i states
			switch (timeType)
			{
				case ShiftTimeTypeEnum.MealBreak: 
					ChangeState(ObjectStateEnum.Break, false);
					break;
				case ShiftTimeTypeEnum.ShiftEnd: 
					ChangeState(ObjectStateEnum.EndOfShift, false);
					break;
				case ShiftTimeTypeEnum.Start: 
					//Sätter vi start skulle den slå av MTBF schemat
					ChangeState(OldState, false);
					break;
				default :
					throw new Exception(String.Format("New time type value cannot be {0}!", timeType.ToString()));
			}
		}

		/// <summary>
		/// Specifies the <see cref="MTBFHandling"/> class what shall be done when a failure or repair have occured for a vehicle.
		/// </summary>
		/// <param name="failure">True if a failure has occured, false if a repair has occured.</param>
		protected override void MTBFHandling(bool failure, AvailabilitySourceEnum source)
		{
			base.MTBFHandling(failure, source);
			if (failure)
			{
				// The message is printed only for the one vehicle with this exact name.
				if (Name == "T001 - MT5010")
					Scheduler.PrintMessage(String.Format("{0} går sönder. WL:{1}", Name, (this.WorkLocation == null ? "ingen" : "nån")));
				ChangeState(ObjectStateEnum.Broken, false);
			}
		}

		#region PM Callbacks
		private void NewPMScheduleActivated(CPM pm)
		{
			base.EnablePM(pm);
		}
		#endregion

		/// <summary>
		/// Gets the next objectstate from the collection of states specified for the vehicle.
		/// </summary>
		/// <param name="RemoveFromList">If we shall remove retrieved objectstate from list.</param>
		/// <returns>The next state.</returns>
		public override ObjectStateEnum GetNextState(bool RemoveFromList)
		{
			ObjectStateEnum returnState = ObjectStateEnum.Blank;
			int deleteIndex = -1;

			// GetNextState picks the most important queued state, and before choosing it removes
			// earlier entries that the chosen one overrides.
			if (NextState.Count == 0)
				return returnState;
			if (NextState.Count == 1)
			{
				returnState = NextState[NextState.Count - 1];
				deleteIndex = NextState.Count - 1;
			}
			else
			{
				bool containsWork = false;
				int i;
				ObjectStateEnum tempState = ObjectStateEnum.Blank;
				Boolean foundShiftEnd = false;
				for (i = NextState.Count - 1 ; i>=0 ; i--)
				{
					returnState = NextState[i];
					switch (returnState)
					{
						case ObjectStateEnum.EarlyMealBreak:
						case ObjectStateEnum.EarlyEndOfShift:
							//Remove all break states BEFORE this one
							for (int q = 0 ; q < i ; q++)
							{
								if (NextState[q] == ObjectStateEnum.EarlyMealBreak ||
									NextState[q] == ObjectStateEnum.EarlyEndOfShift ||
									NextState[q] == ObjectStateEnum.Break ||
									NextState[q] == ObjectStateEnum.EndOfShift)
								{
									NextState.RemoveAt(q--);
									i--;
								}
							}
							if (tempState == ObjectStateEnum.Blank)
								tempState = NextState[i];
							
							if (returnState == ObjectStateEnum.EarlyEndOfShift)
							{
								foundShiftEnd = true;
							}
							break;
						case ObjectStateEnum.Break:
						case ObjectStateEnum.EndOfShift:
							//Remove all break and early break states BEFORE this one
							for (int q = 0 ; q < i ; q++)
							{
								if (NextState[q] == ObjectStateEnum.EarlyMealBreak ||
									NextState[q] == ObjectStateEnum.EarlyEndOfShift ||
									NextState[q] == ObjectStateEnum.Break ||
									NextState[q] == ObjectStateEnum.EndOfShift)
								{
									NextState.RemoveAt(q--);
									i--;
								}
							}
							if (tempState == ObjectStateEnum.Blank)
								tempState = NextState[i];
							
							if (returnState == ObjectStateEnum.EndOfShift)
							{
								foundShiftEnd = true;
							}
							break;
						case ObjectStateEnum.Idle:
						case ObjectStateEnum.Work:
							// Idle or Work drops earlier work, idle and break entries, so a later
							// work request wins over older ones.
							for (int q = 0 ; q < i ; q++)
							{
								if (NextState[q] == ObjectStateEnum.EarlyMealBreak ||
									NextState[q] == ObjectStateEnum.EarlyEndOfShift ||
									NextState[q] == ObjectStateEnum.Break ||
									NextState[q] == ObjectStateEnum.EndOfShift ||
									NextState[q] == ObjectStateEnum.Work ||
									NextState[q] == ObjectStateEnum.Idle)
								{
									NextState.RemoveAt(q--);
									i--;
								}
							}
							if (tempState == ObjectStateEnum.Blank)
								tempState = NextState[i];
							break;
						case ObjectStateEnum.NotAvailable:
							for (int q = 0 ; q < i ; q++)
							{
								if (NextState[q] == ObjectStateEnum.NotAvailable)
								{
									NextState.RemoveAt(q--);
									i--;
								}
							}
							if (tempState == ObjectStateEnum.Blank)
								tempState = NextState[i];
							containsWork = true;
							break;
					}
				}
				// A queued NotAvailable wins unless a shift end is queued as well; otherwise a
				// break state wins; and as a last resort the first entry is used, skipping work or
				// idle when more follows.
				if (containsWork && foundShiftEnd == false)
					deleteIndex = NextState.IndexOf(ObjectStateEnum.NotAvailable);	//If the not available is first, then work is removed!!!!
				else if (tempState == ObjectStateEnum.EarlyMealBreak || tempState == ObjectStateEnum.EarlyEndOfShift ||
					tempState == ObjectStateEnum.Break || tempState == ObjectStateEnum.EndOfShift)
				{
					returnState = tempState;
					int a = NextState.IndexOf(returnState);
					deleteIndex = a;	
				}
				if (deleteIndex < 0)
				{
					returnState = NextState[0];
					if (returnState == ObjectStateEnum.Work || returnState == ObjectStateEnum.Idle)
					{
						if (NextState.Count > 1)
						{
							returnState = NextState[1];
							deleteIndex = 1;
						}
					}
					if (deleteIndex < 0)
						deleteIndex = 0;
				}
				returnState = NextState[deleteIndex];
			}
			if (RemoveFromList && deleteIndex >= 0)
				NextState.RemoveAt(deleteIndex);

			return returnState;
		}

		/// <summary>
		/// Function used by other objects to determine if the vehicle has more to do after it's current task.
		/// </summary>
		/// <returns>True if the vehicle still have work otherwise false.</returns>
		internal bool HasStillWork()
		{
			// No queued states, or a job that must be finished, means the vehicle goes on working.
			if (NextState.Count == 0 || FinishCurrentWork == true)
				return true;
			ObjectStateEnum tempState = ObjectStateEnum.Blank;
			for (int i = NextState.Count - 1 ; i >= 0 ; i--)
			{
				tempState = NextState[i];
				switch (tempState)
				{
					case ObjectStateEnum.Break:
					case ObjectStateEnum.EndOfShift:
						return false; //Vehicle shall not continue to work with break or end of shift ones!!!!
					case ObjectStateEnum.Broken:
					case ObjectStateEnum.Repair:
						return false;
				}
			}
			return true;
		}

		private void HandleNewPM(CPMBase.PMTypeEnum pmType)
		{
			ChangeState(ObjectStateEnum.PreventiveMaint, false);
		}

		/// <summary>
		/// Handles preparation and safety when going from location to another location.
		/// </summary>
		/// <returns>What preparation that is done now.</returns>
		protected MobilizeEnum PerformPreparation(ActivityCycleStatus actStat)
		{
			// Moving to another location after having been done with mobilization starts
			// preparation again.
			if (m_WorkLocation != PrepareLocation && NextMobilizeEvent == MobilizeEnum.None)
			{
				NextMobilizeEvent = MobilizeEnum.Prepare;
			}
			if (this.WorkLocation.StartInfo != null)
			{
				if (this.WorkLocation.StartInfo.ActivityProgress != 0)
				{
					//Like drilling
					NextMobilizeEvent = MobilizeEnum.None;
				}
			}
			if (NextMobilizeEvent == MobilizeEnum.DrillsiteMobilization && 
				MobilizationTimes[(int) MobilizeEnum.DrillsiteMobilization] == 0)
			{
				//If no time is given for minor mobilization we use a 25% of the base when no time given
				// This might not be what we want but it's a good alternativ. We assume that base mobilization normally
				//consist of moving between pillars etc while minor one is just to move the boom inside the pillar...
				MobilizationTimes[(int) MobilizeEnum.DrillsiteMobilization] = (int) (0.25 * MobilizationTimes[0]);
			}
			if (NextMobilizeEvent == MobilizeEnum.None ||
				MobilizationTimes[(int) NextMobilizeEvent] == 0)
			{
				MobilizeEnum temp = NextMobilizeEvent;
				NextMobilizeEvent = MobilizeEnum.None;
				PrepareLocation = m_WorkLocation;
				return temp;
			}
			//Vi kan göra förberedelser och stå och vänta till första jobbcykeln sen
			// Om vi kan bli avbrottade
			PreparationOngoing = true;
			actStat.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
			PrepareLocation = m_WorkLocation;
			double curTime = Scheduler.scheduler().CurrentTime();
			double timeToHold = 0;
			if (this.PreparationTimeLeft > 0)
			{
				timeToHold = PreparationTimeLeft;
			}
			else
			{
				timeToHold = (double) MobilizationTimes[(int) NextMobilizeEvent];
			}
			PreparationTimeLeft = timeToHold;
			Hold(timeToHold);
			actStat.CanAbortAtThisTime = -1;
			double timeNow = Scheduler.scheduler().CurrentTime();
			//so that we don't break after the time for preparation is done (we might have been freezed longer than mobilizationtime)
			timeToHold -= timeNow - curTime; 
			timeToHold = System.Math.Round(timeToHold, 2);
			PreparationTimeLeft = timeToHold;
			if (PreparationTimeLeft < 0)
			{
				throw new Exception("Preparation Time Left is below zero!!");
			}

			MobilizeEnum performedEvent = NextMobilizeEvent;
			if (PreparationTimeLeft == 0)
				NextMobilizeEvent = MobilizeEnum.None;
			PreparationOngoing = false;
			return performedEvent;
		}

		/// <summary>
		/// Reinitialize the object before each work phase begins or continues.
		/// </summary>
		protected virtual void CurrentActivityDone()
		{
			NextMobilizeEvent = MobilizeEnum.Prepare;
		}

		/// <summary>
		/// Calculates the total worktime on face by a certain vehicle.
		/// </summary>
		/// <param name="info">The distribution info that should be used to calculate the work time.
		/// Typically the vehicles activity and fill info.</param>
		/// <param name="factor">The factor to multiply the activity time with if needed.</param>
		/// <param name="overrideActivitySetting">Specified if the calculation shall use location type instead of the 
		/// location activity times</param>
		/// <param name="timeType">Specifies how the calculation shall be performed.</param>
		/// <returns>The total estimated work time.</returns>
		internal double CalculateWorkTimeAtFace(MineLocation loc, DistributionInfoList times, double factor, bool overrideActivitySetting, Activity.ActivityTimeTypeEnum timeType)
		{
			double returnTime = -1 ;
			try
			{
				if (loc.CurrentActivityOngoing == false)
				{
					ActivityStatus actStat = loc.CurrentActivityStatus;
					//Collect new data from the location cycle
					actStat.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
					if (actStat.TheActivity.UseActivityTime == true)
					{
						DevelopmentLocation actLoc = (DevelopmentLocation) loc;
						returnTime = actStat.TheActivity.GetTime(actLoc.FaceID);
						if (timeType != Activity.ActivityTimeTypeEnum.PerWorkCycle)
						{
							if (actStat.TheActivity.IntervalType == Activity.IntervalTypeEnum.Meter && 
								this.WorkLocation.ActivityCycleStatus.CurrentStatus.CurrentInterval <= factor && 
								actStat.DoFullLength == false)
							{
								// Per meter time uses the remaining interval rounded down to whole
								// intervals, e.g. 7.5 m left at 2 m intervals gives 6 m.
								factor = (int) (this.WorkLocation.ActivityCycleStatus.CurrentStatus.CurrentInterval / actStat.TheActivity.Interval) * actStat.TheActivity.Interval;
							}
							returnTime = returnTime * factor;
						}
					}
					else
					{
						DevelopmentLocation actLoc = (DevelopmentLocation) loc;
						int iIndex;
						Simulator.Instance.FaceProfiles.FindProfile(actLoc.FaceID, out iIndex);
						DistributionInfo info = null;
						info = times.GetDistribution(actLoc.FaceID);
						if (info == null)
						{
							returnTime = 0;
						}
						else
						{
							returnTime = info.GetNextValue();

							RockProfile temp = null;
							if (Simulator.Instance.RockProfiles != null)
							{
                                temp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
							}
							if (temp != null)
								returnTime = returnTime * (1 + temp.GetAffectionValue(loc.CurrentActivityStatus.TheActivity.Type, loc.CurrentActivityStatus.TheActivity.ActivityTypeID));
							returnTime = returnTime * (1 + this.TimeAffectionInfo.GetAffection(this.CurrentOperatingSeconds));
							if (timeType != Activity.ActivityTimeTypeEnum.PerWorkCycle)
							{
								returnTime = returnTime * factor;
							}
						}
					}
					if (loc.StartInfo != null && loc.StartInfo.ActivityProgress != 0)
					{
						// Progress already made reduces the time, e.g. 40% done leaves 60% of the
						// time.
						returnTime = returnTime * (DrillLengthPerTurn - loc.StartInfo.ActivityProgress) / 100;
					}
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.Message);
			}
			return returnTime;
		}

		/// <summary>
		/// Adds a 3D event for the 3Dviewer.
		/// </summary>
		/// <param name="Event">Event type to apply</param>
		/// <param name="data">The data that location uses based on event to decide on</param>
		/// <param name="data2">The data that vehicle uses on some of the events.</param>
		/// <param name="data3">The data that vehicle uses on some of the events.</param>
		private void Add3DEvent(SimEvent.SimEventEnum Event, double data, Guid data2, Guid data3)
		{
			if (Simulator.Instance.Does3DEngineExist)
			{
				SimEvent evt = null;
				int i;
				bool foundEqual = false;
				// Only one event of each kind is kept per update; a repeat only updates its data,
				// and a start event goes to the front.
				for (i = 0 ; i < SimEvents.Count && foundEqual == false ; i++)
				{
					evt = (SimEvent) SimEvents[i];
					if (evt.Event == Event)
					{
 						foundEqual = true;
						break;
					}
				}
				if (foundEqual == false)
				{
					evt = new SimEvent(SimEvent.EventTypeEnum.Vehicle, Event, ID);
					if (Event == SimEvent.SimEventEnum.VehicleStart)
						SimEvents.Insert(0, evt);
					else
						SimEvents.Add(evt);
				}
				evt.Data = data;
				evt.ID2 = data2;
                evt.ID3 = data3;
			}
		}

        /// <summary>
        /// Gets the location id for a 3d event.
        /// </summary>
        /// <param name="Destination">If the locatio shall be the destination.</param>
        /// <param name="loc1">The first location.</param>
        /// <param name="loc2">The second location.</param>
        /// <returns>The location.</returns>
		private BaseLocation GetLocationIDfor3DEvent(bool Destination, BaseLocation loc1, BaseLocation loc2)
		{
			if (Destination)
			{
				if (loc2 is DevelopmentLocation)
				{
					MineSection sec = ((DevelopmentLocation)loc2).ThisSection;
					// For a development location the 3D view uses the end of its section that lies
					// away from the other location.
					if (sec.ConnectedStations[0] == loc1.ID)
					{
						return sec.EndLoc;
					}
					else
					{
						return sec.StartLoc;
					}
				}
				else
				{
					return loc2;
				}
			}
			else
			{
				if (loc1 is DevelopmentLocation)
				{
					MineSection sec = ((DevelopmentLocation)loc1).ThisSection;
					if (sec.ConnectedStations[0] == loc2.ID)
					{
						return sec.EndLoc;
					}
					else
					{
						return sec.StartLoc;
					}
				}
				else
				{
					return loc1;
				}
			}
		}

		/// <summary>
		/// Clear locations that are locked by vehicle.
		/// </summary>
		private void ClearLockedLocations()
		{
			LockedLocationInfo info = null;
			for (int i = 0 ; i < LockedLocations.Count ; ++i)
			{
				info = LockedLocations[i];
				if (info.LockType == LockedLocationInfo.LockTypeEnum.Lock)
				{
					// Only locks are released here; reservations stay in the list.
					LockedLocations.RemoveAt(i--);
					info.loc.Unlock();
				}
			}
		}

		/// <summary>
		/// Checks the pm list of jobs.
		/// </summary>
		private void CheckPMList()
		{
			if (GeneralAvailabilityLogic != null && GeneralAvailabilityLogic.LastStartTime >= 0)
			{
				PMschedule.CheckPMList(GeneralAvailabilityLogic.LastStartTime, GeneralAvailabilityLogic.LastEndTime);
			}
		}

		/// <summary>
		/// Virtual function that is called when an activity shall be performed.
		/// </summary>
		protected virtual void Work()
		{ }

		/// <summary>
		/// Function that represents pm handling for the vehicle.
		/// </summary>
		private void PerformPM()
		{
			CheckPMList();

			ObjectStateEnum nextState = GetNextState(false);

			if (PMschedule.NumberOfPMwaiting > 0)
			{
				MineLocation loc = null;
				MineLayout layout = Simulator.Instance.Layout;
				if (this.CurrentLocation.Type != BaseLocation.LocationTypeEnum.WorkShop)
				{
					loc = (MineLocation) layout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, false);
					if (loc != null)
					{
						Travel(loc, false);
						nextState = GetNextState(false);
						if (nextState != ObjectStateEnum.Blank)
						{
							return;
						}
					}
				}
				this.LongPauseLength = true;
				PMschedule.Start2DoPM(this);
			}
		}

		/// <summary>
		/// This function must be overriden for functions that are belonging to the actual vehicle (f ex bolt drilling with cable bolters).<br></br><br></br> When <see cref="IsVehicleSpecificFreeTime"/> returns false, then this function must be overriden otherwise it
		/// will never allow the vehicle to break.<br></br> <b>Note: </b>An override can wait for more work or stop
		/// the work depending on what is needed in it.
		/// </summary>
		protected virtual void VehicleSpecificWork()
		{
		}

		/// <summary>
		/// This function notifies the vehicle that it's specific work shall be stopped. In some cases another resource might want to
		/// stop the vehicle and in some cases you might want to do specific work in the work shop that only needs the ressource. Then the
		/// vehicle shall not do any harm to what is going on when it's released this is made to prepare it for the future by being able
		/// to reset its current state if necessary.
		/// </summary>
		/// <returns>Specify if the function has broken its specific ongoing work.</returns>
		protected virtual bool StopVehicleSpecificWork()
		{
			return true;
		}

		/// <summary>
		/// Handles a 'not available' state.
		/// </summary>
		protected virtual void PerformNotAvailable()
		{
            ClearReservation();
            if (this.WorkLocation != null && NextState.Contains(ObjectStateEnum.Work) && m_LastActivityDone != null
                && this.WorkLocation.CurrentActivityStatus.TheActivity.Type == this.m_LastActivityDone.TheActivity.Type)
            {
                this.WorkLocation.CheckAndInvalidateActivity(null, ID);
                WorkLocation.CancelWork();
            }
			LongPauseLength = true;
			// Without random availability the vehicle waits until something new is queued for it.
			if (GeneralAvailabilityLogic == null)
			{
				//wait indefinitely = until calendaravailability is adding more to wait for
				WaitOL.Wait(this);
				//Do nothing until something is added in NextState.
			}
			else
			{
				if (this.AdvancedGeneralAvailability != null && AdvancedGeneralAvailability.Enable)
				{
					GeneralAvailabilityLogic.StartNotAvailable(this, false);
				}
				else
				{
					GeneralAvailabilityLogic.StartNotAvailable(this, true);
				}
				if (NotAvailableDependency != null)
				{
					NotAvailableDependency.ReleaseNotAvailableVehicles(this.GeneralAvailabilityLogic.IsAvailable);
				}
			}
			if (GeneralAvailabilityLogic != null && GeneralAvailabilityLogic.IsAvailable)
			{
				if (AdvancedGeneralAvailability != null && AdvancedGeneralAvailability.Enable)
				{
					GeneralAvailabilityLogic.StartNewPeriod(AdvancedGeneralAvailability.GetCurrentGeneralAvailability());
				}
				if (m_MTBFCollection != null)
					m_MTBFCollection.Start();
				if (PMschedule != null)
					PMschedule.Continue();
			}
		}

		/// <summary>
		/// Function called when time schedule is used for the vehicle and a new signal occur according to the time spec.
		/// </summary>
		/// <param name="type">The signal type that occured.</param>
		protected virtual void TimeScheduleCallback(TimeSchedule.SignalType type)
		{
			switch (type)
			{
				case TimeSchedule.SignalType.PerformTask:
					if (State == ObjectStateEnum.Idle)
						IdleOL.Order();
					break;
			}
		}

		/// <summary>
		/// Used to perform actions just after work has been done. SPECIAL CASES: a drilling jumbo
		/// drilling in a development tunnel will have cleared all reservation up until the next change 
		/// in an <see cref="ActivityStatus"/> and it can also have other jumbos working on the front side (as master etc.)
		/// which all are cleared from reservation after this method.
		/// </summary>
		protected virtual void PerformAfterWork()
		{
		}

		/// <summary>
		/// Called when the end date has been reached.
		/// </summary>
		/// <param name="temp">A dummy parameter</param>
		private void EndDateReachedCallback(object temp)
		{
			EndDateReached = true;
			if (WorkLocation == null || State == ObjectStateEnum.NotAvailable || State == ObjectStateEnum.Idle)
			{
				IdleOL.Order();
			}
		}

		/// <summary>
		/// Checks if the vehicle have a break due to come.
		/// </summary>
		internal bool ShallBreak()
		{
			if (NextState.Count > 0)
			{
				if (NextState.Contains(ObjectStateEnum.Broken) || NextState.Contains(ObjectStateEnum.Break) ||
					NextState.Contains(ObjectStateEnum.EndOfShift) || NextState.Contains(ObjectStateEnum.PreventiveMaint))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Enables the parameterized general availability state.
		/// <seealso cref="AdvancedGeneralAvailability"/>
		/// </summary>
		/// <param name="newValue">The new value to change to.</param>
		private void AdvancedGeneralAvailabilityChanged(int newValue)
		{
            // Below 100 a random availability process is started when none exists, and reaching
            // 100 stops it.
            if (newValue < DrillLengthPerTurn && GeneralAvailabilityLogic == null)
			{
				GeneralAvailabilityLogic = new GeneralAvailabilityProcess(new GeneralAvailabilityData(), new GeneralAvailabilityProcess.ChangeStateDelegate(GeneralAvailablityChanged));
				GeneralAvailabilityLogic.Availability = newValue;
				GeneralAvailabilityLogic.Continue();
			}
			else if (newValue == DrillLengthPerTurn && GeneralAvailabilityLogic != null)
			{
				GeneralAvailabilityLogic.Terminate();
				GeneralAvailabilityLogic = null;
			}
		}

		/// <summary>
		/// Set the general availability of the vehicle.
		/// </summary>
		private void SetGeneralAvailability()
		{
			int whichValue = generalAvailability;
			if (this.AdvancedGeneralAvailability != null && AdvancedGeneralAvailability.Enable)
			{
				whichValue = AdvancedGeneralAvailability.GetCurrentGeneralAvailability();
			}
            if (whichValue == DrillLengthPerTurn)
			{
				if (GeneralAvailabilityLogic != null)
					GeneralAvailabilityLogic.Terminate();
				GeneralAvailabilityLogic = null;
			}
			else
			{
				if (this.GeneralAvailabilityLogic == null)
					GeneralAvailabilityLogic = new GeneralAvailabilityProcess(
						new GeneralAvailabilityData(), new GeneralAvailabilityProcess.ChangeStateDelegate(GeneralAvailablityChanged));
				GeneralAvailabilityLogic.Availability = whichValue;
			}
		}

		/// <summary>
		/// Used to notify each process so that it can terminate itself properly.
		/// </summary>
		private void TerminateMyProcesses()
		{
			if (this.CurrentShift != null)
				this.CurrentShift.terminate();
			if (this.PMschedule != null)
				this.PMschedule.terminate();
			if (this.MTBFCollection != null)
				this.MTBFCollection.terminate();
			if (this.GeneralAvailabilityLogic != null)
				GeneralAvailabilityLogic.Terminate();
			if (this.WorkTimeSchedule != null)
				this.WorkTimeSchedule.terminate();
			if (this.WaitUntilEnd != null)
				this.WaitUntilEnd.terminate();
		}

		/// <summary>
		/// Does the actual reservation and lock on first accepted activity cycle.
		/// </summary>
		/// <param name="loc">The <see cref="MineLocation"/> that the vehicle shall go to.</param>
		/// <param name="force">If we shall clear all reservation.</param>
		internal void DoReservation(MineLocation loc, bool force)
		{
			if (State == ObjectStateEnum.Idle && LockedLocations.Count == 0)
			{
				IdleOL.Order(true); //Vi kan ändå beräkna senast uppdaterad tid till 'nu' då vi stannar upp
			}
			if (force == true)
			{
				ClearReservation();
			}
			LockedLocationInfo info = new LockedLocationInfo();
			info.loc = loc;
			info.LockType = LockedLocationInfo.LockTypeEnum.Reserved;
			if (LastActivityDone == null)
			{
				m_LastActivityDone = loc.CurrentActivityStatus;
			}

			//New implementation
			if (m_State == ObjectStateEnum.Idle || m_State == ObjectStateEnum.Start)
			{
				OnlyReservedAtLocation = false;
				loc.CurrentActivityStatus.StartVehicleWork(MasterVehicle);
                this.Reservations.Add(loc.ID, loc.CurrentActivityStatus.TheActivity, loc.CurrentWorkCyclesDone, true);
			}
			else
			{
				OnlyReservedAtLocation = true;
				loc.CurrentActivityStatus.ReserveVehicleToWork(MasterVehicle);
				this.Reservations.Add(loc.ID, loc.CurrentActivityStatus.TheActivity, loc.CurrentWorkCyclesDone, false);
			}
			LockedLocations.Add(info);
			if (m_State == ObjectStateEnum.Idle || m_State == ObjectStateEnum.Start)
			{
				HasJustGotWork = true;
			}
			ReservationPending = force;
		}

        /// <summary>
        /// Determines the work time at production.
        /// </summary>
        /// <param name="info">The distribution info.</param>
        /// <param name="factor">The factor to use when calculating.</param>
        /// <param name="overrideActivitySetting">A value indicating whether the activity setting shall be overridden.</param>
        /// <param name="timeType">The type used to specify for example drilling time.</param>
        /// <returns>The work time at a further production process.</returns>
		internal double CalculateWorkTimeAtProduction(MineLocation loc, DistributionInfoList times, double factor, bool overrideActivitySetting, Activity.ActivityTimeTypeEnum timeType)
		{
			double returnTime =-1;
			if (loc.CurrentActivityOngoing == false)
			{
				IProductionLocation prodLoc = (IProductionLocation) loc;
				ActivityStatus actStat = loc.CurrentActivityStatus;
				actStat.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
				if (actStat.TheActivity.UseActivityTime == true)
				{
					returnTime = actStat.TheActivity.GetTimeForProduction();
					switch (timeType)
					{
						case Activity.ActivityTimeTypeEnum.AsSet:
							if (prodLoc.CurrentAmountPerTurnInPercent != DrillLengthPerTurn)
								returnTime = (returnTime * prodLoc.CurrentAmountPerTurnInPercent) / DrillLengthPerTurn;
							break;
						case Activity.ActivityTimeTypeEnum.PerMeter: // Ingen hänsyn tas här...
							returnTime = returnTime * factor;
							break;
					}
				}
				else
				{
					int iIndex;
					DistributionInfo info;
					info = null;
					if (times != null)
					{
						info = times.GetDistribution(-1);
						if (info == null)
						{
							returnTime = 0;
						}
						else
						{
							returnTime = info.GetNextValue();
						}
					}
					RockProfile temp = null;
					if (Simulator.Instance.RockProfiles != null)
					{
                        temp = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
					}
					if (temp != null)
						returnTime = returnTime * (1 + temp.GetAffectionValue(LastActivityDone.TheActivity.Type, LastActivityDone.TheActivity.ActivityTypeID));
					returnTime = returnTime * (1 + TimeAffectionInfo.GetAffection(this.CurrentOperatingSeconds));
					//Activity.ActivityTimeTypeEnum.PerWorkCycle is standard 
					if (timeType != Activity.ActivityTimeTypeEnum.PerWorkCycle)
					{
						returnTime = returnTime * factor;
					}
				}
			}
			if (returnTime < 0)
				returnTime = 0;
			return returnTime;
		}

		/// <summary>
		/// Prints debug information for the vehicle
		/// </summary>
		internal void PrintDebugInfo(StreamWriter sw)
		{
			try
			{
				sw.WriteLine(String.Format("Vehicle: {0}. Current state:{1}; Last state change time (sec):{2}", Name, this.State, this.LastStatisticsTime));
			}
			catch
			{

			}
		}
		/// <summary>
		/// Function that is supposed to be called to determine a work time. This will override any
		/// user set properties with work times for the location. Currently
		/// used only by drillrigs and loaders that is returning vehicles (not continuing).
		/// </summary>
		/// <param name="loc">The location ina question</param>
		/// <returns>Work time</returns>
		protected virtual double CalculateWorkTime(MineLocation loc)
		{
			return CalculateWorkTimeAtFace(loc, ActivityTimes, 1, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
		}

		/// <summary>
		/// Virtual method that checks if the vehicle can begin to perform work at the location
		/// according to work rules applied.
		/// </summary>
		/// <param name="loc">The location in question.</param>
		/// <returns>True if vehicle can work according to rules otherwise false</returns>
		protected virtual bool CheckWorkRules(MineLocation loc)
		{
			if (this.ShiftSchedule != null)
			{
				if (WorkRules.MinimumWorkTimeBeforeBreak > 0 || WorkRules.MinimumWorkTimeBeforeShiftEnd > 0)
				{
					WorkTimeInfo tempInfo = GetPrecalculatedWorkTime(loc);
					double timeToBreak = this.TimeUntilNextBreak - tempInfo.TimeToGetToWorkPlace;
					// The required time is the smaller of the rule minimum and the work plus base
					// mobilization time, e.g. a minimum of 1800 s and 1200 s of work plus 300 s
					// require 1500 s before the break.
					double acceptableGreaterThan = WorkRules.MinimumWorkTimeBeforeBreak < tempInfo.WorkTime + MobilizationTimes[0] ?
						WorkRules.MinimumWorkTimeBeforeBreak : tempInfo.WorkTime + MobilizationTimes[0];
					if (acceptableGreaterThan >= timeToBreak)
					{
						return false;//We cant begin work at the current location now due to break
					}
					timeToBreak = this.TimeUntilShiftEnd - tempInfo.TimeToGetToWorkPlace;
					acceptableGreaterThan = WorkRules.MinimumWorkTimeBeforeShiftEnd < tempInfo.WorkTime + MobilizationTimes[0] ?
						WorkRules.MinimumWorkTimeBeforeShiftEnd : tempInfo.WorkTime + MobilizationTimes[0];
					if (acceptableGreaterThan >= timeToBreak)
					{
						return false;//We cant begin work at the current location now due to break
					}
					if (loc.PlannedPeriodsNotAvailable != null)
					{
						double nextNonAvailableStart = Simulator.Instance.CurrentSimulationTime + tempInfo.WorkTime + tempInfo.TimeToGetToWorkPlace;
						// Assumes NextNonAvailableInfo is set whenever the location has planned
						// periods.
						if (nextNonAvailableStart > loc.NextNonAvailableInfo.NextNonAvailableStartTime)
						{
							timeToBreak = loc.NextNonAvailableInfo.NextNonAvailableStartTime - Simulator.Instance.CurrentSimulationTime - tempInfo.TimeToGetToWorkPlace;
							acceptableGreaterThan = WorkRules.MinimumWorkTimeBeforeBreak < tempInfo.WorkTime + MobilizationTimes[0] ?
								WorkRules.MinimumWorkTimeBeforeBreak : tempInfo.WorkTime + MobilizationTimes[0];
							if (acceptableGreaterThan >= timeToBreak)
							{
								return false;//We cant begin work at the current location now due to break
							}
						}
					}
                    if (this.PlannedPeriodsNotAvailable != null && this.NextNonAvailableInfo != null)
                    {
                        double nextNonAvailableStart = Simulator.Instance.CurrentSimulationTime + tempInfo.WorkTime + tempInfo.TimeToGetToWorkPlace;
                        if (nextNonAvailableStart > this.NextNonAvailableInfo.NextNonAvailableStartTime)
                        {
                            timeToBreak = this.NextNonAvailableInfo.NextNonAvailableStartTime - Simulator.Instance.CurrentSimulationTime - tempInfo.TimeToGetToWorkPlace;
                            acceptableGreaterThan = WorkRules.MinimumWorkTimeBeforeBreak < tempInfo.WorkTime + MobilizationTimes[0] ?
                                WorkRules.MinimumWorkTimeBeforeBreak : tempInfo.WorkTime + MobilizationTimes[0];
                            if (acceptableGreaterThan >= timeToBreak)
                            {
                                return false;//We cant begin work at the current location now due to break
                            }
                        }
                    }
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the next nonavailable period.
		/// </summary>
		/// <param name="now">Now.</param>
		/// <returns>Availability array.</returns>
		private DateTime[] GetNextNonAvailablePeriod(DateTime now)
		{
			DateTime val = DateTime.MaxValue;
			DateTime[] result = null;
			for (int i = 0; i < this.PlannedPeriodsNotAvailable.Count; ++i)
			{
				// The period with the earliest start at or after now is returned.
				if (this.PlannedPeriodsNotAvailable[i][0] < val && this.PlannedPeriodsNotAvailable[i][0] >= now)
				{
					val = this.PlannedPeriodsNotAvailable[i][0];
					result = this.PlannedPeriodsNotAvailable[i];
				}
			}
			return result;
		}

		/// <summary>
		/// Makes the vehicle non available during a particular time.
		/// </summary>
		/// <param name="obj">The date time array with start and end.</param>
		private void NonAvailablePeriodStarts(Object obj)
		{
			// A planned non-available period is queued as Broken and recognised later by the
			// stored period.
			NextState.Add(ObjectStateEnum.Broken);
			this.BrokenIsNonAvailablePeriod = (DateTime[])obj;
		}

		/// <summary>
		/// Calculates the speed at a provided grade.
		/// </summary>
		/// <param name="grade">The grade in question.</param>
		/// <param name="empty">True if empty.</param>
		/// <returns>The speed.</returns>
		protected virtual double GetSpeedAtGrade(double grade, bool empty)
		{
            return this.GetSpeedAtGrade(grade);
		}

		/// <summary>
		///  Performs an estimate of the time it takes to get from an object to another.
		///  Used mainly in order to know the total time to get to a Drill location
		/// </summary>
		/// <param name="from">Start location.</param>
		/// <param name="target">Destination location.</param>
		/// <param name="empty">Calculate the time for an unloaded vehicle.</param>
		/// <returns>Returns the total travel time that the vehicle took to target.</returns>
		protected double TravelTime(BaseLocation from, BaseLocation target, bool empty)
		{
			BaseLocation nextLoc;
			BaseLocation[] sections = null;
			int sectionIndex=0;
			MineSection sec = null;
			double grade;
			double tempTotalTime = 0;

			MineLayout layout = Simulator.Instance.Layout;
			MineSection	section2Destination = from.FindSection(target, false, false);
			if (section2Destination == null)
			{
				//Se om vi kan skapa en sektion som passar oss...
				section2Destination = layout.FindWithCreateRouteBetween(from, target, true);
				if (section2Destination == null)
				{
					//We cant reach it!
					return 0;
				}
			}
			if (section2Destination != null)
			{
                // MaxSpeed is changed per section during the estimate and restored at the end, so
                // the estimate does not change the vehicle's speed.
                double temp = this.MaxSpeed;
				if (section2Destination.Route != null)
				{
					sections = section2Destination.Route.GetLocations().ToArray();
					if (target.ID != section2Destination.ConnectedStations[1])
					{
						Array.Reverse(sections);
					}
				}
				//Eftersom vi kommer skippa from i detta läget
				do
				{
					if (sections != null && sectionIndex < sections.Length)
						nextLoc = sections[sectionIndex];
					else
						nextLoc = target;
					sec = from.FindSection(nextLoc, false, false);
					if (sec != null)
					{
						grade = sec.GetGrade(from.ID) * 100;
                        this.MaxSpeed = this.GetSpeedAtGrade(grade, empty);
                        if (!this.OverrideSpeedLimitForLayout)
                        {
                            this.MaxSpeed *= (1.03 - sec.RollingResistance);
                            if (grade >= 0)
                            {
                                if (this.MaxSpeed > sec.SpeedLimitUpAndFlat)
                                    this.MaxSpeed = sec.SpeedLimitUpAndFlat;
                            }
                            else
                            {
                                if (this.MaxSpeed > sec.SpeedLimitDown)
                                    this.MaxSpeed = sec.SpeedLimitDown;
                            }
                        }

						if (nextLoc.ID != target.ID)
							tempTotalTime += this.Travel(sec.Distance, true, true, false);
						else
							tempTotalTime += this.Travel(sec.Distance, false, true, false);
					}
					else
					{
						string tempFrom = from.Name;
						string tempTo = nextLoc.Name;
						if (from.Type == BaseLocation.LocationTypeEnum.Development)
							tempFrom = ((DevelopmentLocation) from).ThisSection.Name;
						if (nextLoc.Type == BaseLocation.LocationTypeEnum.Development)
							tempTo = ((DevelopmentLocation) nextLoc).ThisSection.Name;
						Scheduler.PrintMessage(String.Format("Veh {0} hittar inte vägen mellan {1}(ID:{2}) och {3}(ID:{4})!", Name, tempFrom, from.ID, tempTo, nextLoc.ID));
					}
					from = nextLoc;
					++sectionIndex;
				} while (nextLoc != target); //This is the end of buildup the intermediate meetings, might be several within the same section
                this.MaxSpeed = temp;
			}
			return tempTotalTime;
		}
		#endregion
	}
}
