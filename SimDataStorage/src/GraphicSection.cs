/*
 * Holds the editable settings of one mine section and turns them into a simulation section, then
 * takes the run's results back. CreateSimSection builds either a development section or a plain
 * section and keeps the development one in SimSection. CopyStatisticsFromSimSection later copies
 * its results back and clears that link. The section is saved three ways: as named values (formats
 * 1 to 7) or one binary blob (format 8) through ISerializable, as a versioned binary stream
 * through Serialize and Deserialize, and as dataset rows through InitDataset and SaveToDatabase,
 * which must run in that order. Master and slave links to other sections are recorded on both
 * sides, and GANTStart and GANTEnd carry schedule positions along those links and into the
 * segments.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;
using Framework.Serialization;
using System.Data.Common;
using System.Data;

namespace SimDataStorage
{
	/// <summary>
	/// The base SubSection property splits the stored data in two: a segment keeps meters done, its
	/// start state, the activity names and the run results, while a parent keeps the profiles, the
	/// activity cycle, dates, road settings, costs, cement data and the dependency links. Most
	/// methods below branch on that flag.
	/// </summary>
	[Serializable]
	public class GraphicSection : BaseGraphicSection, ISerializable, IGANT, IDependentMasterGraphic, IDependentSlaveGraphic, IComparable, IDatabaseStorage, ISequenceStatistics
	{
 
		#region Static fields
        
		/// <summary>
		/// Called with the section that gained a master and that master's ID. Only
		/// AddDependentMaster raises it, in every mode that actually records a link; the remove
		/// methods in this class do not raise it.
		/// </summary>
		public delegate void PredecessorChangedDelegate(GraphicSection sec, int newPredecessorID);
		
        /// <summary>
        /// A single handler list for the whole type. It is read without a lock when the event is
        /// raised, while the add and remove accessors below lock.
        /// </summary>
        private static PredecessorChangedDelegate predecessorChangedCallBack = null;
        
		public static int TestCount = 0;
		public static bool TestMode = false;
		/// <summary>
		/// Shared by all sections. CompareTo reads it on every comparison, so it has to be set
		/// before a sort starts and left alone while the sort runs. Only the Area value changes the
		/// order.
		/// </summary>
		public static FieldTypeEnum CurrentSortField = FieldTypeEnum.Name;
        
        /// <summary>
        /// Each mask takes the next bit after the one before it, so a flag's bit position depends
        /// on its place in this chain. The flags are written to and read from saved data, so
        /// reordering, inserting or removing an entry moves every later bit and breaks reading of
        /// existing files. New flags belong at the end.
        /// </summary>
        private static readonly int IsSubSectionFlag = BitVector32.CreateMask();
        private static readonly int DevelopmentSectionFlag = BitVector32.CreateMask(IsSubSectionFlag);
        private static readonly int HasBeenDevelopedFlag = BitVector32.CreateMask(DevelopmentSectionFlag);
        private static readonly int MetersDoneExistFlag = BitVector32.CreateMask(HasBeenDevelopedFlag);
        private static readonly int UseStartDateFlag = BitVector32.CreateMask(MetersDoneExistFlag);
        private static readonly int UseEndDateFlag = BitVector32.CreateMask(UseStartDateFlag);
        private static readonly int DoubleLanesFlag = BitVector32.CreateMask(UseEndDateFlag);
        private static readonly int AllowMeetingsBetweenVehiclesFlag = BitVector32.CreateMask(DoubleLanesFlag);
        private static readonly int MustHaveActivityCycleFlag = BitVector32.CreateMask(AllowMeetingsBetweenVehiclesFlag);
        private static readonly int SectionDoneFlag = BitVector32.CreateMask(MustHaveActivityCycleFlag);
        private static readonly int CanBeUsedForTransportFlag = BitVector32.CreateMask(SectionDoneFlag);
        /// <summary>
        /// The sense is inverted: a set bit means there is no output. Every reader skips the whole
        /// statistics block when this bit is set, so it must match what was written.
        /// </summary>
        private static readonly int OutputDataListsEmptyFlag = BitVector32.CreateMask(CanBeUsedForTransportFlag);
        private static readonly int UseUserGradeFlag = BitVector32.CreateMask(OutputDataListsEmptyFlag);
        private static readonly int LoadingIsDoneAtFaceFlag = BitVector32.CreateMask(UseUserGradeFlag);
        private static readonly int EnableForWorkFlag = BitVector32.CreateMask(LoadingIsDoneAtFaceFlag);
        private static readonly int MineralAmountsExistFlag = BitVector32.CreateMask(EnableForWorkFlag);
        private static readonly int StatisticPeriodicWaitTimeStatExistFlag = BitVector32.CreateMask(MineralAmountsExistFlag);
        private static readonly int StatisticPeriodicLengthDoneExistFlag = BitVector32.CreateMask(StatisticPeriodicWaitTimeStatExistFlag);
        private static readonly int StatisticSequenceExistFlag = BitVector32.CreateMask(StatisticPeriodicLengthDoneExistFlag);
        /// <summary>
        /// Set only when StartInfo exists and is not empty. An empty start state is therefore not
        /// written, and the reader leaves StartInfo null for it.
        /// </summary>
        private static readonly int StartStateExistFlag = BitVector32.CreateMask(StatisticSequenceExistFlag);
        /// <summary>
        /// Version 13 streams share a reader with version 14 but never carry planned periods, so
        /// the reader checks the version as well as this bit.
        /// </summary>
        private static readonly int PlannedNonAvailablePeriodsExistFlag = BitVector32.CreateMask(StartStateExistFlag);
                

		#endregion


		#region Object references

        /// <summary>
        /// The handlers live in a static field, so a subscriber stays reachable and is called for
        /// every section until it removes itself.
        /// </summary>
        public static event PredecessorChangedDelegate PredecessorChangedEvent
        {
            // Add and remove are synchronized because the handler list is static and shared by all
            // sections.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add 
            {
                predecessorChangedCallBack += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove 
            { 
                predecessorChangedCallBack -= value;
            }
        }
        
		/// <summary>
		/// After loading, only parent sections keep a cycle; segments derive their activity names
		/// from it and drop it. When set through the ActivityCycle property this holds a clone,
		/// never the caller's list.
		/// </summary>
		private ActivityList m_ActivityCycle;
		
		#endregion


		#region Instance fields

		/// <summary>
		/// Starts true here, but the default constructor replaces it with the general default, and
		/// formats that do not store it leave the literal in place.
		/// </summary>
		public bool AllowMeetingsBetweenVehicles = true;
		public bool CanBeUsedForTransport = true;
		/// <summary>
		/// Passed to the simulation as its Name as well as its OriginalName.
		/// CopyStatisticsFromSimSection replaces it with the current description, and segments save
		/// and load it.
		/// </summary>
		public string OriginalName = "";

		/// <summary>
		/// Decides whether CreateSimSection may build a development section and whether Verify
		/// checks the cycle. Without it only a plain section is built.
		/// </summary>
		public bool DevelopmentSection;
		/// <summary>
		/// Each flag decides whether the matching date is handed to the simulation; the dates
		/// themselves are saved either way.
		/// </summary>
		public bool UseStartdate;
		public bool UseEnddate;
		
		/// <summary>
		/// The named-value formats 3 to 7 read this from the key gsecMeeting; the binary formats
		/// keep it in DoubleLanesFlag.
		/// </summary>
		public bool DoubleLanes;
		
		/// <summary>
		/// Progress along the section in meters. CreateSimSection compares it with the production
		/// distance to pick the kind of simulation section, and SegmentAt shares it out over new
		/// segments.
		/// </summary>
		private double m_MetersDone;

		/// <summary>
		/// Activity names in cycle order, so StartInfo.ActivityIndex is an index into this array.
		/// Null when there is no cycle.
		/// </summary>
		public string[] ValidActivities;

		/// <summary>
		/// Null when no cement settings exist, and Verify then fails for any cycle with a cement
		/// activity. CreateSimSection builds separate simulation objects from these entries.
		/// </summary>
		public GraphicCementInfo[] CementData;

        /// <summary>
        /// Offset from the section length to the point where development stops. The property keeps
        /// it in the range from -length to 0, and both ProductionDistance and GANTEnd add it to the
        /// length.
        /// </summary>
        protected double productionDistanceDiff;

        /// <summary>
        /// The property rejects negative values, but the loaders write this field directly with
        /// whatever was stored.
        /// </summary>
        private double maxDrillLength;

        /// <summary>
        /// Handed to the development section in the simulation; a plain section does not receive
        /// it.
        /// </summary>
        public int StartDelayInSeconds;

		/// <summary>
		/// Together these give the section's own direction in CreateSimSection: not directed gives
		/// None, directed gives Out, directed and reversed gives In.
		/// </summary>
		public bool Reversed = false;
		public bool Directed = false;
		/// <summary>
		/// Both stay at -1 until results are copied from a run or read from saved statistics.
		/// </summary>
		public double StartedTime = -1;
		public double FinishTime = -1;
		/// <summary>
		/// Relative to the section's own direction: Out keeps it, In turns it round, None leaves
		/// the simulation default.
		/// </summary>
		public SyvoLia.Baseclasses.DirectionEnum TransportDirection = SyvoLia.Baseclasses.DirectionEnum.None;
		/// <summary>
		/// Overwritten from the simulation only when the simulation reports a positive
		/// StartDevelopmentID.
		/// </summary>
		public bool StatisticsDevelopmentFromStartToEnd = true;
		/// <summary>
		/// Set true when results come straight from this section's own simulation section, and
		/// false when the copy is passed on to the segments.
		/// </summary>
		public bool HasBeenDeveloped = false;

		/// <summary>
		/// Two rows by a variable number of columns. Binary versions 1 to 4 always load three
		/// columns with the last one zero; later versions store the column count. The database save
		/// writes only the first two columns.
		/// </summary>
		public long[,] StatisticTotalHauledKilos;
		public int TotalActivityCyclesDone;
		public double TotalActivityCycleTimeDone;

		/// <summary>
		/// Rebuilt as a new GraphicStatisticsList both when results are copied and when they are
		/// loaded, filled with the entries of the source list.
		/// </summary>
		public GraphicStatisticsList StatisticDateStatistics;
		public SyvoLia.Baseclasses.InfoList StatisticWaitTimesForActivities;
		public int StatisticTotalDoneFaces;

		/// <summary>
		/// One wait list per period, indexed by period. The database save writes each entry with
		/// that index as its Period value.
		/// </summary>
		public List<SyvoLia.Baseclasses.InfoList> StatisticPeriodicWaitTimesForActivities;
		/// <summary>
		/// Sparse (period, length) pairs. Periods with no length are left out, and a list with
		/// nothing left in it is set to null rather than kept empty.
		/// </summary>
		public List<SyvoLia.Baseclasses.ValueInfo> StatisticPeriodicLengthDone;
		/// <summary>
		/// One array per period, where element 0 is saved as ore and element 1 as waste. Whether
		/// this list is null alone decides if any output statistics are saved or written.
		/// </summary>
		public List<long[]> StatisticProducedKilosPerPeriod;
		public double ProductionLengthDone;
		
		/// <summary>
		/// Copied from the simulation, or read from a segment's saved statistics block.
		/// </summary>
		public bool SectionDone;

		/// <summary>
		/// Each entry points at the linked object through TheObject. The Add and Remove methods
		/// below keep every link recorded on both sides; code that writes these lists directly
		/// leaves the other side as it was.
		/// </summary>
		private DependentObjectList dependentSlaves;
		internal DependentObjectList dependentMasters;
		
		/// <summary>
		/// New sections start now and end one month later. These initializers keep the time of day,
		/// because only the StartDate and EndDate setters cut it off.
		/// </summary>
		private DateTime m_StartDate = DateTime.Now;
		private DateTime m_EndDate = DateTime.Now.AddMonths(1);

		/// <summary>
		/// Empty until a rock profile is chosen or loaded. CreateSimSection turns it into a
		/// simulation ID only when RockPropertyIDForSimulation is negative.
		/// </summary>
		protected Guid rockPropertyGUID = Guid.Empty;
		
		/// <summary>
		/// Set by other code before CreateSimSection runs. The two IDs count as unset while they
		/// are negative, and CreateSimSection then fills them from the stored GUIDs.
		/// </summary>
		public double LengthForSimulation;
		public int FaceProfileIDForSimulation;
		public int RockPropertyIDForSimulation;
		
		/// <summary>
		/// Starts at 1, which also stays for version 1 data saved without a priority.
		/// </summary>
		protected int m_UserPrio = 1;
		
        /// <summary>
        /// UserGrade is given from the lower end to the higher end; CreateSimSection flips its sign
        /// according to the elevations of the two locations it receives.
        /// </summary>
        public bool UseUserGrade;
        public double UserGrade;

		// Extra
		protected int m_Area = 1;

		/// <summary>
		/// The default constructor replaces these three with the general defaults. The load paths
		/// for segments never read road settings, so a loaded segment keeps these literal values.
		/// </summary>
		protected double mRollingResistance = 0.03;
		protected double mSpeedLimitUpAndFlat = 5.0;
		protected double mSpeedLimitDown = 5.0;

        /// <summary>
        /// Copied to both kinds of simulation section and saved for parents only.
        /// </summary>
        public bool LoadingIsDoneAtFace;

		/// <summary>
		/// Set by CreateSimSection when it builds a development section and cleared by
		/// CopyStatisticsFromSimSection, so it links this section to its simulation counterpart
		/// only between those two calls.
		/// </summary>
		internal DevelopmentSectionData SimSection;
		
		/// <summary>
		/// Filled with clones by Initialize and kept in step with the defined materials by
		/// MaterialListChanged.
		/// </summary>
		private GraphicMaterialList materialCosts = new GraphicMaterialList();
		/// <summary>
		/// When false, Verify skips every cycle check for a development section.
		/// </summary>
		protected bool MustHaveActivityCycle = true;

		/// <summary>
		/// Schedule start in whole units. The loaders and the segment update write it directly,
		/// while the GANTStart property never keeps its assigned value and instead stores the
		/// latest end among the masters.
		/// </summary>
		private int gANTStart = 0;
		/// <summary>
		/// Empty when no face profile exists. ActiveFaceProfilesChanged clears it when its profile
		/// disappears or becomes inactive.
		/// </summary>
		private Guid faceProfileGuid = Guid.Empty;
        
        /// <summary>
        /// Start state of a segment: the start activity as an index into ValidActivities, the
        /// progress within that activity and the last drilled length. Null when nothing has been
        /// set.
        /// </summary>
        public SyvoLia.Baseclasses.StartState StartInfo;

		/// <summary>
		/// Sequence results of the last run. DoesSequenceStatisticExist also looks at the segments'
		/// lists.
		/// </summary>
		private SyvoLia.Baseclasses.SequenceStatistic statisticsSequence = null;

        private ItemInfoNode itemLink = null;

		/// <summary>
		/// Handed to the development section in the simulation. Older segment formats do not store
		/// it and leave it true.
		/// </summary>
		public bool EnableForWork = true;
        
        /// <summary>
        /// Saved only for parent sections, and only when it is not null.
        /// </summary>
        public MineralAmountList MineralAmounts;

        /// <summary>
        /// Each entry is an array of dates. Handed to the development section in the simulation and
        /// saved only for segments.
        /// </summary>
        public List<DateTime[]> PlannedPeriodsNotAvailable = null;

		#endregion


        #region Construction and Initializing
        
		public GraphicSection()
			: base()
		{
			// The new section takes the first active face profile. With no active list it takes
			// the first defined profile, and with none at all it keeps an empty GUID.
			if ( DataStorage.Instance.DefinedFaceProfiles.Count > 0 )
			{
				// The loop takes the first entry whose Active flag is set; when the list exists
				// but nothing in it is active, the GUID stays empty.
				if ( DataStorage.Instance.ActiveFaceProfiles != null && DataStorage.Instance.ActiveFaceProfiles.Count > 0 )
				{
					for ( int i = 0; i < DataStorage.Instance.ActiveFaceProfiles.Count; i++ )
					{
						if ( DataStorage.Instance.ActiveFaceProfiles[i].Active )
						{
							// The active entry has to exist among the defined profiles, because
							// the GUID is read straight from the lookup result.
							faceProfileGuid = DataStorage.Instance.DefinedFaceProfiles.FindProfile( DataStorage.Instance.ActiveFaceProfiles[i].GUID ).GUID;
							break;
						}
					}
				}
				else if ( DataStorage.Instance.DefinedFaceProfiles != null && DataStorage.Instance.DefinedFaceProfiles.Count > 0 )
				{
					faceProfileGuid = DataStorage.Instance.DefinedFaceProfiles[0].GUID;
				}
			}

			// New sections take their road and vehicle settings from the current general defaults
			// rather than the field initializers.
			mRollingResistance = SyvoLia.Baseclasses.GeneralSettings.DefaultRollingResistance;
			mSpeedLimitUpAndFlat = SyvoLia.Baseclasses.GeneralSettings.DefaultSpeedLimitUp;
			mSpeedLimitDown = SyvoLia.Baseclasses.GeneralSettings.DefaultSpeedLimitDown;
			DoubleLanes = SyvoLia.Baseclasses.GeneralSettings.DefaultDoubleLanes;
			AllowMeetingsBetweenVehicles = SyvoLia.Baseclasses.GeneralSettings.DefaultAllowVehiclesToMeet;
		}
		
		#endregion
        
        
		#region Serialization and Deserialization
		
		// Deserialization Constructor.
		protected GraphicSection ( SerializationInfo info, StreamingContext context ) : base(info,context)
		{
			// Only the version is read by name here. Each case then reads the named values that
			// version wrote. Versions 1 to 7 are the older field-by-field formats, and version 8
			// holds a binary blob read by Deserialize.
			int version = info.GetInt32( "gsecVersion" );

			// Scratch variables shared by every case. index is the out target of FindProfile, and
			// in versions 5 to 7 it also carries the stored start activity.
			int faceProfileID = 0;
			int index = 0;
			bool exist = false;
			GraphicFaceProfile faceProfile;
			GraphicRockProfile rockProfile;

			int id = 0;
			double hours = 0.0;

			switch ( version )
			{
				// Profiles are stored as integer IDs and turned into GUIDs through the defined
				// lists, so DataStorage must hold its profiles before sections load. An ID with no
				// match leaves the GUID empty.
				case 1:
					faceProfileID = info.GetInt32( "gsecFaceProfileID" );
					faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileID, out index );
					if ( faceProfile != null )
					{
						this.faceProfileGuid = faceProfile.GUID;
					}
					this.DevelopmentSection = info.GetBoolean( "gsecDevSection" );
					this.UseStartdate = info.GetBoolean( "gsecUseStartDate" );
					this.StartDate = (DateTime)info.GetValue( "gsecStartDate", typeof( DateTime ) );
					this.UseEnddate = info.GetBoolean( "gsecUseEndDate" );
					this.EndDate = (DateTime)info.GetValue( "gsecEndDate", typeof( DateTime ) );
					// Version 1 stored meters done as an integer. Later versions try a double
					// first and fall back to an integer.
					this.m_MetersDone = (double)info.GetInt32( "gsecMetersDone" );
					this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
					// The rock profile ID goes into the same variable as the face profile ID; only
					// the list searched differs.
					faceProfileID = info.GetInt32( "gsecRockProfileID" );
					rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileID );
					if ( rockProfile != null )
					{
						this.rockPropertyGUID = rockProfile.GUID;
					}
					// A single predecessor ID is turned into one end-to-start master link. -1
					// means there is none. The link is created with no object reference;
					// SetReferences or other code must resolve it later.
					int preID = info.GetInt32( "gsecPredecessorID" );
					if ( preID != -1 )
					{
						dependentMasters = new DependentObjectList();
						dependentMasters.Add( new DependentObject( preID, true, TriggerTypeEnum.EnableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null ) );
					}
					// The user priority may be missing from version 1 data. In that case the field
					// default of 1 stays.
					try
					{
						this.m_UserPrio = info.GetInt32( "gsecUserPrio" );
					}
					catch
					{
					}
					// These versions did not store the vehicle and road settings, so the current
					// general defaults are used.
					this.mRollingResistance = SyvoLia.Baseclasses.GeneralSettings.DefaultRollingResistance;
					this.mSpeedLimitUpAndFlat = SyvoLia.Baseclasses.GeneralSettings.DefaultSpeedLimitUp;
					this.mSpeedLimitDown = SyvoLia.Baseclasses.GeneralSettings.DefaultSpeedLimitDown;
					this.DoubleLanes = SyvoLia.Baseclasses.GeneralSettings.DefaultDoubleLanes;
					this.AllowMeetingsBetweenVehicles = SyvoLia.Baseclasses.GeneralSettings.DefaultAllowVehiclesToMeet;
					this.productionDistanceDiff = 0;
					break;
				// Version 2 adds the area and stores meters done as a double; the integer fallback
				// still reads streams where the older type was kept.
				case 2:
					faceProfileID = info.GetInt32( "gsecFaceProfileID" );
					faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileID, out index );
					if ( faceProfile != null )
					{
						this.faceProfileGuid = faceProfile.GUID;
					}
					this.DevelopmentSection = info.GetBoolean( "gsecDevSection" );
					this.UseStartdate = info.GetBoolean( "gsecUseStartDate" );
					this.StartDate = (DateTime)info.GetValue( "gsecStartDate", typeof( DateTime ) );
					this.UseEnddate = info.GetBoolean( "gsecUseEndDate" );
					this.EndDate = (DateTime)info.GetValue( "gsecEndDate", typeof( DateTime ) );
					try
					{
						this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
					}
					catch
					{
						this.m_MetersDone = info.GetInt32( "gsecMetersDone" );
					}
					this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
					faceProfileID = info.GetInt32( "gsecRockProfileID" );
					rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileID );
					if ( rockProfile != null )
					{
						this.rockPropertyGUID = rockProfile.GUID;
					}
					preID = info.GetInt32( "gsecPredecessorID" );
					if ( preID != -1 )
					{
						dependentMasters = new DependentObjectList();
						dependentMasters.Add( new DependentObject( preID, true, TriggerTypeEnum.EnableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null ) );
					}
					this.m_UserPrio = info.GetInt32( "gsecUserPrio" );
					this.m_Area = info.GetInt32( "gsecArea" );
					this.mRollingResistance = SyvoLia.Baseclasses.GeneralSettings.DefaultRollingResistance;
					this.mSpeedLimitUpAndFlat = SyvoLia.Baseclasses.GeneralSettings.DefaultSpeedLimitUp;
					this.mSpeedLimitDown = SyvoLia.Baseclasses.GeneralSettings.DefaultSpeedLimitDown;
					this.DoubleLanes = SyvoLia.Baseclasses.GeneralSettings.DefaultDoubleLanes;
					this.AllowMeetingsBetweenVehicles = SyvoLia.Baseclasses.GeneralSettings.DefaultAllowVehiclesToMeet;
					this.productionDistanceDiff = 0;
					break;
				// Version 3 is the first to store the road settings. AllowMeetingsBetweenVehicles
				// is not stored until version 5, so here it keeps the field default of true.
				case 3:
					faceProfileID = info.GetInt32( "gsecFaceProfileID" );
					faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileID, out index );
					if ( faceProfile != null )
					{
						this.faceProfileGuid = faceProfile.GUID;
					}
					this.DevelopmentSection = info.GetBoolean( "gsecDevSection" );
					this.UseStartdate = info.GetBoolean( "gsecUseStartDate" );
					this.StartDate = (DateTime)info.GetValue( "gsecStartDate", typeof( DateTime ) );
					this.UseEnddate = info.GetBoolean( "gsecUseEndDate" );
					this.EndDate = (DateTime)info.GetValue( "gsecEndDate", typeof( DateTime ) );
					try
					{
						this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
					}
					catch
					{
						this.m_MetersDone = info.GetInt32( "gsecMetersDone" );
					}
					this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
					faceProfileID = info.GetInt32( "gsecRockProfileID" );
					rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileID );
					if ( rockProfile != null )
					{
						this.rockPropertyGUID = rockProfile.GUID;
					}
					preID = info.GetInt32( "gsecPredecessorID" );
					if ( preID != -1 )
					{
						dependentMasters = new DependentObjectList();
						dependentMasters.Add( new DependentObject( preID, true, TriggerTypeEnum.EnableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null ) );
					}
					this.m_UserPrio = info.GetInt32( "gsecUserPrio" );
					this.m_Area = info.GetInt32( "gsecArea" );
					this.mRollingResistance = info.GetDouble( "gsecRolling" );
					this.mSpeedLimitUpAndFlat = info.GetDouble( "gsecSpeedUpFlat" );
					this.mSpeedLimitDown = info.GetDouble( "gsecSpeedDown" );
					this.DoubleLanes = info.GetBoolean( "gsecMeeting" );
					this.productionDistanceDiff = 0;
					break;
				// Version 4 adds material costs, the must-have-cycle flag, the production distance
				// difference and a single cement amount.
				case 4:
					faceProfileID = info.GetInt32( "gsecFaceProfileID" );
					faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileID, out index );
					if ( faceProfile != null )
					{
						this.faceProfileGuid = faceProfile.GUID;
					}
					this.DevelopmentSection = info.GetBoolean( "gsecDevSection" );
					this.UseStartdate = info.GetBoolean( "gsecUseStartDate" );
					this.StartDate = (DateTime)info.GetValue( "gsecStartDate", typeof( DateTime ) );
					this.UseEnddate = info.GetBoolean( "gsecUseEndDate" );
					this.EndDate = (DateTime)info.GetValue( "gsecEndDate", typeof( DateTime ) );
					try
					{
						this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
					}
					catch
					{
						this.m_MetersDone = info.GetInt32( "gsecMetersDone" );
					}
					this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
					faceProfileID = info.GetInt32( "gsecRockProfileID" );
					rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileID );
					if ( rockProfile != null )
					{
						this.rockPropertyGUID = rockProfile.GUID;
					}
					preID = info.GetInt32( "gsecPredecessorID" );
					if ( preID != -1 )
					{
						dependentMasters = new DependentObjectList();
						dependentMasters.Add( new DependentObject( preID, true, TriggerTypeEnum.EnableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null ) );
					}
					this.m_UserPrio = info.GetInt32( "gsecUserPrio" );
					this.m_Area = info.GetInt32( "gsecArea" );
					this.mRollingResistance = info.GetDouble( "gsecRolling" );
					this.mSpeedLimitUpAndFlat = info.GetDouble( "gsecSpeedUpFlat" );
					this.mSpeedLimitDown = info.GetDouble( "gsecSpeedDown" );
					this.DoubleLanes = info.GetBoolean( "gsecMeeting" );
					this.materialCosts = (GraphicMaterialList)info.GetValue( "gsecCosts", typeof( GraphicMaterialList ) );
					// A version 4 section comes out of loading with Events off; Initialize is the
					// place in this class that switches it on.
					this.Events = false;
					this.MustHaveActivityCycle = info.GetBoolean( "gsecMustHaveCycle" );
					this.productionDistanceDiff = info.GetDouble( "gsecProdDistance" );
					try
					{
						// Older data held one cement amount per meter. It becomes a single entry
						// with no cement material, a value of 100 for Chans2Use, and the amount
						// cut to a whole number of litres: 12.7 becomes 12. When the key is
						// missing, CementData stays null.
						double val = info.GetDouble( "gsecCementPerMeter" );
						CementData = new GraphicCementInfo[ 1 ];
						CementData[ 0 ] = new GraphicCementInfo( Guid.Empty, 0.0 );
						CementData[ 0 ].Chans2Use = 100;
						CementData[ 0 ].LitresPerMeter = (int)val;
					}
					catch
					{
					}
					break;
				// From version 5 the layout depends on SubSection: segments store progress and
				// activity names, parents store the full settings. productionDistanceDiff and the
				// priority are read for both.
				case 5:
					this.productionDistanceDiff = info.GetDouble( "gsecProdDistance" );
					this.m_UserPrio = info.GetInt32( "gsecUserPrio" );
					try
					{
						// A missing development flag is ignored and the field stays false.
						this.DevelopmentSection = info.GetBoolean( "gsecDevSection" );
					}
					catch
					{
					}

					// SubSection is set by the base deserialization constructor, which runs first.
					// A subsection whose meters-done value cannot be read falls back to reading
					// the full set of section fields.
					bool readAsSubSection = this.SubSection;

					if ( readAsSubSection )
					{
						try
						{
							this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
						}
						catch
						{
							readAsSubSection = false;
						}
					}
					// Any exception in the rest of this case is swallowed, so the fields after the
					// failing read keep their defaults.
					try
					{
						if ( readAsSubSection )
						{
							this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
							// index now holds the stored start activity. Only a positive value
							// creates a StartState, so a start at the first activity leaves
							// StartInfo null.
							index = info.GetInt32( "gsecAct" );
							if ( index > 0 )
							{
								if ( StartInfo == null )
									StartInfo = new SyvoLia.Baseclasses.StartState();
								StartInfo.ActivityIndex = index;
							}
							this.ValidActivities = (string[])info.GetValue( "gsecValidAct", typeof( string[] ) );
						}
						else
						{
							faceProfileID = info.GetInt32( "gsecFaceProfileID" );
							faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileID, out index );
							if ( faceProfile != null )
							{
								this.faceProfileGuid = faceProfile.GUID;
							}
							this.UseStartdate = info.GetBoolean( "gsecUseStartDate" );
							this.StartDate = (DateTime)info.GetValue( "gsecStartDate", typeof( DateTime ) );
							this.UseEnddate = info.GetBoolean( "gsecUseEndDate" );
							this.EndDate = (DateTime)info.GetValue( "gsecEndDate", typeof( DateTime ) );
							if ( !SubSection )
							{
								this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
							}
							else
							{
								// A subsection keeps only the names of the cycle's activities. The
								// cycle itself is then dropped so only the parent owns one.
								this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
								if ( this.m_ActivityCycle != null )
								{
									this.ValidActivities = CreateActivityTypeList( DataStorage.Instance.DefinedActivityCycles.FindCycle( this.m_ActivityCycle.GUID ) );
								}
								this.m_ActivityCycle = null;
							}

							faceProfileID = info.GetInt32( "gsecRockProfileID" );
							rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileID );
							if ( rockProfile != null )
							{
								this.rockPropertyGUID = rockProfile.GUID;
							}
							preID = info.GetInt32( "gsecPredecessorID" );
							if ( preID != -1 )
							{
								dependentMasters = new DependentObjectList();
								dependentMasters.Add( new DependentObject( preID, true, TriggerTypeEnum.EnableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null ) );
							}

							this.m_Area = info.GetInt32( "gsecArea" );
							this.mRollingResistance = info.GetDouble( "gsecRolling" );
							this.mSpeedLimitUpAndFlat = info.GetDouble( "gsecSpeedUpFlat" );
							this.mSpeedLimitDown = info.GetDouble( "gsecSpeedDown" );
							this.DoubleLanes = info.GetBoolean( "gsecMeeting" );
							this.materialCosts = (GraphicMaterialList)info.GetValue( "gsecCosts", typeof( GraphicMaterialList ) );
							this.MustHaveActivityCycle = info.GetBoolean( "gsecMustHaveCycle" );
							try
							{
								// As in version 4, one cement amount becomes one entry.
								// AllowMeetingsBetweenVehicles sits in the same try, so a missing
								// cement key also leaves that flag at its default.
								double val = info.GetDouble( "gsecCementPerMeter" );
								CementData = new GraphicCementInfo[ 1 ];
								CementData[ 0 ] = new GraphicCementInfo( Guid.Empty, 0.0 );
								CementData[ 0 ].Chans2Use = 100;
								CementData[ 0 ].LitresPerMeter = (int)val;

								this.AllowMeetingsBetweenVehicles = info.GetBoolean( "gsecCanMeet" );
							}
							catch
							{
								Console.WriteLine( "jhjk" );
							}
						}
					}
					catch
					{
					}
					break;
				// Version 6 adds the original name for segments, and for parents the full cement
				// array, drill length, start delay, transport flag and the master and slave lists.
				case 6:
					this.productionDistanceDiff = info.GetDouble( "gsecProdDistance" );
					this.m_UserPrio = info.GetInt32( "gsecUserPrio" );
					try
					{
						this.DevelopmentSection = info.GetBoolean( "gsecDevSection" );
					}
					catch
					{
					}

					readAsSubSection = this.SubSection;

					if ( readAsSubSection )
					{
						try
						{
							this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
						}
						catch
						{
							readAsSubSection = false;
						}
					}
					try
					{
						if ( readAsSubSection )
						{
							this.m_MetersDone = info.GetDouble( "gsecMetersDone" );
							index = info.GetInt32( "gsecAct" );
							if ( index > 0 )
							{
								if ( StartInfo == null )
									StartInfo = new SyvoLia.Baseclasses.StartState();
								StartInfo.ActivityIndex = index;
							}
							this.ValidActivities = (string[])info.GetValue( "gsecValidAct", typeof( string[] ) );
							this.OriginalName = info.GetString( "gsecON" );
						}
						else
						{
							faceProfileID = info.GetInt32( "gsecFaceProfileID" );
							faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileID, out index );
							if ( faceProfile != null )
							{
								this.faceProfileGuid = faceProfile.GUID;
							}
							this.UseStartdate = info.GetBoolean( "gsecUseStartDate" );
							this.StartDate = (DateTime)info.GetValue( "gsecStartDate", typeof( DateTime ) );
							this.UseEnddate = info.GetBoolean( "gsecUseEndDate" );
							this.EndDate = (DateTime)info.GetValue( "gsecEndDate", typeof( DateTime ) );
							if ( !SubSection )
							{
								this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
							}
							else
							{
								this.m_ActivityCycle = (ActivityList)info.GetValue( "gsecActivityCycle", typeof( ActivityList ) );
								if ( this.m_ActivityCycle != null )
								{
									this.ValidActivities = CreateActivityTypeList( DataStorage.Instance.DefinedActivityCycles.FindCycle( this.m_ActivityCycle.GUID ) );
								}
								this.m_ActivityCycle = null;
							}

							faceProfileID = info.GetInt32( "gsecRockProfileID" );
							rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileID );
							if ( rockProfile != null )
							{
								this.rockPropertyGUID = rockProfile.GUID;
							}

							this.m_Area = info.GetInt32( "gsecArea" );
							this.mRollingResistance = info.GetDouble( "gsecRolling" );
							this.mSpeedLimitUpAndFlat = info.GetDouble( "gsecSpeedUpFlat" );
							this.mSpeedLimitDown = info.GetDouble( "gsecSpeedDown" );
							this.DoubleLanes = info.GetBoolean( "gsecMeeting" );
							this.materialCosts = (GraphicMaterialList)info.GetValue( "gsecCosts", typeof( GraphicMaterialList ) );
							this.MustHaveActivityCycle = info.GetBoolean( "gsecMustHaveCycle" );
							this.AllowMeetingsBetweenVehicles = info.GetBoolean( "gsecCanMeet" );
							try
							{
								// These reads share one try: the first missing key ends it, and
								// that field and all later ones keep their defaults.
								this.CementData = (GraphicCementInfo[])info.GetValue( "gsecCementData", typeof( GraphicCementInfo[] ) );
								this.maxDrillLength = info.GetDouble( "gsecMaxDrill" );
								this.StartDelayInSeconds = info.GetInt32( "gsecStartDelay" );
								this.CanBeUsedForTransport = info.GetBoolean( "CanTrnsp" );
								// Version 6 stores full master and slave lists. The legacy single
								// predecessor is still added to the masters when it is present.
								this.dependentMasters = (DependentObjectList)info.GetValue( "DepMast", typeof( DependentObjectList ) );
								this.dependentSlaves = (DependentObjectList)info.GetValue( "DepSlav", typeof( DependentObjectList ) );
								preID = info.GetInt32( "gsecPredecessorID" );
								if ( preID != -1 )
								{
									if ( this.DependentMasters == null ) dependentMasters = new DependentObjectList();
									this.dependentMasters.Add( new DependentObject( preID, true, TriggerTypeEnum.EnableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null ) );
								}
							}
							catch
							{
							}
						}
					}
					catch
					{
					}
					break;
                // Version 7 adds HasBeenDeveloped and the run statistics for segments and the GANT
                // start for parents. The single predecessor ID of version 6 is no longer read.
                case 7:
                    this.productionDistanceDiff = info.GetDouble("gsecProdDistance");
                    this.m_UserPrio = info.GetInt32("gsecUserPrio");
                    try
                    {
                        this.DevelopmentSection = info.GetBoolean("gsecDevSection");
                    }
                    catch
                    {
                    }

                    readAsSubSection = this.SubSection;

                    if (readAsSubSection)
                    {
                        try
                        {
                            this.m_MetersDone = info.GetDouble("gsecMetersDone");
                        }
                        catch
                        {
                            readAsSubSection = false;
                        }
                    }
                    try
                    {
                        if (readAsSubSection)
                        {
                            // An inner try, so the statistics below can still be read when one of
                            // these keys is missing.
                            try
                            {
                                this.m_MetersDone = info.GetDouble("gsecMetersDone");
                                index = info.GetInt32("gsecAct");
                                if (index > 0)
                                {
                                    if (StartInfo == null)
                                        StartInfo = new SyvoLia.Baseclasses.StartState();
                                    StartInfo.ActivityIndex = index;
                                }
                                this.ValidActivities = (string[])info.GetValue("gsecValidAct", typeof(string[]));
                                this.OriginalName = info.GetString("gsecON");
                                this.HasBeenDeveloped = info.GetBoolean("gsecHBD");
                            }
                            catch
                            {
                            }

                            // Output statistics are read only when saving of output data is
                            // enabled now. Otherwise the stored values are ignored.
                            if (GraphicLayout.SaveOutputData)
                            {
                                // Read as an object and cast, so a stored null gives a null array
                                // rather than an exception.
                                object obj = info.GetValue("gsStatHK", typeof(object));
                                this.StatisticTotalHauledKilos = (long[,])obj;
                                this.TotalActivityCyclesDone = info.GetInt32("gsTotCycles");
                                this.TotalActivityCycleTimeDone = info.GetDouble("gsTotCycleTime");
                                SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)info.GetValue("gsDtStat", typeof(SyvoLia.Baseclasses.StatisticsList));
                                if (dtStats != null)
                                {
                                    this.StatisticDateStatistics = new GraphicStatisticsList();
                                    this.StatisticDateStatistics.AddRange(dtStats);
                                }
                                this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)info.GetValue("gsWT", typeof(SyvoLia.Baseclasses.InfoList));
                                this.StatisticTotalDoneFaces = info.GetInt32("gsFaces");
                                this.StartedTime = info.GetDouble("gsST");
                                this.FinishTime = info.GetDouble("gsFT");
                                this.StatisticPeriodicWaitTimesForActivities = (List<SyvoLia.Baseclasses.InfoList>)info.GetValue("gsStatPWT", typeof(List<SyvoLia.Baseclasses.InfoList>));

                                // Stored as one double per period and turned into sparse pairs,
                                // the same conversion the binary reader does for versions before
                                // 12.
                                List<double> values = (List<double>)info.GetValue("gsStatPL", typeof(List<double>));
                                if (values != null)
                                {
                                    this.StatisticPeriodicLengthDone = new List<SyvoLia.Baseclasses.ValueInfo>();
                                    for (int i = 0; i < values.Count; i++)
                                    {
                                        if (values[i] != 0.0)
                                        {
                                            SyvoLia.Baseclasses.ValueInfo info2 = new SyvoLia.Baseclasses.ValueInfo(i, values[i]);
                                            this.StatisticPeriodicLengthDone.Add(info2);
                                        }
                                    }
                                    if (this.StatisticPeriodicLengthDone.Count == 0)
                                    {
                                        this.StatisticPeriodicLengthDone = null;
                                    }
                                }
                                this.StatisticProducedKilosPerPeriod = (List<long[]>)info.GetValue("gsStatPKPP", typeof(List<long[]>));
                                this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)info.GetValue("gsStatSeq", typeof(SyvoLia.Baseclasses.SequenceStatistic));
                                this.ProductionLengthDone = info.GetDouble("gsPLD");
                                this.SectionDone = info.GetBoolean("gsSD");
                            }
                        }
                        else
                        {
                            faceProfileID = info.GetInt32("gsecFaceProfileID");
                            faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile(faceProfileID, out index);
                            if (faceProfile != null)
                            {
                                this.faceProfileGuid = faceProfile.GUID;
                            }
                            this.UseStartdate = info.GetBoolean("gsecUseStartDate");
                            this.StartDate = (DateTime)info.GetValue("gsecStartDate", typeof(DateTime));
                            this.UseEnddate = info.GetBoolean("gsecUseEndDate");
                            this.EndDate = (DateTime)info.GetValue("gsecEndDate", typeof(DateTime));
                            if (!SubSection)
                            {
                                this.m_ActivityCycle = (ActivityList)info.GetValue("gsecActivityCycle", typeof(ActivityList));
                            }
                            else
                            {
                                this.m_ActivityCycle = (ActivityList)info.GetValue("gsecActivityCycle", typeof(ActivityList));
                                if (this.m_ActivityCycle != null)
                                {
                                    this.ValidActivities = CreateActivityTypeList(DataStorage.Instance.DefinedActivityCycles.FindCycle(this.m_ActivityCycle.GUID));
                                }
                                this.m_ActivityCycle = null;
                            }

                            faceProfileID = info.GetInt32("gsecRockProfileID");
                            rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile(faceProfileID);
                            if (rockProfile != null)
                            {
                                this.rockPropertyGUID = rockProfile.GUID;
                            }

                            this.m_Area = info.GetInt32("gsecArea");
                            this.mRollingResistance = info.GetDouble("gsecRolling");
                            this.mSpeedLimitUpAndFlat = info.GetDouble("gsecSpeedUpFlat");
                            this.mSpeedLimitDown = info.GetDouble("gsecSpeedDown");
                            this.DoubleLanes = info.GetBoolean("gsecMeeting");
                            this.materialCosts = (GraphicMaterialList)info.GetValue("gsecCosts", typeof(GraphicMaterialList));
                            this.MustHaveActivityCycle = info.GetBoolean("gsecMustHaveCycle");
                            this.AllowMeetingsBetweenVehicles = info.GetBoolean("gsecCanMeet");
                            try
                            {
                                this.CementData = (GraphicCementInfo[])info.GetValue("gsecCementData", typeof(GraphicCementInfo[]));
                                this.maxDrillLength = info.GetDouble("gsecMaxDrill");
                                this.StartDelayInSeconds = info.GetInt32("gsecStartDelay");
                                this.CanBeUsedForTransport = info.GetBoolean("CanTrnsp");
                                this.gANTStart = info.GetInt32("GStart");
                                this.dependentMasters = (DependentObjectList)info.GetValue("DepMast", typeof(DependentObjectList));
                                this.dependentSlaves = (DependentObjectList)info.GetValue("DepSlav", typeof(DependentObjectList));
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    break;
                case 8:
					// The whole section is inside the binary blob written by GetObjectData, and
					// the version-aware Deserialize reads it.
					byte[] data = (byte[])info.GetValue( "gsdsdata", typeof( byte[] ) );
                    // The reader wraps the blob only for this call and is closed right after.
                    // Deserialize reads the blob's own inner version number first.
                    SerializationReader reader = new SerializationReader( data );
                    this.Deserialize( reader, null );
                    reader.Close();
                    break;
                // Any stored version outside 1 to 8 stops loading with an exception, while the
                // binary reader just ignores an unknown inner version.
                default:
                    throw new Exception("Not supported version for graphic section class!");
			}
		}

		/// <summary>
		/// Writes only format 8. The base class's values go in first, matching the deserialization
		/// constructor, which calls the base constructor before reading its own values.
		/// </summary>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData(info, context);

			// Version 8 of the ISerializable format wraps the whole binary writer output in one
			// byte array. Older versions 1 to 7 stored named fields and are still read by the
			// constructor.
			info.AddValue( "gsecVersion", 8 );
            // Serialize writes its own inner version number into the blob, so the blob layout can
            // change while gsecVersion stays 8.
            SerializationWriter writer = new SerializationWriter();
            this.Serialize(writer, null);
            info.AddValue("gsdsdata", writer.ToArray());
            writer.Close();
		}

		#endregion


		#region Nested sections concerning
		
		/// <summary>
		/// Hands the segment to the base class as a plain Section; no setting of this section is
		/// copied to it here.
		/// </summary>
		public void AddSegment( GraphicSection sec )
		{
			base.AddSegment( (Section) sec );
			return;
		}
		
		#endregion


		#region Value Functions

        /// <summary>
        /// Returns null for any input, so no property form is built for this type.
        /// </summary>
        public override Form GetPropertyWindow( DirtyDelegate dirtyCallback, GraphicSection[] list )
        {
            return null;
        }

		/// <summary>
		/// Needs a current MineLayout in SimCore's layout collection and the two end locations.
		/// Only INCA and User types can become development sections; any other type throws when a
		/// development section would be built.
		/// </summary>
		public override MineSection CreateSimSection( SyvoLia.Baseclasses.BaseLocation loc1, SyvoLia.Baseclasses.BaseLocation loc2 )
		{
			// Which simulation object is built depends on progress. A development section that has
			// not yet reached its production distance becomes a development section in the
			// simulation. A finished or non-development section becomes a plain section.
			SyvoLia.Baseclasses.MineLayout layout = ( SyvoLia.Baseclasses.MineLayout ) SimCore.CBaseLayoutCollection.Instance.CurrentLayout;
			
			if ( this.DevelopmentSection )
			{
				// For example, with a length of 50, a difference of -5 and 45 meters done, the
				// section counts as finished (45 is not below 45) and becomes a plain section.
				if ( ( this.m_MetersDone == 0 ) || ( this.m_MetersDone < this.LengthForSimulation + productionDistanceDiff ) )
				{
					SyvoLia.Baseclasses.DirectionEnum direction = SyvoLia.Baseclasses.DirectionEnum.None;
					// Directed sections run Out, or In when reversed. Undirected sections use
					// None, and then no transport direction is set.
					if ( Directed )
					{
						if ( Reversed )
							direction = SyvoLia.Baseclasses.DirectionEnum.In;
						else
							direction = SyvoLia.Baseclasses.DirectionEnum.Out;
					}
					// Created with the section length and an empty GUID; every other setting is
					// copied over in the lines that follow.
					DevelopmentSectionData sim = layout.CreateDevSection( this as SectionData, loc1, loc2, direction, this.LengthForSimulation, Guid.Empty );
					switch ( this.Type )
					{
						case SectionType.INCA:
							sim.SetType( MineSection.SectionTypeEnum.Inca );
							// INCA sections get their type set, and then everything else is
							// configured in the same way as a User section.
							goto case SectionType.User;
						case SectionType.User:
							if ( direction != SyvoLia.Baseclasses.DirectionEnum.None )
							{
								// TransportDirection is relative to the section's own direction.
								// Out keeps the section direction, and In takes the opposite one.
								// Any other value leaves the simulation default in place.
								switch ( this.TransportDirection )
								{
									case SyvoLia.Baseclasses.DirectionEnum.Out:
										sim.TransportDirection = direction;
										break;
									case SyvoLia.Baseclasses.DirectionEnum.In:
										if ( direction == SyvoLia.Baseclasses.DirectionEnum.Out )
											sim.TransportDirection = SyvoLia.Baseclasses.DirectionEnum.In;
										else
											sim.TransportDirection = SyvoLia.Baseclasses.DirectionEnum.Out;
										break;
								}
							}

							sim.SetID( this.ID );
							sim.UseStartDate = this.UseStartdate;
							// UseStartDate is always copied and StartDate only when it is used.
							// For the end date only the date is copied, and only when UseEnddate
							// is set.
							if ( this.UseStartdate )
							{
								sim.StartDate = this.StartDate;
							}
							if ( this.UseEnddate )
							{
								sim.EndDate = this.EndDate;
							}
							// Simulation IDs are resolved from the stored GUIDs only when a
							// negative value marks them as unset. Any ID already set is kept.
							if ( this.FaceProfileIDForSimulation < 0 && !faceProfileGuid.Equals( Guid.Empty ) )
							{
								// The GUID has to exist among the defined profiles, because the
								// lookup result's ID is read directly. The ID found is stored on
								// this section, so later calls skip the lookup.
								this.FaceProfileIDForSimulation = DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileGuid ).ID;
							}
							sim.FaceID = this.FaceProfileIDForSimulation;
							if ( this.RockPropertyIDForSimulation < 0 && !rockPropertyGUID.Equals( Guid.Empty ) )
							{
								this.RockPropertyIDForSimulation = DataStorage.Instance.DefinedRockProfiles.FindProfile( rockPropertyGUID ).ID;
							}
							sim.RockProfileID = this.RockPropertyIDForSimulation;
							
							sim.Cycle = this.ActivityCycle;

                            sim.StartDelayInSeconds = StartDelayInSeconds;
                            
                            if (StartInfo != null)
                            {
                                // A positive last drilled length from the start state replaces the
                                // default advance length. Zero or less keeps the simulation
                                // default.
                                if (StartInfo.LastDrilledLength > 0.0)
                                    sim.DefaultAdvanceLength = StartInfo.LastDrilledLength;
                            }

                            // Every development section starts as not done and not available,
                            // whatever was saved here.
                            sim.SectionDone = false;
							sim.Available = false;
							sim.UserPriority = this.m_UserPrio;
							sim.Area = this.m_Area;
							// A NaN length is treated as zero, so the production distance becomes
							// just productionDistanceDiff.
							if ( double.IsNaN( LengthForSimulation ) )
							{
								sim.Distance = 0;
							}
							else
							{
								sim.Distance = LengthForSimulation;
							}
							sim.ProductionDistance = sim.Distance + productionDistanceDiff;
							// Progress is capped at the production distance. For example, with a
							// distance of 40 and a difference of -2, 45 meters done gives 38.
							if ( this.m_MetersDone > sim.ProductionDistance )
							{
								sim.ProductionLengthDone = sim.ProductionDistance; 
							}
							else
							{
								sim.ProductionLengthDone = this.m_MetersDone;
							}
							sim.RollingResistance = this.mRollingResistance;
							sim.SpeedLimitUp = this.mSpeedLimitUpAndFlat;
							sim.SpeedLimitDown = this.mSpeedLimitDown;
							sim.DoubleLanes = this.DoubleLanes;
							sim.AllowMeetingsBetweenVehicles = this.AllowMeetingsBetweenVehicles;
							sim.CanBeUsedForTransport = this.CanBeUsedForTransport;
							sim.MustExist = true;
							// The simulation's Name comes from OriginalName, not from the
							// description shown in the editor.
							sim.Name = this.OriginalName;
							sim.EnableForWork = this.EnableForWork;

							// Important, Do not use the original cement data, must be a copy
							//
							if ( this.CementData != null )
							{
								// The simulation gets its own CementTypeInfo objects rather than
								// the graphic ones. Material GUIDs are mapped to the materials'
								// current IDs, and an entry with no material uses ID -1.
								sim.CementData = new SyvoLia.Baseclasses.CementTypeInfo[ this.CementData.Length ];
								
								GraphicMaterialInfo mat = null;

								for ( int i = 0; i < this.CementData.Length; i++ )
								{
									// A material GUID that no longer resolves removes all cement
									// data from the simulation, not just that one entry; the loop
									// stops there.
									if ( this.CementData[ i ].CementGuid != Guid.Empty )
									{
										mat = DataStorage.Instance.DefinedMaterials.FindMaterial( this.CementData[ i ].CementGuid );
										if ( mat != null )
										{
											sim.CementData[ i ] = new SyvoLia.Baseclasses.CementTypeInfo( mat.ID, 0.0 );
											sim.CementData[i].Chans2Use = this.CementData[i].Chans2Use;
											sim.CementData[ i ].LitresPerMeter = this.CementData[ i ].LitresPerMeter;
										}
										else
										{
											sim.CementData = null;
											break;
										}
									}
									else
									{
										sim.CementData[ i ] = new SyvoLia.Baseclasses.CementTypeInfo( -1, 0.0 );
										sim.CementData[ i ].Chans2Use = this.CementData[ i ].Chans2Use;
										sim.CementData[ i ].LitresPerMeter = this.CementData[ i ].LitresPerMeter;
									}
								}
							}

							// Passed through the MaxDrillLength property, which returns the field
							// as stored.
							sim.MaxDrillLength = this.MaxDrillLength;

							sim.UseUserGrade = UseUserGrade;
							
							if ( UseUserGrade )
							{
								// The grade is given going from loc1 to loc2. The sign is flipped
								// when loc1 is not lower, so that a grade of 5 becomes -5 when the
								// section descends.
								if ( loc1.Zelevation < loc2.Zelevation )
									sim.UserGrade = UserGrade;
								else
									sim.UserGrade = -UserGrade;
							}

							sim.LoadingIsDoneAtFace = LoadingIsDoneAtFace;
                            
							sim.OriginalName = OriginalName;

                            sim.StartInfo = this.StartInfo;

                            // May be null; it is passed over as it is.
                            sim.PlannedPeriodsNotAvailable = this.PlannedPeriodsNotAvailable;

							// The section is kept so CopyStatisticsFromSimSection can pull results
							// back after the run.
							this.SimSection = sim;
							return sim;
						default:
							throw new Exception( "Not supported section type!" );
					}
				}
			}

			// Reached for non-development sections and for development sections that are done. The
			// plain section gets the ID, direction and road settings but no dates, profile IDs,
			// cycle, cement or progress, and it is not kept in SimSection, so no results are
			// copied back for it.
			MineSection section = null;
			section = layout.CreateSection( this as SectionData, loc1, loc2, this.LengthForSimulation, Guid.Empty );
			section.SetID( this.ID );
			SyvoLia.Baseclasses.DirectionEnum dir = SyvoLia.Baseclasses.DirectionEnum.None;
			if ( Directed )
			{
				if ( Reversed )
					dir = SyvoLia.Baseclasses.DirectionEnum.In;
				else
					dir = SyvoLia.Baseclasses.DirectionEnum.Out;
			}
			if ( dir != SyvoLia.Baseclasses.DirectionEnum.None )
			{
				// The same relative transport rule as for development sections.
				switch ( this.TransportDirection )
				{
					case SyvoLia.Baseclasses.DirectionEnum.Out:
						section.TransportDirection = dir;
						break;
					case SyvoLia.Baseclasses.DirectionEnum.In:
						if ( dir == SyvoLia.Baseclasses.DirectionEnum.Out )
							section.TransportDirection = SyvoLia.Baseclasses.DirectionEnum.In;
						else
							section.TransportDirection = SyvoLia.Baseclasses.DirectionEnum.Out;
						break;
				}
			}
			section.RollingResistance = this.mRollingResistance;
			section.SpeedLimitUp = this.mSpeedLimitUpAndFlat;
			section.SpeedLimitDown = this.mSpeedLimitDown;
			section.DoubleLanes = this.DoubleLanes;
			section.CanBeUsedForTransport = this.CanBeUsedForTransport;
			section.AllowMeetingsBetweenVehicles = this.AllowMeetingsBetweenVehicles;
			section.MustExist = true;
			section.Name = this.OriginalName;
			
			section.UseUserGrade = UseUserGrade;
			
			if ( UseUserGrade )
			{
				if ( loc1.Zelevation < loc2.Zelevation )
					section.UserGrade = UserGrade;
				else
					section.UserGrade = -UserGrade;
			}

			return section;
		}

		/// <summary>
		/// Each section gets its own clones of every defined material, so later cost edits stay
		/// local to this section.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			if ( DataStorage.Instance.DefinedMaterials != null )
			{
				for ( int i = 0; i < DataStorage.Instance.DefinedMaterials.Count; i++ )
				{
					// Nothing checks for entries already present, so each call appends a complete
					// set of clones.
					materialCosts.Add( DataStorage.Instance.DefinedMaterials[ i ].Clone() );
				}
			}

			// Events is switched on only after the costs are in place.
			Events = true;

			return;
		}

		public override void CleanUp()
		{
			base.CleanUp();

			Events = false;

			// Each removal also unlinks the other side and shrinks the list, so the loop always
			// takes item 0 until the list is empty.
			if ( this.DependentMasters != null )
			{
				while ( DependentMasters.Count > 0 )
				{
					// The entry's TheObject must be set here, because it is cast and called
					// through.
					RemoveDependentMaster( (IDependentMasterGraphic) ( (DependentObject) DependentMasters[ 0 ] ).TheObject );
				}
			}

			if ( dependentSlaves != null )
			{
				while ( DependentSlaves.Count > 0 )
				{
					// A slave entry with no object behind it cannot be unlinked from the other
					// side, so it is just dropped from the list.
					if ( dependentSlaves[ 0 ].TheObject == null )
						dependentSlaves.RemoveAt( 0 );
					else
						RemoveDependentSlave( (IDependentSlaveGraphic)dependentSlaves[ 0 ].TheObject );
				}
			}

			return;
		}

        /// <summary>
        /// Errors are added to one message instead of returning at the first. The result is false
        /// whenever any text was collected, including text from the base check.
        /// </summary>
        public override bool Verify(ref ActivityCycleList checkedCycles, out string error)
        {
            // The base call overwrites this, and its text then forms the start of the message.
            error = "";
            // When the base check fails, none of the section checks run, and the base text decides
            // the result.
            if ( base.Verify( ref checkedCycles, out error ) )
            {
                
                // Only development sections get the cycle checks; other sections pass or fail on
                // the base check alone.
                if ( this.DevelopmentSection )
                {
                    int index;
                    SyvoLia.Baseclasses.Activity load = null;
                    if ( MustHaveActivityCycle )
                    {
                        if ( this.ActivityCycle == null || ActivityCycle.Count == 0 )
                        {
                            error = error + string.Format( "No activity cycle is set at section {0}!\n", this.description );
                        }
                        else
                        {
                            // index now holds the position of the load, which the order check
                            // below compares against.
                            load = this.ActivityCycle.FindActivity( SyvoLia.Baseclasses.ActivityTypeEnum.Load, out index );
                            string message;
                            // A load that fails its own check adds a message, and the checks after
                            // it still run.
                            if ( load != null && load.Verify( out message ) == false )
                            {
                                error = error + string.Format( "Section {0} has loading and transport to a disabled destination!", this.description );
                            }
                            // The order check runs once per cycle GUID across all sections checked
                            // in this pass. checkedCycles carries that state between calls.
                            if ( checkedCycles.FindCycle( this.ActivityCycle.GUID ) == null )
                            {
                                if ( load != null )
                                {
                                    int blast;
                                    load = this.ActivityCycle.FindActivity( SyvoLia.Baseclasses.ActivityTypeEnum.Blast, out blast );
                                    if ( load == null )
                                    {
                                        load = this.ActivityCycle.FindActivity( SyvoLia.Baseclasses.ActivityTypeEnum.CrossCut, out blast );
                                    }
                                    // A blast, or a crosscut when there is no blast, must come
                                    // before the load in the cycle. For example, a load at index 2
                                    // needs a blast at index 0 or 1. An index of -1 means neither
                                    // activity was found.
                                    if ( blast < 0 || blast > index )
                                    {
                                        error = error + String.Format(
                                            "A blasting activity or continuous mining activity must exist prior a loading&transport activity at section {0}!\n",
                                            this.description );
                                    }

                                }
                                // Added even when the order check failed, so the same cycle is
                                // reported only once per pass rather than once per section.
                                checkedCycles.Add( this.ActivityCycle );
                            }
                            // Any cycle with a cement activity needs cement data. An empty array
                            // still passes this check; only null fails.
                            load = this.ActivityCycle.FindActivity( SyvoLia.Baseclasses.ActivityTypeEnum.Cement, out index );
                            if ( load != null )
                            {
                                if ( this.CementData == null )
                                {
                                    error = error + string.Format( "Section {0} has not any cement data. It must exist at least one entry under the development tab for the section!", this.description );
                                }
                            }
                        }
                    }
                }
            }
            
			if ( error != "" )
			{
				return false;
			}
			
			return true;
		}

		public override void SetReferences( ElementList list )
		{
			// The base references are set first. A segment skips the cycle step because it keeps
			// no cycle of its own.
			base.SetReferences (list);
			if ( !SubSection && this.ActivityCycle != null )
			{
                // Assigning the cycle to itself is skipped by the setter's equality test.
                ActivityCycle = this.ActivityCycle;
			}
			return;
		}

		public override void UpdateTransportDestinations( int fromID, int toID )
		{
			base.UpdateTransportDestinations( fromID, toID );
			if ( ActivityCycle != null )
			{
				// Only the one load activity returned by FindActivity is changed; a second load in
				// the same cycle is left alone.
				SyvoLia.Baseclasses.Activity activity = this.ActivityCycle.FindActivity( SyvoLia.Baseclasses.ActivityTypeEnum.Load );
				if ( activity != null )
				{
					// Both LTInfo columns of every alternative are checked, so every reference to
					// the old destination is redirected.
					for ( int i = 0; i < SyvoLia.Baseclasses.Activity.Alternatives; i++ )
					{
						if ( activity.LTInfo[ i, 0 ].TransportDestinationID == fromID )
						{
							activity.LTInfo[ i, 0 ].TransportDestinationID = toID;
						}
						if ( activity.LTInfo[ i, 1 ].TransportDestinationID == fromID )
						{
							activity.LTInfo[ i, 1 ].TransportDestinationID = toID;
						}
					}
				}
			}
			return;
		}

		/// <summary>
		/// Only activity names are kept. A start index past the end goes back to 0, and no cycle
		/// gives -1. The cycle reference is then cleared.
		/// </summary>
		public void GenerateValidActivityString( ActivityList list )
		{
			this.ValidActivities = CreateActivityTypeList( list );
			if ( this.ValidActivities != null )
			{
				// With four names and a start index of 4, the index goes back to 0; an index of 3
				// stays.
				if ( this.StartInfo != null && StartInfo.ActivityIndex >= this.ValidActivities.Length )
				{
					this.StartInfo.ActivityIndex = 0;
				}
			}
			else if ( this.StartInfo != null )
			{
				StartInfo.ActivityIndex = -1;
			}
			m_ActivityCycle = null;

			return;
		}

		/// <summary>
		/// Meters done and the start activity of the split section are handed out to the new
		/// segments in order. For example, 12 meters over three 5 m segments gives 5, 5 and 2.
		/// </summary>
		public override ArrayList SegmentAt( Section subsection, ArrayList segmentation_points )
		{
			// The base class does the split and returns the new segments.
			ArrayList list = base.SegmentAt( subsection, segmentation_points );
			int count = list.Count;
			// Both values are taken from the section being split before the loop changes the new
			// segments.
			double metersDone = ( (GraphicSection) subsection ).MetersDone;
			int startIndex = 0;
            if (((GraphicSection)subsection).StartInfo != null)
            {
                startIndex = ((GraphicSection)subsection).StartInfo.ActivityIndex;
            }
            // The loop goes on while there is meters left to hand out or the start index is above
            // 1. A start index above 0 is copied to every segment visited.
            for (int i = 0; i < count && (metersDone > 0.0 || startIndex > 1); i++)
			{
				GraphicSection section = (GraphicSection)list[i];
				double length = section.GetLength();

				// Each segment takes at most its own length. With 7 meters and segment lengths 4
				// and 6, the first gets 4 and the second gets 3.
				if ( metersDone > length )
				{
					section.MetersDone = length;
					metersDone -= length;
				}
				else if ( metersDone > 0 )
				{
					section.MetersDone = metersDone;
					metersDone = 0;
				}

				if ( startIndex > 0 )
				{
					if ( section.StartInfo == null )
						section.StartInfo = new SyvoLia.Baseclasses.StartState();
					section.StartInfo.ActivityIndex = startIndex;
				}
			}
			return list;
		}
		
		public void SetValidActivities4Segments()
		{
			// Every segment gets the same names array instance and a start index of 0; without a
			// cycle they all get null.
			ArrayList list = base.GetSegments();
			if ( list != null )
			{
				string[] valAct = CreateActivityTypeList( this.m_ActivityCycle );
				for ( int i = 0; i < list.Count; i++ )
				{
					if ( ( (GraphicSection)list[i] ).StartInfo != null )
					{
						( (GraphicSection)list[i] ).StartInfo.ActivityIndex = 0;
					}
					if ( this.m_ActivityCycle != null )
					{
						( (GraphicSection)list[i] ).ValidActivities = valAct;
					}
					else
					{
						( (GraphicSection)list[i] ).ValidActivities = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the names from this section's own cycle; with no cycle the result is null.
		/// </summary>
		public void SetValidActivities()
		{
			this.ValidActivities = CreateActivityTypeList( this.m_ActivityCycle );
		}

		/// <summary>
		/// One name per activity, in cycle order, so the array is exactly as long as the cycle. A
		/// null cycle gives null and an empty cycle gives an empty array.
		/// </summary>
		private string[] CreateActivityTypeList( ActivityList cycle )
		{
			if ( cycle == null )
			{
				return null;
			}
			string[] names = new string[ cycle.Count ];
			for ( int i = 0; i < cycle.Count; i++ )
			{
				names[ i ] = cycle[ i ].ActivityName;
			}
			return names;
		}

		/// <summary>
		/// True when this section or any of its direct segments has at least one sequence entry.
		/// </summary>
		public bool DoesSequenceStatisticExist
		{
			get
			{
				// An empty sequence counts as no sequence.
				if ( ( statisticsSequence != null ) && ( statisticsSequence.Count > 0 ) )
				{
					return true;
				}
				
				ArrayList list = null;
				
				if ( ( list = base.GetSegments() ) != null )
				{
					for ( int i = 0; i < list.Count; i++ )
					{
						if ( ( ( GraphicSection )list[ i ] ).statisticsSequence != null && 
							( ( GraphicSection )list[ i ] ).statisticsSequence.Count > 0 )
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		

		#endregion


		#region Dependent Jobs concerning

		/// <summary>
		/// Complete records the link here and asks the master to record the slave side. OnlyCaller
		/// records only this side and is what the far side passes when it is already adding.
		/// OnlySlaves first checks for a cycle and then acts like Complete.
		/// </summary>
		public DependentObject AddDependentMaster( IDependentMasterGraphic master, TriggerTypeEnum depType, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum addInfo )
		{
			// Created on first use, so a section that was never linked keeps a null list.
			if ( this.dependentMasters == null )
			{
				this.dependentMasters = new DependentObjectList();
			}
			// A master already linked by ID is ignored and null is returned. The same is true when
			// OnlySlaves finds that the link would create a cycle.
			if ( DependentMasters.FindObject( master.ID ) == null )
			{
				switch ( addInfo )
				{
					case SyvoLia.Baseclasses.ModifyDependentEnum.Complete:
						DependentObject info = new DependentObject( master.ID, true, depType, linkType, timeFromEvent, master );
						this.DependentMasters.Add( info );
						// Setting GANTStart recomputes the start from all masters, so the assigned
						// value only starts that recompute.
						if ( master.GANTEnd > gANTStart )
							GANTStart = master.GANTEnd;
						// OnlyCaller on the far side stops that side from calling back and adding
						// the link twice.
						master.AddDependentSlave( this, depType, triggerOn, linkType, timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum.OnlyCaller );
						// In Complete mode the handlers run after both sides hold the link.
						if ( predecessorChangedCallBack != null )
							predecessorChangedCallBack( this, master.ID );
						return info;
					case SyvoLia.Baseclasses.ModifyDependentEnum.OnlyCaller:
						info = new DependentObject( master.ID, true, depType, linkType, timeFromEvent, master );
						this.DependentMasters.Add( info );
						if ( master.GANTEnd > gANTStart )
							GANTStart = master.GANTEnd;
						if ( predecessorChangedCallBack != null )
							predecessorChangedCallBack( this, master.ID );
						return info;
					case SyvoLia.Baseclasses.ModifyDependentEnum.OnlySlaves:
						if ( CanSlaveHaveMaster( master ) )
						{
							info = new DependentObject( master.ID, true, depType, linkType, timeFromEvent, master );
							this.DependentMasters.Add( info );
							if ( master.GANTEnd > gANTStart )
								GANTStart = master.GANTEnd;
							master.AddDependentSlave( this, depType, triggerOn, linkType, timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum.OnlyCaller );
							if ( predecessorChangedCallBack != null )
								predecessorChangedCallBack( this, master.ID );
							return info;
						}
						break;
				}
			}
			// Null means nothing was added: the ID was already linked, the link was refused as a
			// cycle, or the mode matched no case.
			return null;
		}
		
		/// <summary>
		/// Mirrors AddDependentMaster, but it does not move GANTStart or raise the predecessor
		/// event, and OnlySlaves here runs no cycle check.
		/// </summary>
		public DependentObject AddDependentSlave( IDependentSlaveGraphic slave, TriggerTypeEnum depType, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum addInfo )
		{
			if ( this.dependentSlaves == null )
			{
				this.dependentSlaves = new DependentObjectList();
			}
			if ( DependentSlaves.FindObject( slave.ID ) == null )
			{
				switch ( addInfo )
				{
					case SyvoLia.Baseclasses.ModifyDependentEnum.Complete:
						DependentObject info = new DependentObject( slave.ID, true, depType, linkType, timeFromEvent, slave );
						this.dependentSlaves.Add( info );
						slave.AddDependentMaster( this, depType, triggerOn, linkType, timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum.OnlyCaller );
						return info;
					case SyvoLia.Baseclasses.ModifyDependentEnum.OnlyCaller:
						info = new DependentObject( slave.ID, true, depType, linkType, timeFromEvent, slave );
						this.dependentSlaves.Add( info );
						return info;
					case SyvoLia.Baseclasses.ModifyDependentEnum.OnlySlaves:
						info = new DependentObject( slave.ID, true, depType, linkType, timeFromEvent, slave );
						this.dependentSlaves.Add( info );
						slave.AddDependentMaster( this, depType, triggerOn, linkType, timeFromEvent, SyvoLia.Baseclasses.ModifyDependentEnum.OnlyCaller );
						return info;
				}
			}
			return null;
		}


		/// <summary>
		/// After the link is removed, the start is recomputed from the remaining masters only when
		/// the removed master ended exactly at this start. The GANTStart setter recalculates from
		/// the masters anyway.
		/// </summary>
		public void RemoveDependentMaster( IDependentMasterGraphic master )
		{
			// A master that is not in the list is ignored and nothing else changes.
			DependentObject sec = this.DependentMasters.FindObject( master.ID );
			if ( sec != null )
			{
				this.DependentMasters.Remove( sec );
				// The master is told to drop its slave entry, which calls back into this method.
				// The entry is already gone by then, so the callback finds nothing, and removing
				// it first is what stops the two sides from calling each other again.
				master.RemoveDependentSlave( this );
				int gant = 0;
				if ( master.GANTEnd == gANTStart )
				{
					for ( int i = 0; i < DependentMasters.Count; i++ )
					{
						if ( DependentMasters[ i ].GANTEnd > gANTStart )
						{
							gant = master.GANTEnd;
						}
					}
				}
				GANTStart = gant;
			}
			return;
		}

		public void RemoveDependentSlave( IDependentSlaveGraphic slave )
		{
			// Same order as RemoveDependentMaster: the entry goes first, so the slave's call back
			// into RemoveDependentSlave finds nothing to remove.
			DependentObject sec = this.DependentSlaves.FindObject( slave.ID );
			if ( sec != null )
			{
				this.DependentSlaves.Remove( sec );
				slave.RemoveDependentMaster( this );
			}
			return;
		}

		/// <summary>
		/// Walks the master's slave chain and, when the master is also a slave, its master chain.
		/// Finding this section's ID on either chain means the link would create a cycle. The lists
		/// are copies, so the stored lists are not changed.
		/// </summary>
		public bool CanSlaveHaveMaster( IDependentMasterGraphic master )
		{
			DependentObject info = null;
			if ( master.DependentSlaves != null )
			{
				// Breadth first over the copy: each entry taken from the front adds its own slaves
				// to the back, so a chain A to B to C is visited A, B, C.
				List<DependentObject> list = master.DependentSlaves.GetRange( 0, master.DependentSlaves.Count );
				if ( list != null )
				{
					while ( list != null && list.Count > 0 )
					{
						info = list[ 0 ];
						list.RemoveAt( 0 );
						if ( info.DependentID == this.ID )
						{
							return false;
						}
						if ( info.TheObject is IDependentMasterGraphic && ( (IDependentMasterGraphic)info.TheObject ).DependentSlaves != null )
						{
							list.AddRange( ( (IDependentMasterGraphic)info.TheObject ).DependentSlaves );
						}
					}
				}
			}
			// The upward walk finds this section when it already sits among the master's own
			// masters.
			if ( ( master is IDependentSlaveGraphic ) )
			{
				IDependentSlaveGraphic slave = (IDependentSlaveGraphic)master;
				if ( slave.DependentMasters != null )
				{
					List<DependentObject> list = slave.DependentMasters.GetRange( 0, slave.DependentMasters.Count );
					if ( list != null )
					{
						while ( list != null && list.Count > 0 )
						{
							info = list[ 0 ];
							list.RemoveAt( 0 );
							if ( info.DependentID == this.ID )
							{
								return false;
							}
							if ( info.TheObject is IDependentSlaveGraphic && ( (IDependentSlaveGraphic)info.TheObject ).DependentMasters != null )
							{
								list.AddRange( ( (IDependentSlaveGraphic)info.TheObject ).DependentMasters );
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// dependentType chooses the lists and typeToRemove filters the entries by whether they
		/// point at a section.
		/// </summary>
		public void RemoveAllDependentObjects( DependentTypeEnum dependentType, TypeEnum typeToRemove )
		{
			DependentObjectList list = null;
			bool isMaster = true;
			// For Master or Both the masters come first; Slave alone starts with the slaves.
			if ( dependentType == DependentTypeEnum.Both || dependentType == DependentTypeEnum.Master )
			{
				list = dependentMasters;
				if ( list == null && dependentType == DependentTypeEnum.Both )
				{
					list = dependentSlaves;
					isMaster = false;
				}
			}
			else
			{
				list = dependentSlaves;
				isMaster = false;
			}

			// Masters are handled first and then, for Both, the slaves. When there are no masters,
			// the slave list is processed as the only list.
			while ( list != null )
			{
				for ( int i = 0; i < list.Count; i++ )
				{
					if ( typeToRemove == TypeEnum.All ||
						( typeToRemove == TypeEnum.Object && !list[ i ].ObjectTypeIsSection ) ||
						( typeToRemove == TypeEnum.Section && list[ i ].ObjectTypeIsSection ) )
					{
						if ( isMaster )
						{
							IDependentMasterGraphic master = (IDependentMasterGraphic)list[ i ].TheObject;
							RemoveDependentMaster( master );
						}
						else
						{
							IDependentSlaveGraphic slave = (IDependentSlaveGraphic)list[ i ].TheObject;
							RemoveDependentSlave( slave );
						}
						// The removal shortens the list, so the index steps back to reach the item
						// that moved into this slot.
						i--;
					}
				}
				// After the first list, Both moves on to the slaves; every other choice ends the
				// loop here.
				list = null;
				if ( dependentType == DependentTypeEnum.Both && isMaster )
				{
					list = dependentSlaves;
				}
				isMaster = false;
			}
		}

		/// <summary>
		/// Only the references are dropped. The other sections still hold their side of each link.
		/// </summary>
		public void ClearAllDependentObjects()
		{
			dependentMasters = null;
			dependentSlaves = null;
		}

		#endregion


		#region Statistics Section concerning

		/// <summary>
		/// Results come from the simulation section built for this section. Without one, each
		/// segment copies from its own. SimSection is cleared afterwards so the results are copied
		/// only once.
		/// </summary>
		public virtual void CopyStatisticsFromSimSection()
		{
			if ( this.SimSection != null )
			{
				this.HasBeenDeveloped = true;
				// Each value is assigned as the simulation section returns it; only the date
				// statistics are put into a new GraphicStatisticsList.
				this.StatisticTotalHauledKilos = this.SimSection.StatisticTotalHauledKilos;
				this.TotalActivityCyclesDone = this.SimSection.TotalActivityCyclesDone;
				this.TotalActivityCycleTimeDone = this.SimSection.TotalActivityCycleTimeDone;
				if ( this.SimSection.StatisticDateStatistics != null )
				{
					this.StatisticDateStatistics = new GraphicStatisticsList();
					this.StatisticDateStatistics.AddRange( this.SimSection.StatisticDateStatistics );
				}
				this.StatisticWaitTimesForActivities = this.SimSection.StatisticWaitTimesForActivities;
				this.StatisticTotalDoneFaces = this.SimSection.StatisticTotalDoneFaces;
				this.StartedTime = this.SimSection.StartedTime;
				this.FinishTime = this.SimSection.FinishTime;
				this.StatisticPeriodicWaitTimesForActivities = this.SimSection.StatisticPeriodicWaitTimesForActivities;
				this.StatisticPeriodicLengthDone = this.SimSection.StatisticPeriodicLengthDone;
				this.StatisticProducedKilosPerPeriod = this.SimSection.StatisticProducedKilosPerPeriod;
				this.ProductionLengthDone = this.SimSection.ProductionLengthDone;
				this.statisticsSequence = this.SimSection.StatisticsSequence;
				this.SectionDone = this.SimSection.SectionDone;
				// The name shown now is stored, so saved results keep the name they were run
				// under.
				this.OriginalName = this.description;
				if ( this.SimSection.StartDevelopmentID > 0 )
				{
					this.StatisticsDevelopmentFromStartToEnd = this.SimSection.StatisticsDevelopmentFromStartToEnd;
				}
				this.SimSection = null;
			}
			else
			{
				// A section with no simulation section of its own marks itself undeveloped and
				// lets each segment copy from its own.
				this.HasBeenDeveloped = false;
				ArrayList list = base.GetSegments();
				if ( list != null )
				{
					for ( int i = 0; i < list.Count; i++ )
					{
						( (GraphicSection)list[ i ] ).CopyStatisticsFromSimSection();
					}
				}
			}

			return;
		}

		#endregion


		#region Properties
        
		/// <summary>
		/// Sets the priority of this section alone; the UserPrio property also sets every segment.
		/// </summary>
		public void SetUserPrioWithoutChildren( int userprio )
		{
			this.m_UserPrio = userprio;
			return;
		}

		/// <summary>
		/// Each slave's GANTStart setter recomputes the start from that slave's own masters, so the
		/// value passed in only starts the recompute.
		/// </summary>
		public void NewLength( int length )
		{
			if ( dependentSlaves != null )
			{
				for ( int i = 0; i < dependentSlaves.Count; i++ )
				{
					( (IGANT)dependentSlaves[ i ].TheObject ).GANTStart = this.GANTEnd;
				}
			}
		}

		/// <summary>
		/// Only cement materials are added from the new list. Any cost entry missing from the new
		/// list is removed, whatever its type.
		/// </summary>
		public virtual void MaterialListChanged( GraphicMaterialList list )
		{
			int i = 0;
			for ( ; i < list.Count; i++ )
			{
				if ( list[ i ].Type == SyvoLia.Baseclasses.MaterialInfo.MaterialType.Cement )
				{
					// A cement entry already present by GUID keeps its local values; only new
					// cement materials are cloned in.
					if ( this.materialCosts.FindMaterial( list[ i ].GUID ) == null )
					{
						this.materialCosts.Add( list[ i ].Clone() );
					}
				}
			}
			i = 0;
			for ( ; i < this.materialCosts.Count; i++ )
			{
				if ( list.FindMaterial( this.materialCosts[ i ].GUID ) == null )
				{
					// The post-decrement keeps the index on the slot that the next item moved
					// into.
					this.materialCosts.RemoveAt( i-- );
				}
			}
			return;
		}

		private List<BaseGraphicLocation> GetObjectsOnSection()
		{
			// Asks the layout for the objects on this section and casts each one through
			// LocToBaseLoc; an object that is not a BaseGraphicLocation fails that cast.
			return DataStorage.Instance.Layout.getObjectsAt( this ).ConvertAll<BaseGraphicLocation>( LocToBaseLoc );
		}

		public void CreateStationsAtEvenIntervals( BaseGraphicLocation loc, double meterInterval )
		{
			// ConvertAll gives a new list, so removing objects from the layout does not change the
			// list being walked.
			List<BaseGraphicLocation> objects = GetObjectsOnSection();
			if ( objects != null )
			{
				for ( int i = 0; i < objects.Count; i++ )
				{
					if ( objects[ i ].AutoPlaced )
					{
						DataStorage.Instance.Layout.removeObject( objects[ i ] );
					}
				}
			}
			// Stations are placed in absolute meters along the section. The scale converts from
			// model length. Auto-placed stations from an earlier run are removed first.
			double scale = this.GetAbsoluteLength() / this.length;
			// The template location is marked as auto-placed only while the new stations are
			// created, so only the copies carry the mark.
			loc.AutoPlaced = true;
			// For example, an absolute length of 120 over a model length of 60 gives a scale of 2.
			DataStorage.Instance.Layout.CreateStationsAtEvenIntervals( this, this.GetStartpoint(), scale, loc, meterInterval );
			loc.AutoPlaced = false;
		}

		internal void ActiveFaceProfilesChanged( GraphicFaceProfileList list )
		{
			// The cycle gets the new list first, and then the section's own face profile is
			// checked against it.
			if ( this.ActivityCycle != null )
			{
				this.ActivityCycle.SetActiveFaceProfiles( list );
			}
			GraphicFaceProfile profile = list.FindProfile( FaceProfileGuid );
			// A face profile that is missing or no longer active is cleared.
			if ( profile == null || !profile.Active )
			{
				FaceProfileGuid = Guid.Empty;
			}
		}

		private static BaseGraphicLocation LocToBaseLoc( MovingObject loc )
		{
			return (BaseGraphicLocation)loc;
		}

		public ItemInfoNode ItemLink
		{
			get { return itemLink; }
			set { itemLink = value; }
		}
		
		public ActivityList ActivityCycle
		{
			get 
			{
				return this.m_ActivityCycle;
			}
			set
			{
				// The cycle is stored as a clone, so edits to the caller's list do not reach this
				// section. Every segment then gets the new activity names and a start index of 0.
				if ( value != m_ActivityCycle )
				{
					if ( value != null )
					{
						m_ActivityCycle = value.Clone( -1 );
						m_ActivityCycle.SetActiveFaceProfiles( DataStorage.Instance.ActiveFaceProfiles );
					}
					else
					{
						m_ActivityCycle = null;
					}

					ArrayList list = base.GetSegments();

					if ( list != null )
					{
						// Built once from the caller's list, so every segment shares the same
						// names array.
						string[] valAct = CreateActivityTypeList( value );
						for ( int i = 0; i < list.Count; i++ )
						{
							if ( ( (GraphicSection)list[i] ).StartInfo != null )
							{
								( (GraphicSection)list[i] ).StartInfo.ActivityIndex = 0;
							}
							if ( value != null )
							{
								( (GraphicSection)list[i] ).ValidActivities = valAct;
							}
							else
							{
								( (GraphicSection)list[i] ).ValidActivities = null;
							}
						}
					}
				}
			}
		}

		public DateTime StartDate
		{
			get { return m_StartDate; }
			set { 
				// Only the date is kept. For example, 14:30:15 has 14.504 hours taken off, which
				// gives midnight of the same day.
				TimeSpan timeSpan = new TimeSpan( value.Hour, value.Minute, value.Second );
				m_StartDate = value.AddHours( -timeSpan.TotalHours );
			}
		}

		public DateTime EndDate
		{
			get { return m_EndDate; }
			set { 
				TimeSpan timeSpan = new TimeSpan( value.Hour, value.Minute, value.Second );
				m_EndDate = value.AddHours( -timeSpan.TotalHours );
			}
		}

		/// <summary>
		/// No range check; SegmentAt and the loaders set it directly.
		/// </summary>
		public double MetersDone
		{
			get { return m_MetersDone; }
			set { m_MetersDone = value; }
		}

		public Guid RockPropertyGUID
		{
			get { 
				return rockPropertyGUID; 
			}
			set {
				rockPropertyGUID = value;
			}
		}

		public int UserPrio
		{
			get { return this.m_UserPrio; }
			// The priority is passed down to every segment. SetUserPrioWithoutChildren sets only
			// this section.
			set { this.m_UserPrio = value;
			
				ArrayList list = base.GetSegments();

				if ( list != null )
				{
					for ( int i = 0; i < list.Count; i++ )
					{
						( (GraphicSection)list[ i ] ).UserPrio = value;
					}
				}
			}
		}

		public int Area
		{
			get { return this.m_Area; }
			set { this.m_Area = value; }
		}

		public double RollingResistance
		{
			get { return this.mRollingResistance; }
			set 
			{ 
				// Values from 0 to 99 are accepted. Anything outside that range throws and the old
				// value stays.
				if ( value < 0 || value > 99 )
				{
					throw new Exception( String.Format( "Rolling resistance out of range! Must be between 0 and {0}", 99 ) );
				}
				this.mRollingResistance = value; 
			}
		}

		public double SpeedLimitUpAndFlat
		{
			get { return this.mSpeedLimitUpAndFlat; }
			set { 
				// Zero is accepted; only negative values throw.
				if ( value < 0 )
				{
					throw new Exception( String.Format( "Speed limit out of range! Must be above 0!" ) );
				}
				this.mSpeedLimitUpAndFlat = value; 
			}
		}

		public double SpeedLimitDown
		{
			get { return this.mSpeedLimitDown; }
			set { 
				if ( value < 0 )
				{
					throw new Exception( String.Format( "Speed limit out of range! Must be above 0!" ) );
				}
				this.mSpeedLimitDown = value; 
			}
		}

		public GraphicMaterialList MaterialCosts
		{
			get { return this.materialCosts; }
		}

		public double ProductionDistanceDiff
		{
			get
			{
				return productionDistanceDiff;
			}
			set
			{
				// The difference must lie between -length and 0. For example, with a length of 40
				// it must be in [-40, 0].
				if ( value > 0 || value < -this.length )
					throw new Exception( "Production distance difference cannot be set outside bounds of the section length!" );
				// When meters done matched the old production distance (compared to 2 decimals),
				// it moves with the new distance, so a finished section stays finished.
				if ( this.m_MetersDone > 0 && Math.Round( this.length + productionDistanceDiff, 2 ) == Math.Round( m_MetersDone, 2 ) )
					this.m_MetersDone = this.length + value;
				// The test above uses the old difference, so this store must come after it. With a
				// length of 40, an old difference of -5 and 35 meters done, setting -10 moves
				// meters done to 30.
				productionDistanceDiff = value;
			}
		}

		public override double length
		{
			get
			{
				return base.length;
			}
			set
			{
				// An equal value changes nothing and moves no slaves.
				if ( base.length != value )
				{
					base.length = value;
                    // The section can become shorter than the negative difference. For example,
                    // shortening to 3 with a difference of -5 resets the difference to 0.
                    // Dependent slaves then move to the new end.
                    if (base.length + productionDistanceDiff < 0)
                        productionDistanceDiff = 0;
					if ( dependentSlaves != null )
					{
						for ( int i = 0; i < dependentSlaves.Count; i++ )
						{
							( (IGANT)dependentSlaves[ i ].TheObject ).GANTStart = this.GANTEnd;
						}
					}
				}
			}
		}
		
		public bool IsSubSection
		{
			get
			{
				return this.SubSection;
			}
		}

        public double MaxDrillLength
        {
            get
            {
                return maxDrillLength;
            }
            set
            {
                if ( value >= 0.0 )
                {
                    maxDrillLength = value;
                }
                else
                    throw new Exception( "Max drill length must be 0 or above!" );
            }
        }

		/// <summary>
		/// Returns the live list, or null before the first link; changes made through it skip the
		/// pairing with the other side.
		/// </summary>
		public DependentObjectList DependentMasters
		{
			get { return this.dependentMasters; }
		}

		public DependentObjectList DependentSlaves
		{
			get { return this.dependentSlaves; }
		}

		public SyvoLia.Baseclasses.SequenceStatistic StatisticsSequence
		{
			get { return statisticsSequence; }
			set { statisticsSequence = value; }
		}
		
		/// <summary>
		/// With a length of 50 and a difference of -5 this is 45, the point where CreateSimSection
		/// treats development as finished.
		/// </summary>
		public double ProductionDistance
		{
			get { return this.length + productionDistanceDiff; }
		}

		/// <summary>
		/// The assigned value is not stored. A change starts a recompute that sets the start to the
		/// latest end among the masters (0 when there are none). The new end is passed on to the
		/// slaves, and the start is copied to the segments.
		/// </summary>
		public int GANTStart
		{
			get { return gANTStart; }
			set
			{
				// An assignment equal to the stored start does nothing, even when the masters have
				// changed since.
				if ( gANTStart != value )
				{
					int start = 0;
					if ( DependentMasters != null )
					{
						for ( int i = 0; i < DependentMasters.Count; i++ )
						{
							// Masters with no object behind them are left out of the maximum.
							if ( DependentMasters[ i ].TheObject != null )
							{
								if ( DependentMasters[ i ].GANTEnd > start )
								{
									start = DependentMasters[ i ].GANTEnd;
								}
							}
						}
					}
					// Slaves are moved only when the recomputed start differs from the stored one;
					// the segments below are updated whenever the assigned value differed.
					if ( start != gANTStart )
					{
						gANTStart = start;
						if ( dependentSlaves != null )
						{
							for ( int i = 0; i < dependentSlaves.Count; i++ )
							{
								// Dead slave entries are pruned on the way. The post-decrement
								// keeps the loop on the next entry.
								if ( dependentSlaves[ i ].TheObject == null )
									dependentSlaves.RemoveAt( i-- );
								else
									( (IGANT)dependentSlaves[ i ].TheObject ).GANTStart = this.GANTEnd;
							}
						}
					}
					if ( this.SegmentCount > 0 )
					{
						List<GraphicSection> list = this.GetSegments();
						for ( int i = 0; i < list.Count; i++ )
						{
							// The field is written directly, so segments neither recompute from
							// their own masters nor move their slaves.
							list[ i ].gANTStart = this.gANTStart;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The end is rounded up to a whole unit. For example, a start of 10, a length of 25.4 and
		/// a difference of -5 give 30.4, which becomes 31.
		/// </summary>
		public int GANTEnd
		{
			get
			{
				// The % 1 test finds a whole number; any fraction, however small, adds a whole
				// unit, so 30.01 becomes 31.
				if ( ( gANTStart + this.length + productionDistanceDiff ) % 1 == 0 )
				{
					return (int)( gANTStart + this.length + productionDistanceDiff );
				}
				else
				{
					return (int)( gANTStart + this.length + productionDistanceDiff + 1 );
				}
			}
		}
		
		/// <summary>
		/// No check against the defined profiles on set; ActiveFaceProfilesChanged clears the value
		/// later when its profile is gone or inactive.
		/// </summary>
		public Guid FaceProfileGuid
		{
			get { return faceProfileGuid; }
			set { faceProfileGuid = value; }
		}

		#endregion


		/// <summary>
		/// A new typed list; adding or removing entries in it does not change the section's own
		/// segments.
		/// </summary>
		public List<GraphicSection> GetSegments()
		{
			ArrayList list = base.GetSegments();
			List< GraphicSection > sections = new List<GraphicSection>( list.Count );
			for ( int i = 0; i < list.Count; i++ )
			{
				sections.Add( (GraphicSection)list[ i ] );
			}
			return sections;
		}

        #region IDependentMasterGraphic Members

        /// <summary>
        /// Both interfaces give the same section ID, so a link is found by ID from either side.
        /// </summary>
        int IDependentMasterGraphic.ID
        {
            get { return this.ID; }
        }

        #endregion

        #region IDependentSlaveGraphic Members

        int IDependentSlaveGraphic.ID
        {
            get { return this.ID; }
        }

        #endregion

		/// <summary>
		/// The base data comes first, and DeserializeOwnedData reads in that same order.
		/// </summary>
		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			base.SerializeOwnedData( writer, context );
            this.Serialize(writer, context);
		}

		/// <summary>
		/// Must read the base data before this section's data, the order SerializeOwnedData wrote
		/// it.
		/// </summary>
		public override void DeserializeOwnedData( SerializationReader reader, object context )
		{
			base.DeserializeOwnedData( reader, context );
            this.Deserialize(reader, context);
		}
        
        private void Serialize(SerializationWriter writer, object context)
        {
            // Any exception ends writing partway and is only printed, so the stream can hold part
            // of a section.
            try
            {
				// Store this section version
				// 
				writer.WriteOptimized( (short)14 );
                
                // The bit positions come from the static mask chain, so the order of these
                // assignments does not matter, but the chain order must not change.
                // OutputDataListsEmptyFlag is true when there is no output. It is keyed on
                // StatisticProducedKilosPerPeriod alone, so the other statistics are written only
                // when that list exists.
                BitVector32 flags = new BitVector32();
                flags[IsSubSectionFlag] = base.SubSection;
                flags[DevelopmentSectionFlag] = this.DevelopmentSection;
                flags[HasBeenDevelopedFlag] = this.HasBeenDeveloped;
                flags[UseStartDateFlag] = this.UseStartdate;
                flags[UseEndDateFlag] = this.UseEnddate;
                flags[DoubleLanesFlag] = this.DoubleLanes;
                flags[AllowMeetingsBetweenVehiclesFlag] = this.AllowMeetingsBetweenVehicles;
                flags[MustHaveActivityCycleFlag] = this.MustHaveActivityCycle;
                flags[SectionDoneFlag] = this.SectionDone;
                flags[CanBeUsedForTransportFlag] = this.CanBeUsedForTransport;
                flags[OutputDataListsEmptyFlag] = this.StatisticProducedKilosPerPeriod == null;
                flags[UseUserGradeFlag] = this.UseUserGrade;
                flags[LoadingIsDoneAtFaceFlag] = this.LoadingIsDoneAtFace;
                flags[EnableForWorkFlag] = this.EnableForWork;
                flags[MineralAmountsExistFlag] = this.MineralAmounts != null;
                flags[StatisticPeriodicWaitTimeStatExistFlag] = this.StatisticPeriodicWaitTimesForActivities != null;
                flags[StatisticPeriodicLengthDoneExistFlag] = this.StatisticPeriodicLengthDone != null;
                flags[StatisticSequenceExistFlag] = this.statisticsSequence != null;
                flags[StartStateExistFlag] = this.StartInfo != null && StartInfo.IsEmpty == false;
                flags[PlannedNonAvailablePeriodsExistFlag] = PlannedPeriodsNotAvailable != null;
                writer.Write(flags);
                
				// Written as its integer value, ahead of productionDistanceDiff, where readers
				// from version 6 on expect it.
				writer.WriteOptimized((int)TransportDirection);
                writer.Write( this.productionDistanceDiff );
                writer.WriteOptimized(this.m_UserPrio);
                writer.WriteOptimized(this.m_Area);

                
                // Segments and parents write different fields after this point; IsSubSectionFlag
                // in the header tells the reader which set follows.
                if (this.SubSection)
                {
                    // No separate start index is written; StartInfo carries the index when it is
                    // present.
                    writer.Write(this.m_MetersDone);
                    writer.Write(this.ValidActivities);
                    writer.Write(this.OriginalName);

                    // Written only when the flag is set. The reader checks the same flag, so the
                    // flag and the data must always agree.
                    if (flags[StartStateExistFlag])
                    {
                        StartInfo.SerializeOwnedData(writer, context);
                    }

                    if (flags[PlannedNonAvailablePeriodsExistFlag])
                    {
                        writer.Write(PlannedPeriodsNotAvailable);
                    }
                    
                    // The writer checks this same setting and flag, so data written with the
                    // setting off contains no statistics block.
                    if (GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag])
                    {
                        // The first dimension is assumed to have exactly two rows: row 0 and row 1
                        // are written for each column. The column count is written first so the
                        // reader can size the array.
                        int length = this.StatisticTotalHauledKilos.GetLength(1);
                        writer.WriteOptimized(length);
                        for (int i = 0; i < length; i++)
                        {
                            writer.WriteOptimized(this.StatisticTotalHauledKilos[0, i]);
                            writer.WriteOptimized(this.StatisticTotalHauledKilos[1, i]);
                        }
                        writer.WriteOptimized(this.TotalActivityCyclesDone);
                        writer.Write(this.TotalActivityCycleTimeDone);
                        writer.WriteObject(this.StatisticDateStatistics);
                        writer.WriteObject(this.StatisticWaitTimesForActivities);
                        writer.WriteOptimized(this.StatisticTotalDoneFaces);
                        writer.Write<long[]>(this.StatisticProducedKilosPerPeriod);
                        // These optional lists are written only when non-null. The reader relies
                        // on the matching exist flags set above to know whether each one is
                        // present.
                        if (this.StatisticPeriodicWaitTimesForActivities != null)
                        {
                            writer.Write<SyvoLia.Baseclasses.InfoList>(this.StatisticPeriodicWaitTimesForActivities);
                        }
                        if (this.StatisticPeriodicLengthDone != null)
                        {
                            writer.Write<SyvoLia.Baseclasses.ValueInfo>(this.StatisticPeriodicLengthDone);
                        }
                        writer.Write(this.StartedTime);
                        writer.Write(this.FinishTime);
                        if (this.statisticsSequence != null)
                        {
                            writer.WriteObject(this.statisticsSequence);
                        }
                        writer.Write(this.ProductionLengthDone);
                    }
                }
                else
                {
                    // The reader for versions 13 and 14 reads these in exactly this order, from
                    // the face profile GUID to the mineral amounts.
                    writer.Write(this.faceProfileGuid);

                    writer.WriteObject(this.m_ActivityCycle);
                    writer.Write(this.StartDate);
                    writer.Write(this.EndDate);
                    writer.Write(this.rockPropertyGUID);
                    writer.Write(this.mRollingResistance);
                    writer.Write(this.mSpeedLimitUpAndFlat);
                    writer.Write(this.mSpeedLimitDown);

                    writer.WriteObject(this.materialCosts);
                    writer.Write(this.maxDrillLength);
                    writer.WriteTypedArray(this.CementData);
                    // Written as a full integer and read back with ReadInt32, unlike the optimized
                    // integers in the header.
                    writer.Write(this.StartDelayInSeconds);
                    writer.Write(this.gANTStart);
                    writer.WriteObject(this.DependentMasters);
                    writer.WriteObject(this.DependentSlaves);
                    
                    // Written even when UseUserGrade is off, because the reader always reads it.
                    writer.Write(this.UserGrade);
                    // Guarded in the same way as MineralAmountsExistFlag, so the reader knows
                    // whether to read this object.
                    if ( MineralAmounts != null )
                        writer.WriteObject(this.MineralAmounts);

                }
            }
            catch (Exception e)
            {                
                Console.WriteLine(e.Message);
            }
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            // Each case reads fields in exactly the order the matching writer version wrote them.
            // One read out of place shifts every later value. An unknown version matches no case,
            // so the section section keeps its default field values.
            short version = reader.ReadOptimizedInt16();

            switch (version)
            {
                // Version 1 stores a separate start index and meters done for segments and integer
                // profile IDs for parents.
                case 1:
                    {
                        BitVector32 flags;
                        // Get the databse header
                        flags = reader.ReadBitVector32();
                        // The subsection state comes from the flags here, not from the base
                        // property.
                        bool subSection = flags[IsSubSectionFlag];
                        this.DevelopmentSection = flags[DevelopmentSectionFlag];
                        // Version 1 has no area ahead of the split; parents read it further down
                        // and segments keep the default of 1.
                        this.productionDistanceDiff = reader.ReadDouble();
                        this.m_UserPrio = reader.ReadOptimizedInt32();
                        
                        if (subSection)
                        {
                            int startIndex = reader.ReadOptimizedInt32();
                            if (startIndex > 0)
                            {
                                if (StartInfo == null)
                                {
                                    StartInfo = new SyvoLia.Baseclasses.StartState();
                                }
                                StartInfo.ActivityIndex = startIndex;
                            }
                            this.m_MetersDone = reader.ReadDouble();
                            
                            this.ValidActivities = reader.ReadStringArray();
                            this.OriginalName = reader.ReadString();
                            this.HasBeenDeveloped = flags[HasBeenDevelopedFlag];
                            if (GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag])
                            {
                                // This version stored exactly two hauled columns, so the array
                                // gets three columns and the third stays zero. From version 5 the
                                // column count is written first.
                                this.StatisticTotalHauledKilos = new long[2, 3];
                                this.StatisticTotalHauledKilos[0, 0] = reader.ReadOptimizedInt64();
                                this.StatisticTotalHauledKilos[0, 1] = reader.ReadOptimizedInt64();
                                this.StatisticTotalHauledKilos[1, 0] = reader.ReadOptimizedInt64();
                                this.StatisticTotalHauledKilos[1, 1] = reader.ReadOptimizedInt64();
                                this.TotalActivityCyclesDone = reader.ReadOptimizedInt32();
                                this.TotalActivityCycleTimeDone = reader.ReadDouble();

                                SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
                                if (dtStats != null)
                                {
                                    this.StatisticDateStatistics = new GraphicStatisticsList();
                                    this.StatisticDateStatistics.AddRange(dtStats);
                                }
                                this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)reader.ReadObject();
                                this.StatisticTotalDoneFaces = reader.ReadOptimizedInt32();

                                this.StatisticProducedKilosPerPeriod = reader.ReadList<long[]>();
                                // This list is still present in the stream for this version but is
                                // no longer used. It is read only to move past it.
                                reader.ReadList<double>();
                                this.StatisticPeriodicWaitTimesForActivities = reader.ReadList<SyvoLia.Baseclasses.InfoList>();
                                
                                // Before version 12, periodic length done was stored as one double
                                // per period. Zeros are dropped and the list index becomes the
                                // period. For example, [0, 3.5, 0, 2] becomes (1, 3.5) and (3, 2).
                                // A list of all zeros leaves the field null rather than empty.
                                List<double> values = reader.ReadList<double>(); 
                                if (values != null)
                                {
                                    this.StatisticPeriodicLengthDone = new List<SyvoLia.Baseclasses.ValueInfo>();
                                    for (int i = 0; i < values.Count; i++)
                                    {
                                        if (values[i] != 0.0)
                                        {
                                            SyvoLia.Baseclasses.ValueInfo info = new SyvoLia.Baseclasses.ValueInfo(i, values[i]);
                                            this.StatisticPeriodicLengthDone.Add(info);
                                        }
                                    }
                                    if (this.StatisticPeriodicLengthDone.Count == 0)
                                    {
                                        this.StatisticPeriodicLengthDone = null;
                                    }
                                }
                                // This integer is read only to keep the stream aligned. Versions
                                // from 9 on no longer write it; see the version < 9 check in the
                                // later case.
                                reader.ReadOptimizedInt32();
                                this.StartedTime = reader.ReadDouble();
                                this.FinishTime = reader.ReadDouble();
                                
                                this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)reader.ReadObject();
                                this.ProductionLengthDone = reader.ReadDouble();
                                this.SectionDone = flags[SectionDoneFlag];
                            }
                        }
                        else
                        {
                            // The ID is turned into a GUID through the defined profiles; an ID
                            // with no match leaves the GUID empty.
                            int faceProfileId = reader.ReadInt32();
                            int index;
                            GraphicFaceProfile faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile(faceProfileId, out index);
                            if (faceProfile != null)
                            {
                                this.faceProfileGuid = faceProfile.GUID;
                            }
                            this.m_ActivityCycle = (ActivityList)reader.ReadObject();
                            this.UseStartdate = flags[UseStartDateFlag];
                            this.StartDate = reader.ReadDateTime();
                            this.UseEnddate = flags[UseEndDateFlag];
                            this.EndDate = reader.ReadDateTime();
                            
                            faceProfileId = reader.ReadInt32();
                            GraphicRockProfile rockProfile = 
                                (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile(faceProfileId);
                            if (rockProfile != null)
                            {
                                this.rockPropertyGUID = rockProfile.GUID;
                            }
                            this.m_Area = reader.ReadOptimizedInt32();
                            this.mRollingResistance = reader.ReadDouble();
                            this.mSpeedLimitUpAndFlat = reader.ReadDouble();
                            this.mSpeedLimitDown = reader.ReadDouble();
                            this.DoubleLanes = flags[DoubleLanesFlag];
                            this.AllowMeetingsBetweenVehicles = flags[AllowMeetingsBetweenVehiclesFlag];
                            this.materialCosts = (GraphicMaterialList)reader.ReadObject();
                            
                            this.MustHaveActivityCycle = flags[MustHaveActivityCycleFlag];
                            this.maxDrillLength = reader.ReadDouble();
                            this.CementData = (GraphicCementInfo[])reader.ReadTypedArray();
                            this.StartDelayInSeconds = reader.ReadInt32();
                            this.CanBeUsedForTransport = flags[CanBeUsedForTransportFlag];
                            // Stored in the field directly, so loading neither starts the
                            // recompute nor moves slaves.
                            this.gANTStart = reader.ReadInt32();
                            this.dependentMasters = (DependentObjectList)reader.ReadObject();
                            this.dependentSlaves = (DependentObjectList)reader.ReadObject();
                        }
                    }
                    break;
                // Version 2 moves the area ahead of the split, so both kinds of section read it
                // there.
                case 2:
					{
						BitVector32 flags;
						// Get the databse header
						flags = reader.ReadBitVector32();
						bool subSection = flags[IsSubSectionFlag];
						this.DevelopmentSection = flags[DevelopmentSectionFlag];
						this.productionDistanceDiff = reader.ReadDouble();
						this.m_UserPrio = reader.ReadOptimizedInt32();
						this.m_Area = reader.ReadOptimizedInt32();
						if ( subSection )
						{
							int startIndex = reader.ReadOptimizedInt32();
							if ( startIndex > 0 )
							{
								if ( StartInfo == null )
								{
									StartInfo = new SyvoLia.Baseclasses.StartState();
								}
								StartInfo.ActivityIndex = startIndex;
							}
							this.m_MetersDone = reader.ReadDouble();
							
							this.ValidActivities = reader.ReadStringArray();
							this.OriginalName = reader.ReadString();
							this.HasBeenDeveloped = flags[HasBeenDevelopedFlag];
							if ( GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag] )
							{
								this.StatisticTotalHauledKilos = new long[2, 3];
								this.StatisticTotalHauledKilos[ 0, 0 ] = reader.ReadOptimizedInt64();
								this.StatisticTotalHauledKilos[ 0, 1 ] = reader.ReadOptimizedInt64();
								this.StatisticTotalHauledKilos[ 1, 0 ] = reader.ReadOptimizedInt64();
								this.StatisticTotalHauledKilos[ 1, 1 ] = reader.ReadOptimizedInt64();
								this.TotalActivityCyclesDone = reader.ReadOptimizedInt32();
								this.TotalActivityCycleTimeDone = reader.ReadDouble();

								SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
								if ( dtStats != null )
								{
									this.StatisticDateStatistics = new GraphicStatisticsList();
									this.StatisticDateStatistics.AddRange( dtStats );
								}
								this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)reader.ReadObject();
								this.StatisticTotalDoneFaces = reader.ReadOptimizedInt32();

								this.StatisticProducedKilosPerPeriod = reader.ReadList<long[]>();
								reader.ReadList<double>();
								this.StatisticPeriodicWaitTimesForActivities = reader.ReadList<SyvoLia.Baseclasses.InfoList>();
								
								List<double> values = reader.ReadList<double>();
								if ( values != null )
								{
									this.StatisticPeriodicLengthDone = new List< SyvoLia.Baseclasses.ValueInfo >();
									for ( int i = 0; i < values.Count; i++ )
									{
										if ( values[ i ] != 0.0 )
										{
											SyvoLia.Baseclasses.ValueInfo info = new SyvoLia.Baseclasses.ValueInfo( i, values[ i ] );
											this.StatisticPeriodicLengthDone.Add( info );
										}
									}
									if ( this.StatisticPeriodicLengthDone.Count == 0 )
									{
										this.StatisticPeriodicLengthDone = null;
									}
								}
								reader.ReadOptimizedInt32();
								this.StartedTime = reader.ReadDouble();
								this.FinishTime = reader.ReadDouble();

								this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)reader.ReadObject();
								this.ProductionLengthDone = reader.ReadDouble();
								this.SectionDone = flags[SectionDoneFlag];
							}
						}
						else
						{
							int faceProfileId = reader.ReadInt32();
							int index;
							GraphicFaceProfile faceProfile = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile( faceProfileId, out index );
							if ( faceProfile != null )
							{
								this.faceProfileGuid = faceProfile.GUID;
							}
							this.m_ActivityCycle = (ActivityList)reader.ReadObject();
							this.UseStartdate = flags[UseStartDateFlag];
							this.StartDate = reader.ReadDateTime();
							this.UseEnddate = flags[UseEndDateFlag];
							this.EndDate = reader.ReadDateTime();
							faceProfileId = reader.ReadInt32();
							GraphicRockProfile rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileId );
							if ( rockProfile != null )
							{
								this.rockPropertyGUID = rockProfile.GUID;
							}
							this.mRollingResistance = reader.ReadDouble();
							this.mSpeedLimitUpAndFlat = reader.ReadDouble();
							this.mSpeedLimitDown = reader.ReadDouble();
							this.DoubleLanes = flags[DoubleLanesFlag];
							this.AllowMeetingsBetweenVehicles = flags[AllowMeetingsBetweenVehiclesFlag];
							this.materialCosts = (GraphicMaterialList)reader.ReadObject();
							
							this.MustHaveActivityCycle = flags[MustHaveActivityCycleFlag];
							this.maxDrillLength = reader.ReadDouble();
							this.CementData = (GraphicCementInfo[])reader.ReadTypedArray();
							this.StartDelayInSeconds = reader.ReadInt32();
							this.CanBeUsedForTransport = flags[CanBeUsedForTransportFlag];
							this.gANTStart = reader.ReadInt32();
							this.dependentMasters = (DependentObjectList)reader.ReadObject();
							this.dependentSlaves = (DependentObjectList)reader.ReadObject();
						}
					}
                    break;
                // Versions 3 and 4 store the face profile as a GUID; they differ only in how the
                // rock profile is stored.
                case 3:
                case 4:
					{
						BitVector32 flags;
						// Get the databse header
						flags = reader.ReadBitVector32();
						bool subSection = flags[IsSubSectionFlag];
						this.DevelopmentSection = flags[DevelopmentSectionFlag];
						this.productionDistanceDiff = reader.ReadDouble();
						this.m_UserPrio = reader.ReadOptimizedInt32();
						this.m_Area = reader.ReadOptimizedInt32();
						if ( subSection )
						{
							int startIndex = reader.ReadOptimizedInt32();
							if ( startIndex > 0 )
							{
								if ( StartInfo == null )
								{
									StartInfo = new SyvoLia.Baseclasses.StartState();
								}
								StartInfo.ActivityIndex = startIndex;
							}
							this.m_MetersDone = reader.ReadDouble();
							
							this.ValidActivities = reader.ReadStringArray();
							this.OriginalName = reader.ReadString();
							this.HasBeenDeveloped = flags[HasBeenDevelopedFlag];
							if ( GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag] )
							{
								this.StatisticTotalHauledKilos = new long[2, 3];
								this.StatisticTotalHauledKilos[ 0, 0 ] = reader.ReadOptimizedInt64();
								this.StatisticTotalHauledKilos[ 0, 1 ] = reader.ReadOptimizedInt64();
								this.StatisticTotalHauledKilos[ 1, 0 ] = reader.ReadOptimizedInt64();
								this.StatisticTotalHauledKilos[ 1, 1 ] = reader.ReadOptimizedInt64();
								this.TotalActivityCyclesDone = reader.ReadOptimizedInt32();
								this.TotalActivityCycleTimeDone = reader.ReadDouble();

								SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
								if ( dtStats != null )
								{
									this.StatisticDateStatistics = new GraphicStatisticsList();
									this.StatisticDateStatistics.AddRange( dtStats );
								}
								this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)reader.ReadObject();
								this.StatisticTotalDoneFaces = reader.ReadOptimizedInt32();

								this.StatisticProducedKilosPerPeriod = reader.ReadList<long[]>();
								reader.ReadList<double>();
								this.StatisticPeriodicWaitTimesForActivities = reader.ReadList<SyvoLia.Baseclasses.InfoList>();

								List<double> values = reader.ReadList<double>();
								if ( values != null )
								{
									this.StatisticPeriodicLengthDone = new List< SyvoLia.Baseclasses.ValueInfo >();
									for ( int i = 0; i < values.Count; i++ )
									{
										if ( values[ i ] != 0.0 )
										{
											SyvoLia.Baseclasses.ValueInfo info = new SyvoLia.Baseclasses.ValueInfo( i, values[ i ] );
											this.StatisticPeriodicLengthDone.Add( info );
										}
									}
									if ( this.StatisticPeriodicLengthDone.Count == 0 )
									{
										this.StatisticPeriodicLengthDone = null;
									}
								}
								reader.ReadOptimizedInt32();
								this.StartedTime = reader.ReadDouble();
								this.FinishTime = reader.ReadDouble();

								this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)reader.ReadObject();
								this.ProductionLengthDone = reader.ReadDouble();
								this.SectionDone = flags[SectionDoneFlag];
							}
						}
						else
						{
							this.faceProfileGuid = reader.ReadGuid();

							this.m_ActivityCycle = (ActivityList)reader.ReadObject();
							this.UseStartdate = flags[UseStartDateFlag];
							this.StartDate = (DateTime)reader.ReadDateTime();
							this.UseEnddate = flags[UseEndDateFlag];
							this.EndDate = reader.ReadDateTime();

							// Version 3 stored the rock profile as an integer ID, which is
							// resolved to a GUID through the defined profiles. From version 4 the
							// GUID is stored directly. An ID that no longer resolves leaves
							// rockPropertyGUID unchanged.
							if ( version == 3 )
							{
								int faceProfileId = reader.ReadInt32();
								GraphicRockProfile rockProfile = (GraphicRockProfile)DataStorage.Instance.DefinedRockProfiles.FindProfile( faceProfileId );
								if ( rockProfile != null )
								{
									this.rockPropertyGUID = rockProfile.GUID;
								}
							}
							else
							{
								this.rockPropertyGUID = reader.ReadGuid();
							}

							this.mRollingResistance = reader.ReadDouble();
							this.mSpeedLimitUpAndFlat = reader.ReadDouble();
							this.mSpeedLimitDown = reader.ReadDouble();
							this.DoubleLanes = flags[DoubleLanesFlag];
							this.AllowMeetingsBetweenVehicles = flags[AllowMeetingsBetweenVehiclesFlag];
							this.materialCosts = (GraphicMaterialList)reader.ReadObject();
							
							this.MustHaveActivityCycle = flags[MustHaveActivityCycleFlag];
							this.maxDrillLength = reader.ReadDouble();
							this.CementData = (GraphicCementInfo[])reader.ReadTypedArray();
							this.StartDelayInSeconds = reader.ReadInt32();
							this.CanBeUsedForTransport = flags[CanBeUsedForTransportFlag];
							this.gANTStart = reader.ReadInt32();
							this.dependentMasters = (DependentObjectList)reader.ReadObject();
							this.dependentSlaves = (DependentObjectList)reader.ReadObject();
						}
					}
                    break;
                // Versions 5 to 11 share one reader, and the version checks inside add the fields
                // each later version brought in.
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                    {
                        BitVector32 flags;
                        // Get the databse header
                        flags = reader.ReadBitVector32();
                        bool subSection = flags[IsSubSectionFlag];
                        this.DevelopmentSection = flags[DevelopmentSectionFlag];
                        // The transport direction entered the format at version 6, ahead of
                        // productionDistanceDiff. Older streams lack it, so TransportDirection
                        // keeps its field default.
                        if (version >= 6)
                        {
                            TransportDirection = (SyvoLia.Baseclasses.DirectionEnum)reader.ReadOptimizedInt32();
                        }
                        this.productionDistanceDiff = reader.ReadDouble();
                        this.m_UserPrio = reader.ReadOptimizedInt32();
                        this.m_Area = reader.ReadOptimizedInt32();

                        if (subSection)
                        {
                            int startIndex = reader.ReadOptimizedInt32();
                            if (startIndex > 0)
                            {
                                if (StartInfo == null)
                                {
                                    StartInfo = new SyvoLia.Baseclasses.StartState();
                                }
                                StartInfo.ActivityIndex = startIndex;
                            }
                            this.m_MetersDone = reader.ReadDouble();

                            this.ValidActivities = reader.ReadStringArray();
                            this.OriginalName = reader.ReadString();
							this.HasBeenDeveloped = flags[HasBeenDevelopedFlag];
                            // Version 8 added the current activity progress. A stored zero leaves
                            // StartInfo as it is, so a zero alone never creates a StartState.
                            if ( version >= 8 )
                            {
                                short progress = reader.ReadOptimizedInt16();
                                if ( progress != 0 )
                                {
                                    if ( StartInfo == null )
                                    {
                                        StartInfo = new SyvoLia.Baseclasses.StartState();
                                    }
                                    StartInfo.ActivityProgress = progress;
                                }
                            }
                            // EnableForWork is taken from the flags only from version 10. Older
                            // data keeps the field default of true.
                            if ( version >= 10 )
                            {
                                EnableForWork = flags[EnableForWorkFlag];
                            }
                            // From version 5 the stream gives the number of hauled columns, and
                            // the array is sized from it.
                            if ( GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag] )
                            {
                                int count = reader.ReadOptimizedInt32();
                                this.StatisticTotalHauledKilos = new long[ 2, count ];
                                for ( int i = 0; i < count; i++ )
                                {
                                    this.StatisticTotalHauledKilos[ 0, i ] = reader.ReadOptimizedInt64();
                                    this.StatisticTotalHauledKilos[ 1, i ] = reader.ReadOptimizedInt64();
                                }
                                this.TotalActivityCyclesDone = reader.ReadOptimizedInt32();
                                this.TotalActivityCycleTimeDone = reader.ReadDouble();

                                SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
                                if ( dtStats != null )
                                {
                                    this.StatisticDateStatistics = new GraphicStatisticsList();
                                    this.StatisticDateStatistics.AddRange( dtStats );
                                }
                                this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)reader.ReadObject();
                                this.StatisticTotalDoneFaces = reader.ReadOptimizedInt32();

                                this.StatisticProducedKilosPerPeriod = reader.ReadList<long[]>();
                                // From version 5 these optional parts are present only when their
                                // exist flag was set by the writer, so the flag decides whether to
                                // read.
                                if ( flags[ StatisticPeriodicWaitTimeStatExistFlag ] )
                                {
                                    this.StatisticPeriodicWaitTimesForActivities = reader.ReadList<SyvoLia.Baseclasses.InfoList>();
                                }
                                if ( flags[ StatisticPeriodicLengthDoneExistFlag ] )
                                {
                                    List<double> values = reader.ReadList<double>();
                                    if ( values != null )
                                    {
                                        this.StatisticPeriodicLengthDone = new List< SyvoLia.Baseclasses.ValueInfo >();
                                        for ( int i = 0; i < values.Count; i++ )
                                        {
                                            if ( values[ i ] != 0.0 )
                                            {
                                                SyvoLia.Baseclasses.ValueInfo info = new SyvoLia.Baseclasses.ValueInfo( i, values[ i ] );
                                                this.StatisticPeriodicLengthDone.Add( info );
                                            }
                                        }
                                        if ( this.StatisticPeriodicLengthDone.Count == 0 )
                                        {
                                            this.StatisticPeriodicLengthDone = null;
                                        }
                                    }
                                }
                                if ( version < 9 )
                                    reader.ReadOptimizedInt32();
                                this.StartedTime = reader.ReadDouble();
                                this.FinishTime = reader.ReadDouble();
                                if ( flags[ StatisticSequenceExistFlag ] )
                                {
                                    this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)reader.ReadObject();
                                }
                                this.ProductionLengthDone = reader.ReadDouble();
                                this.SectionDone = flags[ SectionDoneFlag ];
                            }
                        }
                        else
                        {
                            this.faceProfileGuid = reader.ReadGuid();

                            this.m_ActivityCycle = (ActivityList)reader.ReadObject();
                            this.UseStartdate = flags[UseStartDateFlag];
                            this.StartDate = (DateTime)reader.ReadDateTime();
                            this.UseEnddate = flags[UseEndDateFlag];
                            this.EndDate = reader.ReadDateTime();

                            this.rockPropertyGUID = reader.ReadGuid();

                            this.mRollingResistance = reader.ReadDouble();
                            this.mSpeedLimitUpAndFlat = reader.ReadDouble();
                            this.mSpeedLimitDown = reader.ReadDouble();
                            this.DoubleLanes = flags[DoubleLanesFlag];
                            this.AllowMeetingsBetweenVehicles = flags[AllowMeetingsBetweenVehiclesFlag];
                            this.materialCosts = (GraphicMaterialList)reader.ReadObject();

                            this.MustHaveActivityCycle = flags[MustHaveActivityCycleFlag];
                            this.maxDrillLength = reader.ReadDouble();
                            this.CementData = (GraphicCementInfo[])reader.ReadTypedArray();
                            this.StartDelayInSeconds = reader.ReadInt32();
                            this.CanBeUsedForTransport = flags[CanBeUsedForTransportFlag];
                            this.gANTStart = reader.ReadInt32();
                            this.dependentMasters = (DependentObjectList)reader.ReadObject();
                            this.dependentSlaves = (DependentObjectList)reader.ReadObject();
                            this.UseUserGrade = flags[UseUserGradeFlag];
                            // UserGrade was written from version 7. Older streams carry only the
                            // UseUserGrade flag, so the grade stays 0.
                            if ( version >= 7 )
                            {
                                this.UserGrade = reader.ReadDouble();
                            }
                            this.LoadingIsDoneAtFace = flags[LoadingIsDoneAtFaceFlag];
                            if ( flags[ MineralAmountsExistFlag ] )
                            {
                                this.MineralAmounts = (MineralAmountList)reader.ReadObject();
                            }
                        }
                    }
                    break;
                // Version 12 always has the transport direction, the progress value and
                // EnableForWork, and stores the periodic lengths as pairs.
                case 12:
                    {
                        BitVector32 flags;
                        // Get the databse header
                        flags = reader.ReadBitVector32();
                        bool subSection = flags[IsSubSectionFlag];
                        this.DevelopmentSection = flags[DevelopmentSectionFlag];
                        TransportDirection = (SyvoLia.Baseclasses.DirectionEnum)reader.ReadOptimizedInt32();
                        this.productionDistanceDiff = reader.ReadDouble();
                        this.m_UserPrio = reader.ReadOptimizedInt32();
                        this.m_Area = reader.ReadOptimizedInt32();

                        if (subSection)
                        {
                            int startIndex = reader.ReadOptimizedInt32();
                            if (startIndex > 0)
                            {
                                if (StartInfo == null)
                                {
                                    StartInfo = new SyvoLia.Baseclasses.StartState();
                                }
                                StartInfo.ActivityIndex = startIndex;
                            }
                            this.m_MetersDone = reader.ReadDouble();

                            this.ValidActivities = reader.ReadStringArray();
                            this.OriginalName = reader.ReadString();
                            this.HasBeenDeveloped = flags[HasBeenDevelopedFlag];
                            // Progress is read for every segment; a stored zero leaves StartInfo
                            // as it is.
                            short short1 = reader.ReadOptimizedInt16();
                            if (short1 != 0)
                            {
                                if (StartInfo == null)
                                {
                                    StartInfo = new SyvoLia.Baseclasses.StartState();
                                }
                                StartInfo.ActivityProgress = short1;
                            }
                            EnableForWork = flags[EnableForWorkFlag];

                            if (GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag])
                            {
                                int count = reader.ReadOptimizedInt32();
                                this.StatisticTotalHauledKilos = new long[2, count];
                                for (int i = 0; i < count; i++)
                                {
                                    this.StatisticTotalHauledKilos[0, i] = reader.ReadOptimizedInt64();
                                    this.StatisticTotalHauledKilos[1, i] = reader.ReadOptimizedInt64();
                                }
                                this.TotalActivityCyclesDone = reader.ReadOptimizedInt32();
                                this.TotalActivityCycleTimeDone = reader.ReadDouble();

                                SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
                                if (dtStats != null)
                                {
                                    this.StatisticDateStatistics = new GraphicStatisticsList();
                                    this.StatisticDateStatistics.AddRange(dtStats);
                                }
                                this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)reader.ReadObject();
                                this.StatisticTotalDoneFaces = reader.ReadOptimizedInt32();
                                this.StatisticProducedKilosPerPeriod = reader.ReadList<long[]>();
                                if (flags[StatisticPeriodicWaitTimeStatExistFlag])
                                {
                                    this.StatisticPeriodicWaitTimesForActivities = reader.ReadList<SyvoLia.Baseclasses.InfoList>();
                                }
                                if (flags[StatisticPeriodicLengthDoneExistFlag])
                                {
                                    // From version 12 the (period, value) pairs are stored
                                    // directly, so no conversion from doubles is needed.
                                    this.StatisticPeriodicLengthDone = reader.ReadList<SyvoLia.Baseclasses.ValueInfo>();
                                }
                                this.StartedTime = reader.ReadDouble();
                                this.FinishTime = reader.ReadDouble();
                                if (flags[StatisticSequenceExistFlag])
                                {
                                    this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)reader.ReadObject();
                                }
                                this.ProductionLengthDone = reader.ReadDouble();
                                this.SectionDone = flags[SectionDoneFlag];
                            }
                        }
                        else
                        {
                            this.faceProfileGuid = reader.ReadGuid();

                            this.m_ActivityCycle = (ActivityList)reader.ReadObject();
                            this.UseStartdate = flags[UseStartDateFlag];
                            this.StartDate = (DateTime)reader.ReadDateTime();
                            this.UseEnddate = flags[UseEndDateFlag];
                            this.EndDate = reader.ReadDateTime();

                            this.rockPropertyGUID = reader.ReadGuid();

                            this.mRollingResistance = reader.ReadDouble();
                            this.mSpeedLimitUpAndFlat = reader.ReadDouble();
                            this.mSpeedLimitDown = reader.ReadDouble();
                            this.DoubleLanes = flags[DoubleLanesFlag];
                            this.AllowMeetingsBetweenVehicles = flags[AllowMeetingsBetweenVehiclesFlag];
                            this.materialCosts = (GraphicMaterialList)reader.ReadObject();

                            this.MustHaveActivityCycle = flags[MustHaveActivityCycleFlag];
                            this.maxDrillLength = reader.ReadDouble();
                            this.CementData = (GraphicCementInfo[])reader.ReadTypedArray();
                            this.StartDelayInSeconds = reader.ReadInt32();
                            this.CanBeUsedForTransport = flags[CanBeUsedForTransportFlag];
                            this.gANTStart = reader.ReadInt32();
                            this.dependentMasters = (DependentObjectList)reader.ReadObject();
                            this.dependentSlaves = (DependentObjectList)reader.ReadObject();
                            this.UseUserGrade = flags[UseUserGradeFlag];
                            this.UserGrade = reader.ReadDouble();
                            this.LoadingIsDoneAtFace = flags[LoadingIsDoneAtFaceFlag];
                            if (flags[MineralAmountsExistFlag])
                            {
                                this.MineralAmounts = (MineralAmountList)reader.ReadObject();
                            }
                        }
                    }
                    break;
                // Versions 13 and 14 share this reader; Serialize writes version 14.
                case 13:
                case 14:
					{
						BitVector32 flags;
						// Get the databse header
						flags = reader.ReadBitVector32();
						bool subSection = flags[IsSubSectionFlag];
						this.DevelopmentSection = flags[DevelopmentSectionFlag];
						TransportDirection = (SyvoLia.Baseclasses.DirectionEnum)reader.ReadOptimizedInt32();
						this.productionDistanceDiff = reader.ReadDouble();
						this.m_UserPrio = reader.ReadOptimizedInt32();
						this.m_Area = reader.ReadOptimizedInt32();

						if ( subSection )
						{
							this.m_MetersDone = reader.ReadDouble();
							
							this.ValidActivities = reader.ReadStringArray();
							this.OriginalName = reader.ReadString();
							this.HasBeenDeveloped = flags[HasBeenDevelopedFlag];
							// From version 13 StartInfo is written as a whole object instead of
							// separate index and progress fields, and only when it was non-null
							// and not empty when saved.
							if ( flags[ StartStateExistFlag ] )
							{
								// A new StartState replaces any existing one and then reads itself
								// from the stream.
								StartInfo = new SyvoLia.Baseclasses.StartState();
								StartInfo.DeserializeOwnedData( reader, context );
							}
							// Version 13 has no planned periods, so this read is guarded by
							// version as well as by the flag.
							if ( version >= 14 && flags[ PlannedNonAvailablePeriodsExistFlag ] )
							{
								PlannedPeriodsNotAvailable = reader.ReadList<DateTime[]>();
							}
							EnableForWork = flags[EnableForWorkFlag];
							// Output statistics are read only when this setting is on now and the
							// saved flag says the lists were present. For subsections these fields
							// come last, so skipping them leaves nothing behind them unread.
							if ( GraphicLayout.SaveOutputData && !flags[OutputDataListsEmptyFlag] )
							{
								int count = reader.ReadOptimizedInt32();
								this.StatisticTotalHauledKilos = new long[ 2, count ];
								for ( int i = 0; i < count; i++ )
								{
									this.StatisticTotalHauledKilos[ 0, i ] = reader.ReadOptimizedInt64();
									this.StatisticTotalHauledKilos[ 1, i ] = reader.ReadOptimizedInt64();
								}
								this.TotalActivityCyclesDone = reader.ReadOptimizedInt32();
								this.TotalActivityCycleTimeDone = reader.ReadDouble();

								SyvoLia.Baseclasses.StatisticsList dtStats = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
								if ( dtStats != null )
								{
									this.StatisticDateStatistics = new GraphicStatisticsList();
									this.StatisticDateStatistics.AddRange( dtStats );
								}
								this.StatisticWaitTimesForActivities = (SyvoLia.Baseclasses.InfoList)reader.ReadObject();
								this.StatisticTotalDoneFaces = reader.ReadOptimizedInt32();
								this.StatisticProducedKilosPerPeriod = reader.ReadList<long[]>();
								if ( flags[ StatisticPeriodicWaitTimeStatExistFlag ] )
								{
									this.StatisticPeriodicWaitTimesForActivities = reader.ReadList<SyvoLia.Baseclasses.InfoList>();
								}
								if ( flags[ StatisticPeriodicLengthDoneExistFlag ] )
								{
									this.StatisticPeriodicLengthDone = reader.ReadList<SyvoLia.Baseclasses.ValueInfo>();
								}
								this.StartedTime = reader.ReadDouble();
								this.FinishTime = reader.ReadDouble();
								if ( flags[ StatisticSequenceExistFlag ] )
								{
									this.StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)reader.ReadObject();
								}
								this.ProductionLengthDone = reader.ReadDouble();
								this.SectionDone = flags[ SectionDoneFlag ];
							}
						}
						else
						{
							this.faceProfileGuid = reader.ReadGuid();

							this.m_ActivityCycle = (ActivityList)reader.ReadObject();
							this.UseStartdate = flags[UseStartDateFlag];
							this.StartDate = (DateTime)reader.ReadDateTime();
							this.UseEnddate = flags[UseEndDateFlag];
							this.EndDate = reader.ReadDateTime();

							this.rockPropertyGUID = reader.ReadGuid();

							this.mRollingResistance = reader.ReadDouble();
							this.mSpeedLimitUpAndFlat = reader.ReadDouble();
							this.mSpeedLimitDown = reader.ReadDouble();
							this.DoubleLanes = flags[DoubleLanesFlag];
							this.AllowMeetingsBetweenVehicles = flags[AllowMeetingsBetweenVehiclesFlag];
							this.materialCosts = (GraphicMaterialList)reader.ReadObject();
							
							this.MustHaveActivityCycle = flags[MustHaveActivityCycleFlag];
							this.maxDrillLength = reader.ReadDouble();
							this.CementData = (GraphicCementInfo[])reader.ReadTypedArray();
							this.StartDelayInSeconds = reader.ReadInt32();
							this.CanBeUsedForTransport = flags[CanBeUsedForTransportFlag];
							this.gANTStart = reader.ReadInt32();
							this.dependentMasters = (DependentObjectList)reader.ReadObject();
							this.dependentSlaves = (DependentObjectList)reader.ReadObject();
							this.UseUserGrade = flags[UseUserGradeFlag];
							this.UserGrade = reader.ReadDouble();
							this.LoadingIsDoneAtFace = flags[LoadingIsDoneAtFaceFlag];
							if ( flags[ MineralAmountsExistFlag ] )
							{
								this.MineralAmounts = (MineralAmountList)reader.ReadObject();
							}
						}
					}
                    break;
            }
        }

		#region Implementation of IComparable

		/// <summary>
		/// Only the Area field is ordered: first by area, then by description. Every other sort
		/// field compares equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			// The cast needs a GraphicSection.
			GraphicSection left = (GraphicSection)obj;
			
			switch ( CurrentSortField )
			{
				case FieldTypeEnum.Area:
					if ( this.m_Area == left.Area )
					{
						// Equal areas fall back to the description, so sections in one area sort
						// by name.
						return this.description.CompareTo( left.description );
					}
					else
					{
						// The difference gives the sign: area 2 against area 5 gives -3, so this
						// section sorts first.
						return this.m_Area - left.Area;
					}
			}
			return 0;
		}

		#endregion
        
		#region Implementation of IDatabaseFunctionality

		public void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
		{
			// DBInfoComparer matches through its static CompareString, so the section table name
			// is set before Find runs.
			DBInfoComparer.CompareString = DBTables.SectionTable;
			
			// The tables are set up only once per list of adapters. Later calls find the section
			// adapter and skip all of this.
			if (daList.Find(DBInfoComparer.Compare) == null)
			{
				DbDataAdapter mDA = null;

				// Layout = -1 matches no rows. It loads the table schema into the dataset with no
				// data.
				mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.SectionTable +
					" WHERE Layout = " + (-1), dc);
			
				mDA.TableMappings.Add(DBTables.SectionTable, DBTables.SectionTable);
				
				// The adapter is listed before the schema is filled; this list entry is what later
				// calls find when they skip the set-up.
				daList.Add(new DataAdapterInfo(DBTables.SectionTable, mDA));
				
				DatabaseFactory.CreateCommandBuilder(mDA);
				
				mDA.FillSchema(dataSet, SchemaType.Source);
				// FillSchema with no table name creates a table called "Table", which is renamed
				// at once. Otherwise the next FillSchema would use the same name.
				dataSet.Tables["Table"].TableName = DBTables.SectionTable;
				
				// New rows count down from -1, so their temporary keys cannot clash with positive
				// database IDs before the update.
				dataSet.Tables[DBTables.SectionTable].Columns["ID"].AutoIncrementStep = -1;
				dataSet.Tables[DBTables.SectionTable].Columns["ID"].AutoIncrementSeed = -1;
				mDA.Fill(dataSet, DBTables.SectionTable);
				
				// RowUpdated events from this adapter go to DataStorage.RowUpdated. Only the
				// section, date statistics and sequence statistics adapters get this handler.
				DatabaseFactory.AttachEvent(mDA, DataStorage.RowUpdated, dc);
				
				// This needs the layout table to be in the dataset already, so the layout must be
				// set up before the sections.
				DataRelation relation = new DataRelation("S2L", dataSet.Tables[DBTables.LayoutTable].Columns["ID"],
					dataSet.Tables[DBTables.SectionTable].Columns["Layout"]);
				
				dataSet.Relations.Add(relation);
				
				// Shotcrete tables are set up whatever the output setting; every table after this
				// depends on SaveOutputData.
				mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.ShotcreteTable +
					" WHERE ID = " + (-1), dc);

				mDA.TableMappings.Add(DBTables.ShotcreteTable, DBTables.ShotcreteTable);
				daList.Add(new DataAdapterInfo(DBTables.ShotcreteTable, mDA));
				DatabaseFactory.CreateCommandBuilder(mDA);
				
				mDA.FillSchema(dataSet, SchemaType.Source);
				dataSet.Tables["Table"].TableName = DBTables.ShotcreteTable;
				
				dataSet.Tables[DBTables.ShotcreteTable].Columns["ID"].AutoIncrementStep = -1;
				dataSet.Tables[DBTables.ShotcreteTable].Columns["ID"].AutoIncrementSeed = -1;
				mDA.Fill(dataSet, DBTables.ShotcreteTable);

				// The output tables exist in the dataset only when SaveOutputData is on at set-up
				// time. SaveToDatabase writes to them under the same setting, so it must not
				// change in between.
				if ( GraphicLayout.SaveOutputData )
				{
					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.DateStatisticsTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.DateStatisticsTable, DBTables.DateStatisticsTable);
					daList.Add(new DataAdapterInfo(DBTables.DateStatisticsTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.DateStatisticsTable;
					dataSet.Tables[DBTables.DateStatisticsTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.DateStatisticsTable].Columns["ID"].AutoIncrementSeed = -1;
					DatabaseFactory.AttachEvent(mDA, DataStorage.RowUpdated, dc);
					mDA.Fill(dataSet, DBTables.DateStatisticsTable);

					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.WaitStatisticsTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.WaitStatisticsTable, DBTables.WaitStatisticsTable);
					daList.Add(new DataAdapterInfo(DBTables.WaitStatisticsTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.WaitStatisticsTable;
					dataSet.Tables[DBTables.WaitStatisticsTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.WaitStatisticsTable].Columns["ID"].AutoIncrementSeed = -1;
					mDA.Fill(dataSet, DBTables.WaitStatisticsTable);

					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.SectionResultsTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.SectionResultsTable, DBTables.SectionResultsTable);
					daList.Add(new DataAdapterInfo(DBTables.SectionResultsTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.SectionResultsTable;
					dataSet.Tables[DBTables.SectionResultsTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.SectionResultsTable].Columns["ID"].AutoIncrementSeed = -1;
					// The relation ties each result row's SectionID to the section's ID column.
					// When the database replaces a temporary negative ID, the default cascade rule
					// of the relation's constraint carries the new key into these rows.
					DataRelation relation2 = new DataRelation("SR2S", dataSet.Tables[DBTables.SectionTable].Columns["ID"],
						dataSet.Tables[DBTables.SectionResultsTable].Columns["SectionID"]);
					dataSet.Relations.Add(relation2);
					mDA.Fill(dataSet, DBTables.SectionResultsTable);

					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.LengthDoneTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.LengthDoneTable, DBTables.LengthDoneTable);
					daList.Add(new DataAdapterInfo(DBTables.LengthDoneTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.LengthDoneTable;
					dataSet.Tables[DBTables.LengthDoneTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.LengthDoneTable].Columns["ID"].AutoIncrementSeed = -1;
					DataRelation relation3 = new DataRelation("SR2SL", dataSet.Tables[DBTables.SectionTable].Columns["ID"],
						dataSet.Tables[DBTables.LengthDoneTable].Columns["SectionID"]);
					dataSet.Relations.Add(relation3);
					mDA.Fill(dataSet, DBTables.LengthDoneTable);

					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.SequenceStatisticsTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.SequenceStatisticsTable, DBTables.SequenceStatisticsTable);
					daList.Add(new DataAdapterInfo(DBTables.SequenceStatisticsTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.SequenceStatisticsTable;
					dataSet.Tables[DBTables.SequenceStatisticsTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.SequenceStatisticsTable].Columns["ID"].AutoIncrementSeed = -1;
					DatabaseFactory.AttachEvent(mDA, DataStorage.RowUpdated, dc);
					mDA.Fill(dataSet, DBTables.SequenceStatisticsTable);

					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.PerformersTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.PerformersTable, DBTables.PerformersTable);
					daList.Add(new DataAdapterInfo(DBTables.PerformersTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.PerformersTable;
					dataSet.Tables[DBTables.PerformersTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.PerformersTable].Columns["ID"].AutoIncrementSeed = -1;
					// Performer rows hang off sequence rows, not off the section row.
					DataRelation relationS = new DataRelation("P2SS", dataSet.Tables[DBTables.SequenceStatisticsTable].Columns["ID"],
						dataSet.Tables[DBTables.PerformersTable].Columns["SequenceID"]);
					dataSet.Relations.Add(relationS);
					mDA.Fill(dataSet, DBTables.PerformersTable);

					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.TotalHauledForSectionsTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.TotalHauledForSectionsTable, DBTables.TotalHauledForSectionsTable);
					daList.Add(new DataAdapterInfo(DBTables.TotalHauledForSectionsTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.TotalHauledForSectionsTable;
					dataSet.Tables[DBTables.TotalHauledForSectionsTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.TotalHauledForSectionsTable].Columns["ID"].AutoIncrementSeed = -1;
					DataRelation relation4 = new DataRelation("TH2S", dataSet.Tables[DBTables.SectionTable].Columns["ID"],
						dataSet.Tables[DBTables.TotalHauledForSectionsTable].Columns["SectionID"]);
					dataSet.Relations.Add(relation4);
					mDA.Fill(dataSet, DBTables.TotalHauledForSectionsTable);

					// No relation links this table to the sections; its rows carry the section's
					// graphic ID in MasterID.
					mDA = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.AmountPerPeriodTable +
						" WHERE ID = " + (-1), dc);
					mDA.TableMappings.Add(DBTables.AmountPerPeriodTable, DBTables.AmountPerPeriodTable);
					daList.Add(new DataAdapterInfo(DBTables.AmountPerPeriodTable, mDA));
					DatabaseFactory.CreateCommandBuilder(mDA);
					mDA.FillSchema(dataSet, SchemaType.Source);
					dataSet.Tables["Table"].TableName = DBTables.AmountPerPeriodTable;
					dataSet.Tables[DBTables.AmountPerPeriodTable].Columns["ID"].AutoIncrementStep = -1;
					dataSet.Tables[DBTables.AmountPerPeriodTable].Columns["ID"].AutoIncrementSeed = -1;
					mDA.Fill(dataSet, DBTables.AmountPerPeriodTable);
				}
			}
		}

		/// <summary>
		/// Loads nothing and reports false through info.
		/// </summary>
		public virtual void LoadFromDatabase( DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info )
		{
			info = false;
		}

        /// <summary>
        /// Returns the new row's temporary ID, or 0 when the failure comes before the row is added.
        /// </summary>
        public int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
		{
			int ret;
			int row = 0;
			
			try
			{
				// The row is added first so it gets its temporary negative ID. Child rows
				// reference that ID as SectionID.
				dataRow = dataSet.Tables[DBTables.SectionTable].NewRow();
				dataSet.Tables[DBTables.SectionTable].Rows.Add(dataRow);

				row = Convert.ToInt32(dataRow["ID"]);
				
				// The layout link uses parentID, which is also passed on to the segments.
				dataRow["Layout"] = parentID;
				
				// Type 0 identifies a plain graphic section row.
				dataRow["Type"] = 0; // GraphicSection

				// SectionID holds the graphic ID, while the row's own ID column holds the dataset
				// key.
				dataRow["SectionID"] = this.ID;
				dataRow["SectionName"] = this.description;
				dataRow["SubSection"] = this.SubSection;
				dataRow["Development"] = this.DevelopmentSection;
				dataRow["UseStartdate"] = this.UseStartdate;
				dataRow["Startdate"] = this.StartDate;
				dataRow["UseEnddate"] = this.UseEnddate;
				dataRow["Enddate"] = this.EndDate;
				
				dataRow["DoubleLanes"] = this.DoubleLanes;
				dataRow["AllowMeetingsBetweenVehicles"] = this.AllowMeetingsBetweenVehicles;
				dataRow["MustHaveActivityCycle"] = this.MustHaveActivityCycle;
				dataRow["CanBeUsedForTransport"] = this.CanBeUsedForTransport;
				dataRow["UseUserGrade"] = this.UseUserGrade;
				dataRow["UserGrade"] = this.UserGrade;

                dataRow["LoadingIsDoneAtFace"] = this.LoadingIsDoneAtFace;

				dataRow["TransportDirection"] = TransportDirection;
				
				dataRow["ProdDistanceDiff"] = this.productionDistanceDiff;

				dataRow["UserPriority"] = this.UserPrio;
				dataRow["Area"] = this.m_Area;

				if ( !this.SubSection )
				{
					dataRow["FaceProfileGuid"] = this.faceProfileGuid;
					dataRow["RockPropertyGuid"] = this.rockPropertyGUID;
					dataRow["RollingResistance"] = this.RollingResistance;
					dataRow["SpeedLimitUpAndFlat"] = this.SpeedLimitUpAndFlat;
					dataRow["SpeedLimitDown"] = this.SpeedLimitDown;
					dataRow["MaxDrillLength"] = this.maxDrillLength;
                    dataRow["StartDelay"] = StartDelayInSeconds;
					dataRow["GantStart"] = this.gANTStart;

					// StartPointExist records whether StartPointID was filled.
					Vertex vert = this.GetStartpoint();
					dataRow["StartPointExist"] = ( vert != null );
					if ( vert != null )
					{
						dataRow["StartPointID"] = vert.ID;
					}
					if ( this.ActivityCycle != null )
					{
						// Cycle and cement rows are saved with this.ID as their parent, not the
						// dataset row ID.
						this.ActivityCycle.SaveToDatabase( dc, dataSet, null, saveID, this.ID, saveOutput );
					}
					if ( this.CementData != null )
					{
						for ( int i = 0; i < this.CementData.Length; i++ )
						{
							this.CementData[ i ].SaveToDatabase( dc, dataSet, null, saveID, this.ID, saveOutput );
						}
					}

					// Segments are saved as rows of the same layout (parentID), not as children of
					// this row.
					ArrayList list = base.GetSegments();
					for ( int i = 0; list != null && i < list.Count; i++ )
					{
						((GraphicSection)list[i]).SaveToDatabase( dc, dataSet, null, saveID, parentID, saveOutput );
					}
				}
				else
				{
					dataRow["MetersDone"] = this.MetersDone;
                    if (StartInfo != null)
                    {
                        dataRow["StartActivityIndex"] = StartInfo.ActivityIndex;
                        dataRow["CurrentActivityProgress"] = StartInfo.ActivityProgress;
                    }
					// As in Serialize, only StatisticProducedKilosPerPeriod decides whether output
					// exists. StatisticDateStatistics and StatisticWaitTimesForActivities are then
					// read without null checks, so they have to be set whenever this list is.
					bool noOutput = this.StatisticProducedKilosPerPeriod == null;

					dataRow["OutputDataExist"] = GraphicLayout.SaveOutputData && !noOutput;

					if ( GraphicLayout.SaveOutputData && !noOutput )
					{
						DataRow tempRow = null;
						// Only the first two columns of the hauled array are saved, one row each,
						// as Hauled00/Hauled10 and Hauled01/Hauled11.
						for ( ret = 0; ret < 2; ret++ )
						{
							tempRow = dataSet.Tables[ DBTables.TotalHauledForSectionsTable ].NewRow();
							dataSet.Tables[ DBTables.TotalHauledForSectionsTable ].Rows.Add( tempRow );
							// Hauled and result rows link to the section by the dataset row ID,
							// while the statistics rows further down use MasterID with the graphic
							// ID.
							tempRow[ "SectionID" ] = row;
							tempRow[ "Hauled0" + ret.ToString() ] = this.StatisticTotalHauledKilos[ 0, ret ];
							tempRow[ "Hauled1" + ret.ToString() ] = this.StatisticTotalHauledKilos[ 1, ret ];
						}

						tempRow = dataSet.Tables[ DBTables.SectionResultsTable ].NewRow();
						dataSet.Tables[ DBTables.SectionResultsTable ].Rows.Add( tempRow );
						
						tempRow[ "SectionID" ] = row;
						tempRow[ "ActivityCyclesDone" ] = this.TotalActivityCyclesDone;
						tempRow[ "ActivityCycleTimeDone" ] = this.TotalActivityCycleTimeDone;
						tempRow[ "TotalDoneFaces" ] = this.StatisticTotalDoneFaces;
						tempRow[ "StartedTime" ] = this.StartedTime;
						tempRow[ "FinishTime" ] = this.FinishTime;
						tempRow[ "ProductionLengthDone" ] = this.ProductionLengthDone;

						for ( ret = 0; ret < StatisticDateStatistics.Count; ret++ )
						{
							tempRow = dataSet.Tables[ DBTables.DateStatisticsTable ].NewRow();
							dataSet.Tables[ DBTables.DateStatisticsTable ].Rows.Add( tempRow );

							SyvoLia.Baseclasses.StatisticInfo info = (SyvoLia.Baseclasses.StatisticInfo)StatisticDateStatistics[ ret ];
							tempRow[ "MasterID" ] = this.ID;
							tempRow[ "SaveID" ] = saveID;
							tempRow[ "SimulationTime" ] = info.SimulationTime;
							tempRow[ "DataValue" ] = info.Data;
							tempRow[ "Subtype" ] = info.SubType;
							tempRow[ "Type" ] = info.Type;
						}

						for ( ret = 0; ret < StatisticWaitTimesForActivities.Count; ret++ )
						{
							tempRow = dataSet.Tables[ DBTables.WaitStatisticsTable ].NewRow();
							dataSet.Tables[ DBTables.WaitStatisticsTable ].Rows.Add( tempRow );

							SyvoLia.Baseclasses.Info info = StatisticWaitTimesForActivities[ ret ];
							tempRow[ "MasterID" ] = this.ID;
							tempRow[ "SaveID" ] = saveID;
							tempRow[ "Category" ] = info.Category;
							tempRow[ "IDValue" ] = info.ID;
							tempRow[ "CountValue" ] = info.Count;
							// Period -1 marks the totals over the whole run. Periodic rows below
							// use their list index.
							tempRow[ "Period" ] = -1;
						}

						int i;
						int j;

						for ( ret = 0; ret < this.StatisticProducedKilosPerPeriod.Count; ret++ )
						{
							// Null periods are skipped, so Period keeps the list index and a
							// missing period leaves a gap.
							if ( this.StatisticProducedKilosPerPeriod[ ret ] != null )
							{
								tempRow = dataSet.Tables[ DBTables.AmountPerPeriodTable ].NewRow();
								dataSet.Tables[ DBTables.AmountPerPeriodTable ].Rows.Add( tempRow );

								tempRow[ "MasterID" ] = this.ID;
								tempRow[ "SaveID" ] = saveID;
								tempRow[ "AmountOre" ] = this.StatisticProducedKilosPerPeriod[ ret ][ 0 ];
								tempRow[ "AmountWaste" ] = this.StatisticProducedKilosPerPeriod[ ret ][ 1 ];
								tempRow[ "Period" ] = ret; 
							}
						}

						if ( this.StatisticPeriodicWaitTimesForActivities != null )
						{
							for ( i = 0; i < this.StatisticPeriodicWaitTimesForActivities.Count; i++ )
							{
								if ( this.StatisticPeriodicWaitTimesForActivities[ i ] != null )
								{
									for ( j = 0; j < this.StatisticPeriodicWaitTimesForActivities[ i ].Count; j++ )
									{
										SyvoLia.Baseclasses.Info info = this.StatisticPeriodicWaitTimesForActivities[ i ][ j ];
										if ( info != null )
										{
											tempRow = dataSet.Tables[ DBTables.WaitStatisticsTable ].NewRow();
											dataSet.Tables[ DBTables.WaitStatisticsTable ].Rows.Add( tempRow );

											tempRow[ "MasterID" ] = this.ID;
											tempRow[ "SaveID" ] = saveID;
											tempRow[ "Category" ] = info.Category;
											tempRow[ "IDValue" ] = info.ID;
											tempRow[ "CountValue" ] = info.Count;
											tempRow[ "Period" ] = i;
										}
									}
								}
							}
						}

						SyvoLia.Baseclasses.SequenceObject seq = null;

						if ( this.statisticsSequence != null )
						{
							for ( ret = 0; ret < this.statisticsSequence.Count; ret++ )
							{
								seq = this.statisticsSequence[ ret ];
								tempRow = dataSet.Tables[ DBTables.SequenceStatisticsTable ].NewRow();
								dataSet.Tables[ DBTables.SequenceStatisticsTable ].Rows.Add( tempRow );

								tempRow[ "MasterID" ] = this.ID;
								tempRow[ "SaveID" ] = saveID;
								tempRow[ "StartTime" ] = seq.StartTime;
								tempRow[ "EndTime" ] = seq.EndTime;
								tempRow[ "Type" ] = seq.Type;
								tempRow[ "TypeID" ] = seq.TypeID;
								if ( seq.PerformedBy != null )
								{
									// A single performer is stored on the sequence row. Several
									// performers go to the performers table and are linked by the
									// row's temporary ID.
									if ( seq.PerformedBy.Length == 1 )
									{
										tempRow[ "PerformedBy" ] = seq.PerformedBy[ 0 ];
									}
									else
									{
										// The sequence row's temporary ID links each performer
										// row. An empty performer array writes no performer rows.
										int n = Convert.ToInt32( tempRow[ "ID" ] );
										for ( i = 0; i < seq.PerformedBy.Length; i++ )
										{
											tempRow = dataSet.Tables[ DBTables.PerformersTable ].NewRow();
											dataSet.Tables[ DBTables.PerformersTable ].Rows.Add( tempRow );
											tempRow[ "SequenceID" ] = n;
											tempRow[ "PerformerID" ] = seq.PerformedBy[ i ];
										}
									}
								}
							}
						}
					}

					
				}
				
				// These columns are written for both kinds of section, after the branch.
				dataRow["OneWay"] = this.IsDirected();
				dataRow["Reversed"] = this.IsReversed();
				dataRow["Available"] = this.IsAvailable();
				dataRow["Disabled"] = this.Disabled;
				
				dataRow["SaveGraphData"] = this.SaveGraphData;
				
				dataRow["FixedLength"] = this.IsFixedLength();
				dataRow["Length"] = this.length;
				dataRow["CountNr"] = this.count;
				dataRow["SectionType"] = this.Type;
				
				// The drawing graphics must be SectionGraphics; GetColour gives four values,
				// written as red, green, blue and alpha.
				SyvoLia.Baseclasses.SectionGraphics sectionGraphicData = (SyvoLia.Baseclasses.SectionGraphics)this.GetDrawingGraphics();
				float[] cols = sectionGraphicData.GetColour();
				dataRow["Rcolour"] = cols[0];
				dataRow["Gcolour"] = cols[1];
				dataRow["Bcolour"] = cols[2];
				dataRow["Acolour"] = cols[3];
				dataRow["RandomColour"] = sectionGraphicData.random_colour;
				
				// One ID-table row is written per graph element: type 0 for a vertex and 1 for
				// anything else.
				for (int i = 0; i < graph.Count; i++)
				{
					// dataRow is reused for the ID rows, so the section row must be complete
					// before this loop.
					dataRow = dataSet.Tables[DBTables.IDTable].NewRow();
					dataSet.Tables[DBTables.IDTable].Rows.Add(dataRow);				
					dataRow["Layout"] = parentID;
					dataRow["MainID"] = this.ID;
					dataRow["ID2"] = ((Graph)(graph[i])).ID;
					if (graph[i] is Vertex)
					{
						dataRow["Type"] = 0;
					}
					else
					{
						dataRow["Type"] = 1;
					}
				}
			}
			catch ( Exception e )
			{
				// Any failure is printed and swallowed; rows added before it stay in the dataset.
				Console.WriteLine( e.Message );
			}

			return row;
		}
		#endregion
	}

}
