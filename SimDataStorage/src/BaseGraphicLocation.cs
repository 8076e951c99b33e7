/*
 * Holds the abstract base for every location drawn in the graphic mine layout: its user settings,
 * its links to dependent masters and slaves, and the statistics copied back after a simulation
 * run. Settings reach the simulation through SetSimLocationProperties when a subclass builds its
 * MineLocation. Results come back through CopyStatisticsFromSimLocation, which then drops the
 * simulation object. State is persisted two ways. Binary serialization always writes format 7 in
 * GetObjectData, and the deserialization constructor reads formats 1 to 7. DataSet persistence
 * needs InitDataset to prepare tables and relations before SaveToDatabase and LoadFromDatabase use
 * them, and master links move the GANT start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelviNor;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Runtime.Serialization.Formatters.Binary;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// All locations shown in the graphic layout should extend this class.
    /// This class contains basic functions and properties that all locations should use.
    /// </summary>
    [Serializable()]
    public abstract class BaseGraphicLocation:MovingObject, ISerializable, IComparable, IDependentSlaveGraphic, IDependentMasterGraphic, IGANT, IDatabaseStorage, ISequenceStatistics
    {
        #region orginal    BaseGraphicObjects
        public bool LoadingIsDoneAtLocation = false;	//flag states if vehicles are to load rock at location
		public bool SeveralLHDCanBeUsed=false;	//flag states if more then one lhd can be fo rthe assigneds hovel to use
        public bool PrioritizedLocation=false;	//flag states if lhds should prioritize this location higher then a non prioritzed
		public bool VehicleDecidesDestination=false;	//flag states if the vehicle should decide destination instead of the lhd
        /// <summary>
        /// Two by three grid of hauled kilos. The database stores it as columns Hauled00 to
        /// Hauled12, and SaveToDatabase writes it only when some entry is non-zero. It stays null
        /// until it is deserialized, loaded or copied from the simulation location.
        /// </summary>
        public long[,] StatisticTotalHauledKilos;

        public bool AllowTransportAlways = false;
        public bool AutoPlaced = false;
        public bool FullLoads = false;
        public bool CheckForNewWorkWhenDone = false;
        public bool UseDisableDate = false;

        #region members
        protected string GraphicResource;	//resource of 3dobject
		/// <summary>
		/// Backing field of the virtual Events property. GetObjectData writes this field directly,
		/// so an override of Events in a subclass is not consulted when saving.
		/// </summary>
		protected bool events;
		/// <summary>
		/// Filled by subclasses while a simulation runs. CopyStatisticsFromSimLocation reads the
		/// results from it and then sets it back to null, after which
		/// NewLoadingTransportStatisticPeriod has nothing to act on.
		/// </summary>
		protected MineLocation SimLocation;	//the simulation object behind the grahpicobject
		protected LTStatistic lTStatistic;
        /// <summary>
        /// Masters this location depends on. It stays null until a link is added, a list is
        /// deserialized or ClearDependentObjects runs, so most readers here check for null first.
        /// It is internal so other classes in the assembly can reach it directly.
        /// </summary>
        internal DependentObjectList dependentMasters;
        /// <summary>
        /// Locations that depend on this one. It is created on first use by AddDependentSlave and
        /// restored only from serialization format 5 onward.
        /// </summary>
        DependentObjectList dependentSlaves;
		/// <summary>
		/// Start position on the GANT schedule; GANTEnd is this plus 10. Only deserialization and
		/// LoadFromDatabase write it directly; every other change goes through the GANTStart
		/// setter, which recomputes it from the masters.
		/// </summary>
		int gANTStart = 0;
        SyvoLia.Baseclasses.SequenceStatistic statisticsSequence;
        #endregion

        //atributes

        public bool OnlyAllowRockFromOneArea = false;	//flag states that the location will only treat rock from one area (location)
		public bool DisableLocationWhenSectionBecomesDone = false;
		public bool AlwaysAllowRockFromOneArea = false;	//flag states that the location will always treat rock from one area (location)
        /// <summary>
        /// Copied unchanged to the simulation location by SetSimLocationProperties and stored in
        /// the database as ExtraLoadingTime.
        /// </summary>
        public int ExtraLoadingTimeInSeconds = 0;
        public bool Dirty;

        public bool UseAvailability = false;
        public int MeanTimeToRepair = 0;

        private ItemInfoNode itemLink;
        public bool AllowUntouchedRockToBeCleared = false;

        /// <summary>
        /// Saved only with output data and read back only by serialization formats 6 and 7; it is
        /// not part of the database save.
        /// </summary>
        public List<InfoList> StatisticPeriodicWaitTimesForActivities;

        #endregion

        #region updated atributes

        public SyvoLia.Baseclasses.DistributionInfoList StartDelay;
        public List<AmountInfo> StatisticPeriodicHauledKilos;
        /// <summary>
        /// Received kilos per period. Each AmountInfo holds a period number and an amount array
        /// whose entries 0, 1 and 2 the database stores as ore, waste and backfill. It starts as an
        /// empty list, but loading an older format can replace it with null when no period had any
        /// amount.
        /// </summary>
        public List<AmountInfo> StatisticPeriodicRecievedKilos = new List<AmountInfo>();

        public List<AmountInfo> StatisticPeriodicDrilledMeters;

        /// <summary>
        /// Handed to the simulation location as it is by SetSimLocationProperties, and saved under
        /// glMA in every serialization.
        /// </summary>
        public MineralAmountList MineralAmounts;

        /// <summary>
        /// Defaults to Int16.MaxValue, 32767. It is stored as a short both in serialization and in
        /// the database.
        /// </summary>
        public short MaximumAllowedSize = Int16.MaxValue;

        public LocationEnum LocationSpecificType = LocationEnum.HP;

        public bool Enable = true;
        /// <summary>
        /// Which rock types may be received, by index: 0 ore, 1 waste and 2 backfill, as the
        /// database column names show. The defaults allow ore and waste only. Serialization packs
        /// the array into one byte, so it holds at most 8 entries. SetSimLocationProperties hands
        /// this same array instance to the simulation location.
        /// </summary>
        public bool[] AllowedRockTypeToRecieve = new bool[3] { true, true, false };
        /// <summary>
        /// Guid.Empty means no specific rock type. Any other value names a rock profile, which
        /// SetSimLocationProperties turns into its profile ID and RockPropertyListChanged clears
        /// once the profile is gone.
        /// </summary>
        public Guid SpecificAllowedRockTypeToRecieveGuid = Guid.Empty;

        /// <summary>
        /// MinValue and MaxValue mean no date limit by default. DisableDate and UseDisableDate are
        /// only saved and read from serialization format 7.
        /// </summary>
        public DateTime AvailableDate = DateTime.MinValue;
        public DateTime DisableDate = DateTime.MaxValue;

        /// <summary>
        /// Saved only when non-null and not empty; GetObjectData sets an empty state to null before
        /// writing it.
        /// </summary>
        public StartState StartInfo;
        /// <summary>
        /// Capacity in kilos, where -1 means unlimited. The MaximumCapacityKilo setter rejects 0
        /// and other negative values, but deserialization and LoadFromDatabase assign this field
        /// directly.
        /// </summary>
        long mMaximumCapacityKilo = -1;

        /// <summary>
        /// Will certainly return null for all types exept tent and HP without checking for newly created work
        /// </summary>
        public abstract BaseLocation CreateSimLocation();

        /// <summary>
        /// Exposed read-only through CanRecieveRock; only deserialization and LoadFromDatabase
        /// change it.
        /// </summary>
        protected bool canRecieveRock = true;

        protected int userPriority = 1;
        protected int area = 1;
        protected LTStatisticSettings lTSettings = new LTStatisticSettings();
        /// <summary>
        /// Set by the constructor from the subclass. Deserialization reads it back from glLT, or
        /// infers it for format 1.
        /// </summary>
        protected LocationTypeEnum type = LocationTypeEnum.HP;

        public int AllowLoadingFromArea = -1;
        public int MeanValueBetweenFailure = -1;
        public short CurrentActivityProgress = 0;
        /// <summary>
        /// Both stay -1 until CopyStatisticsFromSimLocation fills them from the simulation
        /// location; format 6 and 7 files carry them as glST and glFT.
        /// </summary>
        public Single StartedTime = -1;
        public Single FinishTime = -1;
        /// <summary>
        /// Copied to the simulation location only when AllowUntouchedRockToBeCleared is set. The
        /// default interval is 60 * 60 * 24 = 86400, held unsigned.
        /// </summary>
        public short TimesBetweenCheckToClear = 5;
        public UInt32 TimeBetweenCheckToClearRock = 60 * 60 * 24;
        #endregion

        #region constructors
        /// <summary>
        /// for subclasses to contruct the baseclass
        /// </summary>
        public BaseGraphicLocation(LocationTypeEnum locType)
		{
            // Subclasses pass their location type here. The deserialization constructor instead
            // reads the type, or for format 1 infers it from the runtime class.
            type = locType;
		}//BaseGraphicLocation construct
		#endregion
        #region ISerializable Members

        /// <summary>
		/// Used by the deserialization process. Each subclass to this class must have a similar constructor.
		/// </summary>
        protected BaseGraphicLocation(SerializationInfo info, StreamingContext context):base(info, context)
        {
            // Format number written by GetObjectData; each case reads the keys present in that
            // format. GetObjectData writes 7, so Clone and new saves always take the 6/7 branch,
            // and an unknown number throws below.
            int baseVersion = info.GetInt32("grBaseVersion");
            switch (baseVersion)
            {
                case 1:
                    // These three keys are read outside the try. If any of them is missing, the
                    // SerializationInfo lookup throws and the whole object fails to load.
                    GraphicResource = info.GetString("ResourceString");
                    mMaximumCapacityKilo = info.GetInt64("glMaxCapacity");
                    canRecieveRock = info.GetBoolean("glCanRecieveRock");

                    try
                    {
                        // Format 1 stored no location type, so it is inferred from the runtime
                        // subclass. The checks run in order and the first match wins. An unlisted
                        // subclass throws, and the catch below turns that into Events = true with
                        // the remaining fields left at their defaults.
                        if (this is GraphicCementStation)
                            type = LocationTypeEnum.CementStation;
                        else if (this is GraphicProcessLocation)
                            type = LocationTypeEnum.ProcessLocation;
                        else if (this is GraphicRecipientLocation)
                            type = LocationTypeEnum.Recipient;
                        else if (this is GraphicTopTransferPass)
                            type = LocationTypeEnum.TTP;
                        else if (this is GraphicLoadingBayLocation)
                            type = LocationTypeEnum.LoadingBay;
                        else if (this is GraphicSpecialPassLocation)
                            type = LocationTypeEnum.BTP;
                        else if (this is GraphicLoadingBay2Location)
                            type = LocationTypeEnum.LoadingBay;
                        else if (this is GraphicProductionLocation)
                            type = LocationTypeEnum.Production;
                        else if (this is GraphicProductionPlanLocation)
                            type = LocationTypeEnum.Production;
                        else if (this is GraphicTentLocation)
                            type = LocationTypeEnum.LoadingBay;
                        else
                            throw new Exception("Invalid location type");
                        Events = info.GetBoolean("glEvents");
                        userPriority = info.GetInt32("UserPrio");
                        LoadingIsDoneAtLocation = info.GetBoolean("loadAtLoc");
                        SeveralLHDCanBeUsed = info.GetBoolean("useSevLHD");
                        PrioritizedLocation = info.GetBoolean("blPzd");
                        // Formats 1 and 2 kept at most one dependent section, as an ID where a
                        // negative value means none. It becomes a single master link that disables
                        // this location when the section ends. The object reference is null here,
                        // so only the ID is known.
                        int sectionID = info.GetInt32("blDepSec");
                        if (sectionID >= 0)
                        {
                            dependentMasters = new DependentObjectList();
                            DependentObject dependentSection = new DependentObject(sectionID, true, TriggerTypeEnum.DisableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null);
                            dependentMasters.Add(dependentSection);
                        }
                        AllowLoadingFromArea = info.GetInt32("blAlwArea");
                        OnlyAllowRockFromOneArea = info.GetBoolean("blOnlyAllow");
                        DisableLocationWhenSectionBecomesDone = info.GetBoolean("blDisable");
                        AlwaysAllowRockFromOneArea = info.GetBoolean("blAlwAlways");
                        StartDelay = (SyvoLia.Baseclasses.DistributionInfoList)info.GetValue("startDelay", typeof(SyvoLia.Baseclasses.DistributionInfoList));
                        lTSettings = (LTStatisticSettings)info.GetValue("LTSett", typeof(LTStatisticSettings));
                        area = info.GetInt32("grMA");
                        // Statistics are present only when output data was saved. Formats 1 and 2
                        // stored received amounts as one long array per period, which
                        // ConvertStatisticRecieveKilos turns into AmountInfo entries.
                        if (GraphicLayout.SaveOutputData)
                        {

                            List<long[]> tempStatsPeriodicRecievedKilos = (List<long[]>)info.GetValue("glStatPRK", typeof(List<long[]>));
                            StatisticPeriodicRecievedKilos = ConvertStatisticRecieveKilos(tempStatsPeriodicRecievedKilos);
                            lTStatistic = (LTStatistic)info.GetValue("glStatLT", typeof(LTStatistic));
                        }
                    }
                    catch
                    {
                        // Any failure in the block above, such as a missing key or an unknown
                        // subclass, stops reading at that point. Fields not yet read keep their
                        // defaults, and Events is forced on.
                        Events = true;
                    }
                    break;
                // Format 2 stores the type explicitly. It adds vehicle destination, maximum size,
                // total hauled kilos and auto placement to the format 1 keys.
                case 2:
                    GraphicResource = info.GetString("ResourceString");
                    mMaximumCapacityKilo = info.GetInt64("glMaxCapacity");
                    canRecieveRock = info.GetBoolean("glCanRecieveRock");
                    try
                    {
                        type = (LocationTypeEnum)info.GetValue("glLT", typeof(LocationTypeEnum));
                        Events = info.GetBoolean("glEvents");
                        userPriority = info.GetInt32("UserPrio");
                        LoadingIsDoneAtLocation = info.GetBoolean("loadAtLoc");
                        SeveralLHDCanBeUsed = info.GetBoolean("useSevLHD");
                        PrioritizedLocation = info.GetBoolean("blPzd");
                        int sectionID = info.GetInt32("blDepSec");
                        if (sectionID >= 0)
                        {
                            dependentMasters = new DependentObjectList();
                            DependentObject dependentSection = new DependentObject(sectionID, true, TriggerTypeEnum.DisableObject, DependentObject.LinkTypeEnum.EndToStart, 0, null);
                            dependentMasters.Add(dependentSection);
                        }
                        AllowLoadingFromArea = info.GetInt32("blAlwArea");
                        OnlyAllowRockFromOneArea = info.GetBoolean("blOnlyAllow");
                        DisableLocationWhenSectionBecomesDone = info.GetBoolean("blDisable");
                        AlwaysAllowRockFromOneArea = info.GetBoolean("blAlwAlways");
                        StartDelay = (SyvoLia.Baseclasses.DistributionInfoList)info.GetValue("startDelay", typeof(SyvoLia.Baseclasses.DistributionInfoList));
                        lTSettings = (LTStatisticSettings)info.GetValue("LTSett", typeof(LTStatisticSettings));
                        area = info.GetInt32("grMA");
                        VehicleDecidesDestination = info.GetBoolean("glVDD");
                        MaximumAllowedSize = info.GetInt16("glMAS");
                        if (GraphicLayout.SaveOutputData)
                        {

                            List<long[]> tempStatsPeriodicRecievedKilos = (List<long[]>)info.GetValue("glStatPRK", typeof(List<long[]>));
                            StatisticPeriodicRecievedKilos = ConvertStatisticRecieveKilos(tempStatsPeriodicRecievedKilos);
                            lTStatistic = (LTStatistic)info.GetValue("glStatLT", typeof(LTStatistic));
                            StatisticTotalHauledKilos = (long[,])info.GetValue("glStatTH", typeof(long[,]));
                        }
                        AutoPlaced = info.GetBoolean("glAP");
                    }
                    catch
                    {
                        Events = true;
                    }
                    // Keys that appear in only some format 2 files are read in their own try. A
                    // file without them keeps the defaults for these fields and still keeps
                    // everything read above.
                    try
                    {
                        CheckForNewWorkWhenDone = info.GetBoolean("glDOOO");
                        // Only backfill acceptance is stored in this format, so entries 0 and 1
                        // keep their default true.
                        AllowedRockTypeToRecieve[2] = info.GetBoolean("glCRBF"); //CanRecieveBackFill
                        AllowTransportAlways = info.GetBoolean("glATA");
                        FullLoads = info.GetBoolean("glFL");
                    }
                    catch
                    {
                    }
                    break;
                // From format 3 on, the core keys are read outside any try, so a missing one
                // aborts deserialization. The single dependent section ID is replaced by a
                // serialized master list under glDML.
                case 3:
                    GraphicResource = info.GetString("ResourceString");
                    mMaximumCapacityKilo = info.GetInt64("glMaxCapacity");
                    canRecieveRock = info.GetBoolean("glCanRecieveRock");

                    type = (LocationTypeEnum)info.GetValue("glLT", typeof(LocationTypeEnum));
                    Events = info.GetBoolean("glEvents");
                    userPriority = info.GetInt32("UserPrio");
                    LoadingIsDoneAtLocation = info.GetBoolean("loadAtLoc");
                    SeveralLHDCanBeUsed = info.GetBoolean("useSevLHD");
                    PrioritizedLocation = info.GetBoolean("blPzd");
                    AllowLoadingFromArea = info.GetInt32("blAlwArea");
                    OnlyAllowRockFromOneArea = info.GetBoolean("blOnlyAllow");
                    DisableLocationWhenSectionBecomesDone = info.GetBoolean("blDisable");
                    AlwaysAllowRockFromOneArea = info.GetBoolean("blAlwAlways");
                    StartDelay = (SyvoLia.Baseclasses.DistributionInfoList)info.GetValue("startDelay", typeof(SyvoLia.Baseclasses.DistributionInfoList));
                    lTSettings = (LTStatisticSettings)info.GetValue("LTSett", typeof(LTStatisticSettings));
                    area = info.GetInt32("grMA");
                    VehicleDecidesDestination = info.GetBoolean("glVDD");
                    MaximumAllowedSize = info.GetInt16("glMAS");
                    if (GraphicLayout.SaveOutputData)
                    {

                        List<long[]> tempStatsPeriodicRecievedKilos = (List<long[]>)info.GetValue("glStatPRK", typeof(List<long[]>));
                        StatisticPeriodicRecievedKilos = ConvertStatisticRecieveKilos(tempStatsPeriodicRecievedKilos);
                        lTStatistic = (LTStatistic)info.GetValue("glStatLT", typeof(LTStatistic));
                        StatisticTotalHauledKilos = (long[,])info.GetValue("glStatTH", typeof(long[,]));
                    }
                    AutoPlaced = info.GetBoolean("glAP");
                    // Optional keys. A failure at any one of them leaves that key and every later
                    // key in this block at its default, with no error raised.
                    try
                    {
                        CheckForNewWorkWhenDone = info.GetBoolean("glDOOO");
                        AllowedRockTypeToRecieve[2] = info.GetBoolean("glCRBF"); //CanRecieveBackFill
                        AllowTransportAlways = info.GetBoolean("glATA");
                        FullLoads = info.GetBoolean("glFL");
                        gANTStart = info.GetInt32("glGS");
                        dependentMasters = (DependentObjectList)info.GetValue("glDML", typeof(DependentObjectList));
                        ExtraLoadingTimeInSeconds = info.GetInt32("glELT");
                        AvailableDate = info.GetDateTime("glADWA");
                        Enable = info.GetBoolean("glEN");
                        UseAvailability = info.GetBoolean("glUA");
                        MeanValueBetweenFailure = info.GetInt32("glMVBF");
                        MeanTimeToRepair = info.GetInt32("glMTTR");

                        if (GraphicLayout.SaveOutputData)
                        {
                            StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)info.GetValue("glStatSeq", typeof(SyvoLia.Baseclasses.SequenceStatistic));
                        }
                    }
                    catch
                    {
                    }
                    break;
                // Format 4 replaces the single backfill flag with a bitmask for all rock types. It
                // also adds periodic hauled kilos to the saved statistics.
                case 4:
                    GraphicResource = info.GetString("ResourceString");
                    mMaximumCapacityKilo = info.GetInt64("glMaxCapacity");
                    canRecieveRock = info.GetBoolean("glCanRecieveRock");

                    type = (LocationTypeEnum)info.GetValue("glLT", typeof(LocationTypeEnum));
                    Events = info.GetBoolean("glEvents");
                    userPriority = info.GetInt32("UserPrio");
                    LoadingIsDoneAtLocation = info.GetBoolean("loadAtLoc");
                    SeveralLHDCanBeUsed = info.GetBoolean("useSevLHD");
                    PrioritizedLocation = info.GetBoolean("blPzd");
                    AllowLoadingFromArea = info.GetInt32("blAlwArea");
                    OnlyAllowRockFromOneArea = info.GetBoolean("blOnlyAllow");
                    DisableLocationWhenSectionBecomesDone = info.GetBoolean("blDisable");
                    AlwaysAllowRockFromOneArea = info.GetBoolean("blAlwAlways");
                    StartDelay = (SyvoLia.Baseclasses.DistributionInfoList)info.GetValue("startDelay", typeof(SyvoLia.Baseclasses.DistributionInfoList));
                    lTSettings = (LTStatisticSettings)info.GetValue("LTSett", typeof(LTStatisticSettings));
                    area = info.GetInt32("grMA");
                    VehicleDecidesDestination = info.GetBoolean("glVDD");
                    MaximumAllowedSize = info.GetInt16("glMAS");
                    if (GraphicLayout.SaveOutputData)
                    {
                        List<long[]> tempStatsPeriodicRecievedKilos = (List<long[]>)info.GetValue("glStatPRK", typeof(List<long[]>));
                        StatisticPeriodicRecievedKilos = ConvertStatisticRecieveKilos(tempStatsPeriodicRecievedKilos);
                        lTStatistic = (LTStatistic)info.GetValue("glStatLT", typeof(LTStatistic)); StatisticTotalHauledKilos = (long[,])info.GetValue("glStatTH", typeof(long[,]));
                    }
                    AutoPlaced = info.GetBoolean("glAP");

                    try
                    {
                        CheckForNewWorkWhenDone = info.GetBoolean("glDOOO");
                        // Bit i of the stored byte decides entry i. For example 5, binary 101,
                        // allows ore and backfill and refuses waste; the default array saves as 3.
                        byte romTo = info.GetByte("glARTTR");
                        for (int i = 0; i < AllowedRockTypeToRecieve.Length; i++)
                        {
                            if ((romTo & (1 << i)) != 0)
                                AllowedRockTypeToRecieve[i] = true;
                            else
                                AllowedRockTypeToRecieve[i] = false;
                        }
                        AllowTransportAlways = info.GetBoolean("glATA");
                        FullLoads = info.GetBoolean("glFL");
                        gANTStart = info.GetInt32("glGS");
                        dependentMasters = (DependentObjectList)info.GetValue("glDML", typeof(DependentObjectList));
                        ExtraLoadingTimeInSeconds = info.GetInt32("glELT");
                        AvailableDate = info.GetDateTime("glADWA");
                        Enable = info.GetBoolean("glEN");
                        UseAvailability = info.GetBoolean("glUA");
                        MeanValueBetweenFailure = info.GetInt32("glMVBF");
                        MeanTimeToRepair = info.GetInt32("glMTTR");
                        if (GraphicLayout.SaveOutputData)
                        {
                            StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)info.GetValue("glStatSeq", typeof(SyvoLia.Baseclasses.SequenceStatistic));
                            StatisticPeriodicHauledKilos = (List<AmountInfo>)info.GetValue("glSPHK", typeof(List<AmountInfo>));
                        }
                    }
                    catch
                    {
                    }
                    break;
                // Format 5 stores received kilos directly as a list of AmountInfo, so no
                // conversion is needed. It adds the slave list and the specific rock type Guid.
                case 5:
                    GraphicResource = info.GetString("ResourceString");
                    mMaximumCapacityKilo = info.GetInt64("glMaxCapacity");
                    canRecieveRock = info.GetBoolean("glCanRecieveRock");

                    type = (LocationTypeEnum)info.GetValue("glLT", typeof(LocationTypeEnum));
                    Events = info.GetBoolean("glEvents");
                    userPriority = info.GetInt32("UserPrio");
                    LoadingIsDoneAtLocation = info.GetBoolean("loadAtLoc");
                    SeveralLHDCanBeUsed = info.GetBoolean("useSevLHD");
                    PrioritizedLocation = info.GetBoolean("blPzd");
                    AllowLoadingFromArea = info.GetInt32("blAlwArea");
                    OnlyAllowRockFromOneArea = info.GetBoolean("blOnlyAllow");
                    DisableLocationWhenSectionBecomesDone = info.GetBoolean("blDisable");
                    AlwaysAllowRockFromOneArea = info.GetBoolean("blAlwAlways");
                    StartDelay = (SyvoLia.Baseclasses.DistributionInfoList)info.GetValue("startDelay", typeof(SyvoLia.Baseclasses.DistributionInfoList));
                    lTSettings = (LTStatisticSettings)info.GetValue("LTSett", typeof(LTStatisticSettings));
                    area = info.GetInt32("grMA");
                    VehicleDecidesDestination = info.GetBoolean("glVDD");
                    MaximumAllowedSize = info.GetInt16("glMAS");
                    if (GraphicLayout.SaveOutputData)
                    {
                        StatisticPeriodicRecievedKilos = (List<AmountInfo>)info.GetValue("glStatPRK", typeof(List<AmountInfo>));
                        lTStatistic = (LTStatistic)info.GetValue("glStatLT", typeof(LTStatistic));
                        StatisticTotalHauledKilos = (long[,])info.GetValue("glStatTH", typeof(long[,]));
                    }
                    AutoPlaced = info.GetBoolean("glAP");

                    try
                    {
                        CheckForNewWorkWhenDone = info.GetBoolean("glDOOO");
                        byte romTo = info.GetByte("glARTTR");
                        for (int i = 0; i < AllowedRockTypeToRecieve.Length; i++)
                        {
                            if ((romTo & (1 << i)) != 0)
                                AllowedRockTypeToRecieve[i] = true;
                            else
                                AllowedRockTypeToRecieve[i] = false;
                        }
                        AllowTransportAlways = info.GetBoolean("glATA");
                        FullLoads = info.GetBoolean("glFL");
                        gANTStart = info.GetInt32("glGS");
                        dependentMasters = (DependentObjectList)info.GetValue("glDML", typeof(DependentObjectList));
                        ExtraLoadingTimeInSeconds = info.GetInt32("glELT");
                        AvailableDate = info.GetDateTime("glADWA");
                        Enable = info.GetBoolean("glEN");
                        UseAvailability = info.GetBoolean("glUA");
                        MeanValueBetweenFailure = info.GetInt32("glMVBF");
                        MeanTimeToRepair = info.GetInt32("glMTTR");
                        if (GraphicLayout.SaveOutputData)
                        {
                            StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)info.GetValue("glStatSeq", typeof(SyvoLia.Baseclasses.SequenceStatistic));
                            StatisticPeriodicHauledKilos = (List<AmountInfo>)info.GetValue("glSPHK", typeof(List<AmountInfo>));
                        }
                        // Slaves are restored only from format 5 on. Earlier formats leave
                        // dependentSlaves null until a slave is added.
                        dependentSlaves = (DependentObjectList)info.GetValue("glDSL", typeof(DependentObjectList));
                        SpecificAllowedRockTypeToRecieveGuid = (Guid)info.GetValue("glSRTTR", typeof(Guid));
                    }
                    catch { }
                    break;
                // Formats 6 and 7 share one reader. They differ only in the disable date pair,
                // which is guarded by baseVersion > 6 below.
                case 6:
                case 7:
                    GraphicResource = info.GetString("ResourceString");
                    mMaximumCapacityKilo = info.GetInt64("glMaxCapacity");
                    canRecieveRock = info.GetBoolean("glCanRecieveRock");

                    type = (LocationTypeEnum)info.GetValue("glLT", typeof(LocationTypeEnum));
                    Events = info.GetBoolean("glEvents");
                    userPriority = info.GetInt32("UserPrio");
                    LoadingIsDoneAtLocation = info.GetBoolean("loadAtLoc");
                    SeveralLHDCanBeUsed = info.GetBoolean("useSevLHD");
                    PrioritizedLocation = info.GetBoolean("blPzd");
                    AllowLoadingFromArea = info.GetInt32("blAlwArea");
                    OnlyAllowRockFromOneArea = info.GetBoolean("blOnlyAllow");
                    DisableLocationWhenSectionBecomesDone = info.GetBoolean("blDisable");
                    AlwaysAllowRockFromOneArea = info.GetBoolean("blAlwAlways");
                    StartDelay = (SyvoLia.Baseclasses.DistributionInfoList)info.GetValue("startDelay", typeof(SyvoLia.Baseclasses.DistributionInfoList));
                    lTSettings = (LTStatisticSettings)info.GetValue("LTSett", typeof(LTStatisticSettings));
                    area = info.GetInt32("grMA");
                    VehicleDecidesDestination = info.GetBoolean("glVDD");
                    MaximumAllowedSize = info.GetInt16("glMAS");
                    if (GraphicLayout.SaveOutputData)
                    {
                        StatisticPeriodicRecievedKilos = (List<AmountInfo>)info.GetValue("glStatPRK", typeof(List<AmountInfo>));
                        lTStatistic = (LTStatistic)info.GetValue("glStatLT", typeof(LTStatistic));
                        StatisticTotalHauledKilos = (long[,])info.GetValue("glStatTH", typeof(long[,]));
                    }
                    AutoPlaced = info.GetBoolean("glAP");

                    try
                    {
                        CheckForNewWorkWhenDone = info.GetBoolean("glDOOO");
                        byte romTo = info.GetByte("glARTTR");
                        for (int i = 0; i < AllowedRockTypeToRecieve.Length; i++)
                        {
                            if ((romTo & (1 << i)) != 0)
                                AllowedRockTypeToRecieve[i] = true;
                            else
                                AllowedRockTypeToRecieve[i] = false;
                        }
                        AllowTransportAlways = info.GetBoolean("glATA");
                        FullLoads = info.GetBoolean("glFL");
                        gANTStart = info.GetInt32("glGS");
                        dependentMasters = (DependentObjectList)info.GetValue("glDML", typeof(DependentObjectList));
                        ExtraLoadingTimeInSeconds = info.GetInt32("glELT");
                        AvailableDate = info.GetDateTime("glADWA");
                        Enable = info.GetBoolean("glEN");
                        UseAvailability = info.GetBoolean("glUA");
                        MeanValueBetweenFailure = info.GetInt32("glMVBF");
                        MeanTimeToRepair = info.GetInt32("glMTTR");
                        dependentSlaves = (DependentObjectList)info.GetValue("glDSL", typeof(DependentObjectList));
                        SpecificAllowedRockTypeToRecieveGuid = (Guid)info.GetValue("glSRTTR", typeof(Guid));
                        StartedTime = info.GetSingle("glST");
                        FinishTime = info.GetSingle("glFT");
                        // Statistics, mineral amounts and the start state sit in their own try. A
                        // failure there still lets the rock clearing settings below be read.
                        try
                        {
                            if (GraphicLayout.SaveOutputData)
                            {
                                StatisticsSequence = (SyvoLia.Baseclasses.SequenceStatistic)info.GetValue("glStatSeq", typeof(SyvoLia.Baseclasses.SequenceStatistic));
                                StatisticPeriodicHauledKilos = (List<AmountInfo>)info.GetValue("glSPHK", typeof(List<AmountInfo>));
                                StatisticPeriodicDrilledMeters = (List<AmountInfo>)info.GetValue("glSPDM", typeof(List<AmountInfo>));
                                StatisticPeriodicWaitTimesForActivities = (List<InfoList>)info.GetValue("glSPWT", typeof(List<InfoList>));
                            }
                            MineralAmounts = (MineralAmountList)info.GetValue("glMA", typeof(MineralAmountList));
                            StartInfo = (StartState)info.GetValue("glSI", typeof(StartState));
                        }
                        catch { }
                        AllowUntouchedRockToBeCleared = info.GetBoolean("glAURTC");
                        TimeBetweenCheckToClearRock = info.GetUInt32("glTBCTCR");
                        TimesBetweenCheckToClear = info.GetInt16("glTsBCTC");
                        // Only format 7 carries the disable date. A format 6 file keeps
                        // UseDisableDate false and DisableDate at DateTime.MaxValue.
                        if (baseVersion > 6)
                        {
                            UseDisableDate = info.GetBoolean("glUDD");
                            DisableDate = info.GetDateTime("glDD");
                        }
                    }
                    catch
                    {
                    } break;
                // Any number above 7 or below 1 is rejected, which stops deserialization of the
                // whole object.
                default:
                    throw new Exception("Not supported version for base graphic location class!");
            }
        }

        
		/// <summary>
		/// Implementation of the ISerializable interface.
		/// Stores data of interest to memory before the serialization process.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
            // The base class adds its own keys to the same SerializationInfo first. AddValue
            // throws on a duplicate name, so the keys below must differ from the base class keys.
            base.GetObjectData(info, context);

            // Always format 7. The deserialization constructor must keep a case for every number
            // written here, so changing the key set needs a new number here and a matching case
            // there.
            info.AddValue("grBaseVersion", 7); //Version number of the BaseGraphicObjects data
            info.AddValue("glLT", type);
            info.AddValue("ResourceString", GraphicResource);
			info.AddValue("glMaxCapacity", mMaximumCapacityKilo);
			info.AddValue("glCanRecieveRock", canRecieveRock);
			// Writes the field rather than the virtual Events property.
			info.AddValue("glEvents", events);
			info.AddValue("UserPrio", userPriority);
			info.AddValue("loadAtLoc", LoadingIsDoneAtLocation);
			info.AddValue("useSevLHD", SeveralLHDCanBeUsed);
			info.AddValue("blPzd", PrioritizedLocation);
			info.AddValue("blAlwArea", AllowLoadingFromArea);
			info.AddValue("blOnlyAllow", OnlyAllowRockFromOneArea);
			info.AddValue("blDisable", DisableLocationWhenSectionBecomesDone);
			info.AddValue("blAlwAlways", AlwaysAllowRockFromOneArea);
            info.AddValue("startDelay", StartDelay);
			info.AddValue("LTSett", lTSettings);
			info.AddValue("grMA", area);
			info.AddValue("glVDD", VehicleDecidesDestination);
			info.AddValue("glMAS",MaximumAllowedSize);
			info.AddValue("glDOOO",CheckForNewWorkWhenDone);
			info.AddValue("glATA",AllowTransportAlways);
            info.AddValue("glAP", AutoPlaced);
			info.AddValue("glFL",FullLoads);
			info.AddValue("glGS",gANTStart);
            // Either list may be null and is written as it is; formats 3 and 5 onward read them
            // back under these keys.
            info.AddValue("glDML",dependentMasters);
            info.AddValue("glDSL", dependentSlaves);
			info.AddValue("glELT", ExtraLoadingTimeInSeconds);
			info.AddValue("glADWA",AvailableDate);
			info.AddValue("glEN", Enable);
			info.AddValue("glUA", UseAvailability);
			info.AddValue("glMVBF", MeanValueBetweenFailure);
			info.AddValue("glMTTR", MeanTimeToRepair);
            // Packs the allowed rock types into one byte, setting bit i when entry i is true. The
            // defaults { true, true, false } give 1 + 2 = 3. An entry past index 7 would shift
            // outside the byte and be lost.
            byte romTo = 0;
            for (int i = 0; i < AllowedRockTypeToRecieve.Length; i++)
            {
                if (AllowedRockTypeToRecieve[i])
                    romTo |= (byte)(1 << i);
            }
            info.AddValue("glARTTR", romTo);
            info.AddValue("glSRTTR", SpecificAllowedRockTypeToRecieveGuid);
            info.AddValue("glST", StartedTime); info.AddValue("glFT", FinishTime);
            info.AddValue("glAURTC", AllowUntouchedRockToBeCleared);
            info.AddValue("glTBCTCR", TimeBetweenCheckToClearRock);
            info.AddValue("glTsBCTC", TimesBetweenCheckToClear);
            info.AddValue("glMA", this.MineralAmounts);

            info.AddValue("glUDD", UseDisableDate);
            info.AddValue("glDD",DisableDate);

            // An empty start state is dropped before saving, which also sets this object's own
            // StartInfo to null. The cast to object selects the AddValue overload that accepts a
            // null reference.
            if (StartInfo != null && StartInfo.IsEmpty) StartInfo = null;
                
            info.AddValue("glSI",(object)StartInfo);

            // Statistics keys are written only when output data is saved, matching the
            // SaveOutputData checks in the reading constructor. Any exception here is swallowed:
            // the keys added before the failure stay and the rest are left out.
            try
            {
                if (GraphicLayout.SaveOutputData)
                {
                    info.AddValue("glStatPRK", StatisticPeriodicRecievedKilos);
                    info.AddValue("glStatLT", lTStatistic);
                    info.AddValue("glStatTH", StatisticTotalHauledKilos);
                    info.AddValue("glStatSeq", StatisticsSequence);
                    info.AddValue("glSPHK", StatisticPeriodicHauledKilos);
                    info.AddValue("glSPDM", StatisticPeriodicDrilledMeters);
                    info.AddValue("glSPWT", StatisticPeriodicWaitTimesForActivities);
                }
            }
            catch
            {
            }
		}//GetObjectData
		#endregion
        /// <summary>
        /// Turns the older per-period long arrays into AmountInfo entries, using the list index as
        /// the period number. Arrays whose entries are all zero are skipped, and a result with no
        /// entries gives null rather than an empty list. For example, [[0,0,0],[5,0,0],[0,0,2]]
        /// yields periods 1 and 2. The input list must not be null.
        /// </summary>
        private List<AmountInfo> ConvertStatisticRecieveKilos(List<long[]> list2Convert)
        {
            List<AmountInfo> returnList = new List<AmountInfo>();
            for (int i = 0; i < list2Convert.Count; i++)
                for (int j = 0; j < list2Convert[i].Length; j++)
                {
                    // The break after the first non-zero entry makes each period appear at most
                    // once, carrying its whole array.
                    if (list2Convert[i][j] != 0)
                    {
                        AmountInfo amtInfo = new AmountInfo(i, list2Convert[i]);
                        returnList.Add(amtInfo);
                        break;
                    }
                }
            if (returnList.Count == 0) return null;
            return returnList;
        }

        #region ICloneable Members

		/// <summary>
		/// Creates a deep copy of this locations. All members in this object and subobjects are cloned.
		/// </summary>
		public BaseGraphicLocation Clone()
		{
			// Makes a deep copy by serializing this object to memory with BinaryFormatter and
			// reading it back. The copy therefore goes through GetObjectData and the format 7
			// branch of the deserialization constructor. ResetBeforeSave runs on this object
			// itself first. Any failure is written to the console and null is returned, so callers
			// must check the result.
			BaseGraphicLocation temp=null;
            MemoryStream stream = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
			try
			{
                ResetBeforeSave();
                bf.Serialize(stream, this);
                stream.Position = 0;
                temp = (BaseGraphicLocation)bf.Deserialize(stream);
                stream.Close();
			}
			catch(Exception e)
			{
                if (stream != null && stream.CanRead)
                    stream.Close();
                Console.WriteLine("I Base graphic loc " + this.description + " Fel:" + e.Message);
			}
			return temp;
		}

		/// <summary>
		/// Gets 3dfile from manifest resource stream
		/// </summary>
		public virtual byte[] Get3DObjectResource()
		{
            Assembly myAssembly = null;
			myAssembly = Assembly.GetExecutingAssembly();
			// Looks up the embedded resource named by GraphicResource in the assembly that
			// contains this code. A name that matches no resource gives no stream, and the method
			// returns null.
			Stream myStream = myAssembly.GetManifestResourceStream(GraphicResource);
            if(myStream!=null)
            {
                // The buffer is sized from the stream length and filled by a single Read call.
                byte[] streamByte = new byte[myStream.Length];
                //convert stream to byte array
                myStream.Read(streamByte, 0, streamByte.Length);
                myStream.Close();
                return streamByte;
            }
			return null;
		}
		#endregion


		/// <summary>
		/// Override the base method to show the property window for the parameter definitions.
		/// </summary>
		public virtual Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{
			// Base locations have no property window, so callers must handle null; subclasses
			// override this to supply one.
			return null;
		}

		/// <summary>
		/// Function replaces the values in an databuffer list to new values, for exampe
		/// if new work has been created, the the list is updated with new id refering to the new work
		/// </summary>
		public virtual void UpdateTransportDestinations(int fromID, int toID)
		{
		}
		/// <summary>
		/// Default check that accepts any location and reports no error. The ref lists are left
		/// untouched; subclasses override it to add their own requirements.
		/// </summary>
		public virtual bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
		{
            error = "";
			return true;
		}


		/// <summary>
		/// Stop all events from generating.
		/// </summary>
		public virtual void CleanUp()
		{
			// Events are turned off first. Each removal takes the entry out of its list and tells
			// the other side, so the loops end once the lists are empty.
			Events =false;
            // It is ok to remove all dependent masters since they delete there slaves and them self
            if (DependentMasters != null)
                while (DependentMasters.Count > 0)
                    RemoveDependentMaster((IDependentMasterGraphic)DependentMasters[0].TheObject);
            // First check that there is any slaves and if there is, remove don't remove master since master will remove slaves
            if (dependentSlaves != null)
                while (DependentSlaves.Count > 0)
                {
                    // An entry with no live object cannot be passed to RemoveDependentSlave, which
                    // needs the slave's ID. Such an entry is dropped from the list directly
                    // instead.
                    if (dependentSlaves[0].TheObject == null)
                    {
                        dependentSlaves.RemoveAt(0);
                        continue;
                    }
                    RemoveDependentSlave((IDependentSlaveGraphic)dependentSlaves[0].TheObject);
                }
        }//Cleanup

		/// <summary>
		/// Pulls the results of a finished run from the simulation location into the fields that
		/// GetObjectData and SaveToDatabase persist. It then drops the reference, so a second call
		/// does nothing. With no simulation location, nothing changes.
		/// </summary>
		public virtual void CopyStatisticsFromSimLocation()
		{
			if(SimLocation!=null)
			{
				lTStatistic = SimLocation.LTStatistic;
				StatisticPeriodicRecievedKilos = SimLocation.StatisticPeriodicRecievedKilos;
                StatisticTotalHauledKilos = SimLocation.StatisticTotalHauledKilos;

                // An empty sequence from the run does not replace a sequence already held, for
                // example one loaded from a file.
                if (SimLocation.StatisticsSequence.Count > 0)
                {
                    StatisticsSequence = SimLocation.StatisticsSequence;
                }
                StatisticPeriodicHauledKilos = SimLocation.StatisticPeriodicHauledKilos;
                StatisticPeriodicDrilledMeters = SimLocation.StatisticPeriodicDrilledMeters;
                StartedTime = (Single)SimLocation.StartedTime;
                FinishTime = SimLocation.FinishTime;
                StatisticPeriodicWaitTimesForActivities = SimLocation.StatisticPeriodicWaitTimesForActivities;

				SimLocation=null;
			}
		}//CopyStatisticsFromSimLocation


		/// <summary>
		/// For potentially having an extra list of faceprofiles with 3d information of faces for example.
		/// </summary>
		public virtual void RemoveUseFaceProfiles()
		{
		}

        public void NewLength(int length)
        {
        }
        /// <summary>
        /// This method for creating dependent (slave) relations is only provided for UI use
        /// to avoid strange behaviour if master is in addition to adding this slave to
        /// its dependentMasters list forgets to update us!!
        /// </summary>
        public DependentObject AddDependentMaster(IDependentMasterGraphic master, TriggerTypeEnum depType, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum addInfo)
        {
            // Don't allow adding the same twice
            if (dependentMasters == null) dependentMasters = new DependentObjectList();
            // A master already linked under the same ID is not added again, and the call returns
            // null. The mode decides how far the link spreads. Both and OmitSlave also ask the
            // master to record this location as a slave, passing OmitMaster so the master does not
            // call back; OmitMaster records only this side.
            if (dependentMasters.FindObject(master.ID) == null)
            {
                DependentObject d;
                switch (addInfo)
                {
                    case ModifyDependentEnum.Both:
                        d = new DependentObject(master.ID, true, depType, linkType, timeFromEvent, master);
                        DependentMasters.Add(d);
                        // A master ending after the current start pushes the start later. Through
                        // the GANTStart setter, the start becomes the latest GANTEnd of all
                        // masters with a live object. For example, masters ending at 20 and 30
                        // give a start of 30 and an end of 40.
                        if (master.GANTEnd > gANTStart)
                            GANTStart = master.GANTEnd;
                        master.AddDependentSlave(this, depType, triggerOn, linkType, timeFromEvent, ModifyDependentEnum.OmitMaster);
                        return d;
                    case ModifyDependentEnum.OmitMaster:
                        d = new DependentObject(master.ID, true, depType, linkType, timeFromEvent, master);
                        DependentMasters.Add(d);
                        if (master.GANTEnd > gANTStart) GANTStart = master.GANTEnd;
                        return d;
                    case ModifyDependentEnum.OmitSlave:
                        // Only this mode checks for loops. The link is refused, and null returned,
                        // if this location already sits below the master or above it in the
                        // dependency graph.
                        if (CanSlaveHaveMaster(master))
                        {
                            d = new DependentObject(master.ID, true, depType, linkType, timeFromEvent, master);
                            DependentMasters.Add(d);
                            if (master.GANTEnd > gANTStart) GANTStart = master.GANTEnd; 
                            master.AddDependentSlave(this, depType, triggerOn, linkType, timeFromEvent, ModifyDependentEnum.OmitMaster);
                            return d;
                        }
                        break;
                }
            }
            return null;
        }


        public void RemoveDependentMaster(IDependentMasterGraphic master)
        {
            // Requires DependentMasters to be non-null. If no master with that ID is linked,
            // nothing happens, so a second call for the same master has no effect.
            DependentObject temp = DependentMasters.FindObject(master.ID);
            if (temp != null)
            {
                DependentMasters.Remove(temp);
                // The master is told to drop this slave as well, so both lists stay in step.
                master.RemoveDependentSlave(this);

                int masterStart=0;
                if (master.GANTEnd == gANTStart)
                {
                    for (int i = 0; i < DependentMasters.Count; i++)
                    {
                        if (DependentMasters[i].GANTEnd > gANTStart)
                            masterStart = master.GANTEnd;
                    }
                }
                // The assignment goes through the GANTStart setter. Whenever the value differs
                // from the current start, the setter recomputes the start from the masters left in
                // the list.
                GANTStart = masterStart;
            }
        }
        public void RemoveDependentSlave(IDependentSlaveGraphic slave)
        {
            // Mirror of RemoveDependentMaster for the slave list, and dependentSlaves must be
            // non-null. The slave is told to drop this master. The start is then passed through
            // the GANTStart setter, which recomputes it from this location's masters.
            DependentObject temp = dependentSlaves.FindObject(slave.ID);
            if (temp != null)
            {
                DependentSlaves.Remove(temp);
                slave.RemoveDependentMaster(this);
                int masterStart = 0;
                if (slave.GANTEnd == gANTStart)
                {
                    for (int i = 0; i < dependentSlaves.Count; i++)
                    {
                        if (dependentSlaves[i].GANTEnd > gANTStart)
                            masterStart = (int)slave.GANTEnd;
                    }
                }
                GANTStart = masterStart;
            }
        }
        /// <summary>
        /// Decides whether master may become a master of this location by walking the dependency
        /// graph breadth first. It returns false if this location's ID is found among the master's
        /// slaves at any depth. It also returns false, when the master is itself a slave, if the ID
        /// is found among the master's masters at any depth. Otherwise it returns true. For
        /// example, if this location already masters the proposed master, the second walk finds it
        /// and the link is refused.
        /// </summary>
        public bool CanSlaveHaveMaster(IDependentMasterGraphic master)
        {
            DependentObject dependentObject = null;

            // Check if master has dependents
            if (master.DependentSlaves != null)
            {
                // GetRange copies the list, so entries can be removed while walking without
                // changing the master's own list. No visited set is kept, so an object reachable
                // along several paths is examined once per path.
                List<DependentObject> dependentObjects = master.DependentSlaves.GetRange(0, master.DependentSlaves.Count);
                if (dependentObjects != null)
                {
                    while (dependentObjects != null && dependentObjects.Count > 0)
                    {
                        dependentObject = dependentObjects[0];
                        dependentObjects.RemoveAt(0);
                        if (dependentObject.DependentID == ID)
                            return false; // We have found a dependent object that is slave to our master
                        // Only entries whose object is itself a master are expanded further; an
                        // entry holding null or a plain slave ends that branch.
                        if (dependentObject.TheObject is IDependentMasterGraphic && ((IDependentMasterGraphic)dependentObject.TheObject).DependentSlaves != null)
                            dependentObjects.AddRange(((IDependentMasterGraphic)dependentObject.TheObject).DependentSlaves);
                    }
                }
            }
            // Check if master has dependents
            if (master is IDependentSlaveGraphic)
            {
                IDependentSlaveGraphic slaveMaster = (IDependentSlaveGraphic)master;
                if (slaveMaster.DependentMasters != null)
                {
                    // Same walk upward through the master's own masters, expanding only entries
                    // whose object is itself a slave.
                    List<DependentObject> dependentObjects = slaveMaster.DependentMasters.GetRange(0, slaveMaster.DependentMasters.Count);
                    if (dependentObjects != null)
                    {
                        while (dependentObjects != null && dependentObjects.Count > 0)
                        {
                            dependentObject = dependentObjects[0];
                            dependentObjects.RemoveAt(0);
                            if (dependentObject.DependentID == ID)
                                return false; // We have found a dependent object that is slave to our master
                            if (dependentObject.TheObject is IDependentSlaveGraphic && ((IDependentSlaveGraphic)dependentObject.TheObject).DependentMasters != null)
                                dependentObjects.AddRange(((IDependentSlaveGraphic)dependentObject.TheObject).DependentMasters);
                        }
                    }
                }
            }
            return true;
        }

        public void RemoveAllDependentObjects(DependentTypeEnum dependentType, TypeEnum typeToRemove)
		{
			// Removes links on the chosen side (masters, slaves or both), filtered by whether the
			// linked object is a section. full is true while the master list is processed and
			// false for the slave list. With Both and no master list, the walk starts directly on
			// the slaves.
			DependentObjectList dependentObjects = null;
			bool full = true;
			if (dependentType == DependentTypeEnum.Both || dependentType == DependentTypeEnum.Masters)
			{
				dependentObjects = dependentMasters;
				if (dependentObjects == null && dependentType == DependentTypeEnum.Both)
				{
					dependentObjects = dependentSlaves;
					full = false;
				}
			}
			else
			{
				dependentObjects = dependentSlaves;
				full = false;
			}
			while (dependentObjects != null)
			{
				for (int i = 0; i < dependentObjects.Count; i++)
				{
					// && binds tighter than ||, so this reads: Both, or Object and the entry is
					// not a section, or Section and the entry is a section.
					if (typeToRemove == TypeEnum.Both || typeToRemove == TypeEnum.Object && !dependentObjects[i].ObjectTypeIsSection ||
						typeToRemove == TypeEnum.Section && dependentObjects[i].ObjectTypeIsSection)
					{
						if (full)
						{
							IDependentMasterGraphic dependentMaster = (IDependentMasterGraphic)dependentObjects[i].TheObject;
							RemoveDependentMaster(dependentMaster);
						}
						else
						{
							IDependentSlaveGraphic dependentSlave = (IDependentSlaveGraphic)dependentObjects[i].TheObject;
							RemoveDependentSlave(dependentSlave);
						}
						// The remove call takes the entry out of this same list, so the index
						// steps back to examine the entry that moved into its place. For example,
						// removing index 1 of three entries makes the old index 2 the new index 1.
						i--;
					}
				}
				// After the master pass, Both continues with the slave list; in every other case
				// the loop ends here.
				dependentObjects = null;
				if (dependentType == DependentTypeEnum.Both && full)
				{
					dependentObjects = dependentSlaves;
				}
				full = false;
			}
		}

		/// <summary>
		/// Empties only the master list, creating it when null. The masters are not told and the
		/// slave list is untouched, unlike RemoveDependentMaster.
		/// </summary>
		public void ClearDependentObjects()
		{
			if (dependentMasters != null)
				dependentMasters.Clear();
			else
				dependentMasters = new DependentObjectList();
        }
        /// <summary>
        /// Refuses every rock type. The specific rock Guid is left as it is.
        /// </summary>
        public void AllowNoRock()
        {
            for (int i = 0; i < AllowedRockTypeToRecieve.Length; i++)
                AllowedRockTypeToRecieve[i] = false;
        }

        internal virtual void FaceProfileListChanged(GraphicFaceProfileList list)
        {
        }

        internal virtual void RockPropertyListChanged(GraphicRockProfileList list)
        {
            // Forget the specific rock type if it no longer exists
            if (!SpecificAllowedRockTypeToRecieveGuid.Equals(Guid.Empty) && list.FindProfile(SpecificAllowedRockTypeToRecieveGuid) == null)
                SpecificAllowedRockTypeToRecieveGuid = Guid.Empty;
        }

        /// <summary>
        /// Copies the user settings onto a new simulation location; subclasses call it while
        /// building their MineLocation. LoadUntilEmpty is the inverse of FullLoads.
        /// </summary>
        protected void SetSimLocationProperties(MineLocation loc)
        {
            loc.LoadUntilEmpty = !FullLoads;
            loc.SetID(ID);
            loc.Name = this.description;
            loc.Area = area;
            // The height is the z coordinate of this object's position, truncated toward zero by
            // the cast; for example, -12.7 becomes -12.
            loc.Zelevation = (int)GetSpace().GetPosition().coord[2];
            loc.ExtraLoadingTimeInSeconds = ExtraLoadingTimeInSeconds;
            // The same array instance is assigned, so later changes to the allowed types here are
            // seen by the simulation location too.
            loc.AllowedRockTypeToRecieve = AllowedRockTypeToRecieve;
            loc.Enable = Enable;
            loc.AvailableDate = AvailableDate;
            // A Guid that matches no defined rock profile is ignored, and the simulation location
            // keeps its own value.
            if (!SpecificAllowedRockTypeToRecieveGuid.Equals(Guid.Empty))
            {
                GraphicRockProfile rockProfile = DataStorage.Instance.DefinedRockProfiles.FindProfile(SpecificAllowedRockTypeToRecieveGuid);
                if (rockProfile != null)
                    loc.CanOnlyRecieveSpecificRockID = rockProfile.ID;
            }
            // Without rock clearing, the two intervals are not copied and the simulation location
            // keeps its own values.
            if (AllowUntouchedRockToBeCleared)
            {
                loc.TimeToCheckToClearRock = TimeBetweenCheckToClearRock;
                loc.TimesBetweenCheckToClear = TimesBetweenCheckToClear;
            }
            loc.MineralAmounts = MineralAmounts;
        }

        /// <summary>
        /// Returns true when no master link has the given trigger type, and false as soon as one
        /// does; the loop stops at the first match. dependentMasters must be non-null.
        /// </summary>
        internal virtual bool DependentObjectCompleted(TriggerTypeEnum triggerOn)
        {
            int index;
            for (index = 0; index < dependentMasters.Count && dependentMasters[index].DependentType != triggerOn; index++) ;
            if (index >= dependentMasters.Count)
                return true;
            return false;
        }
        #region property area

		/// <summary>
		/// Amount of rock the location can handle. If this value is -1 the limit is unlimited
		/// </summary>
		public long MaximumCapacityKilo
		{
			get{return mMaximumCapacityKilo;}
			set
			{
				// Accepts -1 for unlimited or any positive value; for example, 0 or -5 throws.
				if(value!=-1 && value<=0)
					throw new Exception("Maximum capacity must be unlimited or above 0!");
				mMaximumCapacityKilo=value;
			}
		}

		/// <summary>
		/// Indicates if the location can accept rock with status available or not.
		/// </summary>
		public bool CanRecieveRock
		{
			get{return canRecieveRock;}
		}

		/// <summary>
		/// Indicates if the location will report events until opened property window.
		/// Use this property to check wheather you can create new windows or not.
		/// </summary>
		public virtual bool Events
		{
			get{return events;}
			set{events=value;}
		}

		public int UserPriority
		{
			get{return userPriority;}
			set{userPriority=value;}
		}

		public virtual TransportMethodEnum[] AllowedTransportMethods
		{
			get{return null;}
		}

		/// <summary>
		/// Indicates what area the location is placed in which all vehicle are only allowed to operate in
		/// </summary>
		public int Area
		{
			get{return area;}
			set{area=value;}
		}
		/// <summary>
		/// Indicates wheather the location will log data to LTStatistic objects.
		/// </summary>
		public LTStatisticSettings LTSettings
		{
			get{return lTSettings;}
			set{lTSettings=value;}
		}

		/// <summary>
		/// Starts a new loading/transport statistic period on the simulation location, when it keeps them.
		/// </summary>
		public void NewLoadingTransportStatisticPeriod()
		{
			// Acts only when the current simulation location keeps loading and transport statistic
			// periods. With none, or once CopyStatisticsFromSimLocation has cleared SimLocation,
			// the call does nothing.
			ILoadingTransportStatisticsPeriod period = SimLocation as ILoadingTransportStatisticsPeriod;
			if (period != null)
				period.NewLoadingTransportStatisticPeriod();
		}

		/// <summary>
		/// Indicates wheather the location has logged data to LTStatistic objects.
		/// </summary>
		public LTStatistic LTStatistic
		{
			get{return lTStatistic;}
		}

        public LocationTypeEnum Type
        {
            get { return type; }
        }

        public DependentObjectList DependentMasters
        {
            get { return dependentMasters; }
        }

		public int GANTStart
		{
			get
			{
				return gANTStart;
			}
			set
			{
				// The value only triggers a recompute. The start becomes the latest GANTEnd among
				// masters with a live object, or 0 when there are none. Setting the value the
				// start already has does nothing.
				if (gANTStart != value)
				{
					int masterStart = 0;
					if (DependentMasters != null)
					{
						for (int i = 0; i < DependentMasters.Count; i++)
						{
							if (DependentMasters[i].TheObject != null && DependentMasters[i].GANTEnd > masterStart)
								masterStart = DependentMasters[i].GANTEnd;
						}
					}
					if (masterStart != gANTStart) 
						gANTStart = masterStart;
				}
			}
		}
		public int GANTEnd
		{
			get 
			{
                // Every location spans a fixed 10 units on the schedule, so a start of 30 ends at
                // 40.
                return gANTStart + 10;
			}
		}

        public bool DoesSequenceStatisticExist
        {
            get
            {
                if (StatisticsSequence != null && StatisticsSequence.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public SyvoLia.Baseclasses.SequenceStatistic StatisticsSequence
        {
            get
            {
                return statisticsSequence;
            }
            set
            {
                statisticsSequence = value;
            }
        }

        public ItemInfoNode ItemLink
        {
            get
            {
                return itemLink;
            }
            set
            {
                itemLink = value;
            }

        }

        public virtual void ObjectRemoved(BaseGraphicLocation loc2Remove)
        {

        }
        #endregion property area

        public virtual void ShiftScheduleListChanged(GraphicShiftScheduleList list)
        {
        }

        /// <summary>
        /// Returns ActivityCycles. Will only have helpful values for V2LHD!!
        /// </summary>
        public virtual List<ActivityList> ActivityCycles
        {
            get 
            {  return null; }
        }
        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Sorts locations by description using string CompareTo, which compares by culture.
            // obj must be a BaseGraphicLocation, or the cast throws.
            BaseGraphicLocation tempLoc = (BaseGraphicLocation) obj;
            return description.CompareTo(tempLoc.description);
        }

        #endregion

        #region IDatabaseStorage Members

        public virtual void LoadFromDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
        {
            // Rebuilds the location from one row of the objects table. It then fills vertices,
            // lines, faces and start delays, and statistics when OutputDataExist is set, by
            // querying child tables on the row's ID. info is always set to false, and a null
            // dataRow leaves the object unchanged.
            info = false;
            if (dataRow != null)
            {
                // objectID is the database row key that the geometry, time and statistic tables
                // use, while LocID is the location's own ID. The periodic amounts are keyed by the
                // latter.
                int objectID = Convert.ToInt32(dataRow["ID"]);
                SetID(Convert.ToInt32(dataRow["LocID"]));
                this.description = Convert.ToString(dataRow["ObjName"]);
                GraphicResource = Convert.ToString(dataRow["ResourceString"]);
                mMaximumCapacityKilo = Convert.ToInt64(dataRow["MaxCapacity"]);
                canRecieveRock = Convert.ToBoolean(dataRow["CanRecieveRock"]);
                LoadingIsDoneAtLocation = Convert.ToBoolean(dataRow["LoadAtLoc"]);
                SeveralLHDCanBeUsed = Convert.ToBoolean(dataRow["SeveralLHDCanBeUsed"]);
                PrioritizedLocation = Convert.ToBoolean(dataRow["PrioritizedLocation"]);
                userPriority = Convert.ToInt32(dataRow["UserPriority"]);
                AllowLoadingFromArea = Convert.ToInt32(dataRow["AllowLoadingFromArea"]);
                OnlyAllowRockFromOneArea = Convert.ToBoolean(dataRow["OnlyAllowRockFromOneArea"]);
                DisableLocationWhenSectionBecomesDone = Convert.ToBoolean(dataRow["DisableLocWhenSectionBecomesDone"]);
                AlwaysAllowRockFromOneArea = Convert.ToBoolean(dataRow["AlwaysAllowRockFromOneArea"]);
                AvailableDate = Convert.ToDateTime(dataRow["StartDate"]);
                area = Convert.ToInt32(dataRow["Area"]);
                VehicleDecidesDestination = Convert.ToBoolean(dataRow["VehicleDecidesDestination"]);
                MaximumAllowedSize = Convert.ToInt16(dataRow["MaximumAllowedSize"]);
                CheckForNewWorkWhenDone = Convert.ToBoolean(dataRow["CheckForNewWorkWhenDone"]);
                AllowedRockTypeToRecieve[2] = Convert.ToBoolean(dataRow["CanRecieveBackfill"]);
                AllowTransportAlways = Convert.ToBoolean(dataRow["AllowTransportAlways"]);
                AutoPlaced = Convert.ToBoolean(dataRow["AutoPlaced"]);
                FullLoads = Convert.ToBoolean(dataRow["FullLoads"]);
                gANTStart = Convert.ToInt32(dataRow["GantStart"]);
                ExtraLoadingTimeInSeconds = Convert.ToInt32(dataRow["ExtraLoadingTime"]);
                Enable = Convert.ToBoolean(dataRow["Enable"]);
                UseAvailability = Convert.ToBoolean(dataRow["UseAvailability"]);
                Convert.ToBoolean(dataRow["FailureUsesTonnage"]);
                MeanValueBetweenFailure = Convert.ToInt32(dataRow["MeanValueBetweenFailure"]);
                MeanTimeToRepair = Convert.ToInt32(dataRow["MeanTimeToRepair"]);

                // The four transform values are read in the same order SaveToDatabase writes them:
                // tilt, rotation, scale, movement.
                VectorSpace space = GetSpace();
                double[] transform = new double[4];
                transform[0] = Convert.ToDouble(dataRow["lcsTilt"]);
                transform[1] = Convert.ToDouble(dataRow["lcsRotation"]);
                transform[2] = Convert.ToDouble(dataRow["lcsScale"]);
                transform[3] = Convert.ToDouble(dataRow["lcsMovement"]);
                space.SetTransform(transform);
                // SaveToDatabase writes the ID of the current position vertex here, and it is
                // restored onto the vector space.
                space.positionID = Convert.ToInt32(dataRow["PositionID"]);
                bool fixedPosition = Convert.ToBoolean(dataRow["FixedPos"]);
                SetFixedPosition(fixedPosition);

                Disabled = Convert.ToBoolean(dataRow["Disabled"]);
                Convert.ToBoolean(dataRow["GraphicsExist"]);
                Visible = Convert.ToBoolean(dataRow["Visible"]);
                count = Convert.ToInt32(dataRow["CountNr"]);
                bool facesExist = Convert.ToBoolean(dataRow["FacesExist"]);

                // The stored colour, blending and lighting are applied to a new line graphic,
                // which replaces the current drawing graphics.
                float[] colour = null;
                colour = new float[4];
                colour[0] = Convert.ToSingle(dataRow["Rcolour"]);
                colour[1] = Convert.ToSingle(dataRow["Gcolour"]);
                colour[2] = Convert.ToSingle(dataRow["Bcolour"]);
                colour[3] = Convert.ToSingle(dataRow["Acolour"]);
                SectionGraphics lineColour = new SectionGraphics(new Line(), colour);
                ColouredGraphics objectGraphics = lineColour.GetGraphics();
                objectGraphics.SetColour(colour);
                objectGraphics.SetBlend(Convert.ToBoolean(dataRow["Blending"]));
                objectGraphics.SetLight(Convert.ToBoolean(dataRow["Lightning"]));

                ObjectGraphics graphics = new ObjectGraphics(lineColour);
                this.SetDrawingGraphics(graphics);

                bool statisticExist = Convert.ToBoolean(dataRow["OutputDataExist"]);

                // Rows left over from a previously loaded object are cleared first, so the loops
                // below see only this object's geometry. The lines table is cleared whenever the
                // vertices table exists.
                if (dataSet.Tables.Contains(DBTables.ObjectVerticesTable))
                {
                    dataSet.Tables[DBTables.ObjectVerticesTable].Clear();
                    dataSet.Tables[DBTables.ObjectLinesTable].Clear();
                    if (dataSet.Tables.Contains(DBTables.FacesTable))
                        dataSet.Tables[DBTables.FacesTable].Clear();
                }
                // Fill vertices for object
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(
                    String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.ObjectVerticesTable, objectID), dc);
                da.Fill(dataSet, DBTables.ObjectVerticesTable);
                // Create object from rows
                graph = new ArrayList();
                Vertex vrtx = null;
                for (int i = 0; i < dataSet.Tables[DBTables.ObjectVerticesTable].Rows.Count; i++)
                {
                    dataRow = dataSet.Tables[DBTables.ObjectVerticesTable].Rows[i];
                    double[] vertex = new double[3];
                    vertex[0] = Convert.ToDouble(dataRow["ptx"]);
                    vertex[1] = Convert.ToDouble(dataRow["pty"]);
                    vertex[2] = Convert.ToDouble(dataRow["ptz"]);
                    vrtx = new Vertex(vertex);
                    vrtx.SetID(Convert.ToInt32(dataRow["VertexID"]));
                    graph.Add(vrtx);
                }
                // Fill lines for object
                da = DatabaseFactory.CreateDataAdapter(
                 String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.ObjectLinesTable, objectID), dc);
                da.Fill(dataSet, DBTables.ObjectLinesTable);
                Edge edge = null;
                int begin = 0;
                int end = 0;
                int v = 0;
                for (int i = 0; i < dataSet.Tables[DBTables.ObjectLinesTable].Rows.Count; i++)
                {
                    dataRow = dataSet.Tables[DBTables.ObjectLinesTable].Rows[i];
                    edge = new Edge();
                    begin = Convert.ToInt32(dataRow["pt1ID"]);
                    // Linear search for the vertex with this ID among the graph entries. Each
                    // referenced ID must have been loaded; otherwise v reaches graph.Count and the
                    // indexing throws.
                    for (v = 0; v < graph.Count && ((Graph)graph[v]).ID != begin; v++) ; // Find the vertex with this ID
                    edge.begin = (Vertex)graph[v];
                    end = Convert.ToInt32(dataRow["pt2ID"]);
                    for (v = 0; v < graph.Count && ((Graph)graph[v]).ID != end; v++) ; // Find the vertex with this ID
                    edge.end = (Vertex)graph[v];
                    graph.Add(edge);
                }
                if (facesExist)
                {
                    da = DatabaseFactory.CreateDataAdapter(
                      String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.FacesTable, objectID), dc);
                    da.Fill(dataSet, DBTables.FacesTable);
                    Face face = null;
                    object tempObject = null;
                    System.Collections.ArrayList faces = new ArrayList();
                    List<Vertex> vertices = new List<Vertex>();
                    Vertex[] vertexArray = null;
                    for (int i = 0; i < dataSet.Tables[DBTables.FacesTable].Rows.Count; i++)
                    {
                        vertices.Clear();
                        dataRow = dataSet.Tables[DBTables.FacesTable].Rows[i];
                        begin = Convert.ToInt32(dataRow["vertex1ID"]);
                        for (v = 0; v < graph.Count && ((Graph)graph[v]).ID != begin; v++) ; // Find the vertex with this ID
                        vertices.Add((Vertex)graph[v]);
                        begin = Convert.ToInt32(dataRow["vertex2ID"]);
                        for (v = 0; v < graph.Count && ((Graph)graph[v]).ID != begin; v++) ; // Find the vertex with this ID
                        vertices.Add((Vertex)graph[v]);
                        begin = Convert.ToInt32(dataRow["vertex3ID"]);
                        for (v = 0; v < graph.Count && ((Graph)graph[v]).ID != begin; v++) ; // Find the vertex with this ID
                        vertices.Add((Vertex)graph[v]);
                        // A fourth vertex is optional, and a database null means the face is a
                        // triangle.
                        tempObject = dataRow["vertex4ID"];
                        if (tempObject != DBNull.Value)
                        {
                            begin = Convert.ToInt32(dataRow["vertex4ID"]);
                            for (v = 0; v < graph.Count && ((Graph)graph[v]).ID != begin; v++) ; // Find the vertex with this ID
                            vertices.Add((Vertex)graph[v]);
                        }
                        vertexArray = new Vertex[vertices.Count];
                        vertices.CopyTo(vertexArray);
                        face = new Face(vertexArray);
                        faces.Add(face);
                    }
                    this.SetFaces(faces);
                }
                if (dataSet.Tables.Contains(DBTables.ObjectTimesTable))
                    dataSet.Tables[DBTables.ObjectTimesTable].Clear();

                // Type 0 selects start delay rows, the only type SaveToDatabase writes.
                da = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM {0} WHERE ObjectID = {1} AND Type = 0", DBTables.ObjectTimesTable, objectID), dc);
                da.Fill(dataSet, DBTables.ObjectTimesTable);
                if (dataSet.Tables[DBTables.ObjectTimesTable].Rows.Count > 0)
                {
                    // StartDelay is replaced only when rows exist; otherwise any value it already
                    // holds stays.
                    StartDelay = new DistributionInfoList(false);
                    GraphicDistributionInfo gDInfo = null;
                    for (int i = 0; i < dataSet.Tables[DBTables.ObjectTimesTable].Rows.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.ObjectTimesTable].Rows[i];
                        gDInfo = new GraphicDistributionInfo((SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)Convert.ToInt32(dataRow["DistributionType"]));
                        // The distribution type fixes how many values it holds, and they are read
                        // from columns Value1 upward.
                        for (int j = 0; j < gDInfo.ValueList.Length; j++)
                            gDInfo.ValueList[j] = Convert.ToDouble(dataRow[String.Format("Value{0}", j + 1)]);
                        StartDelay.Add(gDInfo);
                    }
                }
                if (statisticExist)
                {
                    if (dataSet.Tables.Contains(DBTables.TotalHauledForObjectsTable))
                        dataSet.Tables[DBTables.TotalHauledForObjectsTable].Clear();
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.TotalHauledForObjectsTable, objectID), dc);
                    da.Fill(dataSet, DBTables.TotalHauledForObjectsTable);
                    if (dataSet.Tables[DBTables.TotalHauledForObjectsTable].Rows.Count > 0)
                    {
                        // Only the first row is used; its six columns Hauled00 to Hauled12 fill
                        // the two by three grid.
                        StatisticTotalHauledKilos = new long[2, 3];
                        dataRow = dataSet.Tables[DBTables.TotalHauledForObjectsTable].Rows[0];
                        for (int i = 0; i < 2; i++)
                            for (int j = 0; j < 3; j++)
                            {
                                // dataRow points to the total hauled row that was just filled.
                                StatisticTotalHauledKilos[i, j] = Convert.ToInt64(dataRow[String.Format("Hauled{0}{1}", i, j)]);
                            }
                    }
                    if (dataSet.Tables.Contains(DBTables.AmountPerPeriodTable))
                        dataSet.Tables[DBTables.AmountPerPeriodTable].Clear();
                    // Queried by this.ID, the location ID set above, to match the MasterID that
                    // SaveToDatabase writes.
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE MasterID = {1}", DBTables.AmountPerPeriodTable, this.ID), dc);
                    da.Fill(dataSet, DBTables.AmountPerPeriodTable);
                    if (dataSet.Tables[DBTables.AmountPerPeriodTable].Rows.Count > 0)
                    {
                        int periodNumer = 0;
                        StatisticPeriodicRecievedKilos = new List<AmountInfo>();
                        long[] temp = null;
                        for (int i = 0; i < dataSet.Tables[DBTables.AmountPerPeriodTable].Rows.Count; i++)
                        {
                            dataRow = dataSet.Tables[DBTables.AmountPerPeriodTable].Rows[i];
                            periodNumer = Convert.ToInt32(dataRow["Period"]);
                            temp = new long[3];
                            StatisticPeriodicRecievedKilos.Add(new AmountInfo(periodNumer, temp));
                            temp[0] = Convert.ToInt64(dataRow["AmountOre"]);
                            temp[1] = Convert.ToInt64(dataRow["AmountWaste"]);
                            // Backfill is written only when positive, so a null column leaves
                            // entry 2 at 0.
                            if (dataRow["AmountBackfill"] != DBNull.Value)
                                temp[2] = Convert.ToInt64(dataRow["AmountBackfill"]);
                        }
                    }
                    if (dataSet.Tables.Contains(DBTables.LTStatFillgradeTable))
                        dataSet.Tables[DBTables.LTStatFillgradeTable].Clear();
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.LTStatFillgradeTable, objectID), dc);
                    da.Fill(dataSet, DBTables.LTStatFillgradeTable);
                    if (dataSet.Tables[DBTables.LTStatFillgradeTable].Rows.Count > 0)
                    {
                        LTStatisticSettings tempLTStatisticSettings = new LTStatisticSettings();
                        tempLTStatisticSettings.FillGrade = true;
                        // A new statistic with only fill grade enabled replaces any earlier one.
                        // SaveToDatabase stores only positive fill grades, so the gaps are
                        // refilled with 0 below.
                        this.lTStatistic = new LTStatistic(tempLTStatisticSettings);
                        int skipPeriods = 0;
                        int periodNumer = 0;
                        for (int i = 0; i < dataSet.Tables[DBTables.LTStatFillgradeTable].Rows.Count; i++)
                        {
                            dataRow = dataSet.Tables[DBTables.LTStatFillgradeTable].Rows[i];
                            periodNumer = Convert.ToInt32(dataRow["Period"]);
                            // Periods that were not stored are filled with 0 so the list index
                            // stays equal to the period number. For example, stored periods 1 and
                            // 3 give [0, 1 value, 0, 3 value].
                            if (periodNumer > skipPeriods)
                            {
                                for (int j = skipPeriods; j < periodNumer; j++)
                                    lTStatistic.StatisticsFillGrade.Add(0);
                                skipPeriods = periodNumer;
                            }
                            ++skipPeriods;
                            lTStatistic.StatisticsFillGrade.Add(Convert.ToDouble(dataRow["Fillgrade"]));
                        }
                    }
                    if (dataSet.Tables.Contains(DBTables.LTStatLocLoadInfoTable))
                        dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Clear();
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.LTStatLocLoadInfoTable, objectID), dc);
                    da.Fill(dataSet, DBTables.LTStatLocLoadInfoTable);
                    if (dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Rows.Count > 0)
                    {
                        int periodNumer = 0;
                        int skipPeriods = -1;
                        List<LocationLoadInfo> dumpAmounts;
                        // Load info reuses the fill grade statistic when one was just created;
                        // otherwise it creates one with dump amounts enabled.
                        if (this.lTStatistic == null)
                        {
                            LTStatisticSettings tempLTStatisticSettings = new LTStatisticSettings();
                            tempLTStatisticSettings.DumpAmount = true;
                            this.lTStatistic = new LTStatistic(tempLTStatisticSettings);
                        }
                        for (int i = 0; i < dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Rows.Count; i++)
                        {
                            dataRow = dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Rows[i];
                            periodNumer = Convert.ToInt32(dataRow["Period"]);
                            if (skipPeriods != periodNumer)
                            {
                                dumpAmounts = new List<LocationLoadInfo>();
                                skipPeriods = periodNumer;
                            }
                            if (periodNumer > skipPeriods)
                            {
                                for (int j = skipPeriods + 1; j < periodNumer; j++)
                                {
                                    lTStatistic.StatisticPeriodDumpInfo.Add(null);
                                }
                                skipPeriods = periodNumer;
                            }
                            int locationID = Convert.ToInt32(dataRow["LocID"]);
                            double loadAmount = Convert.ToDouble(dataRow["Amount"]);

                            // Can't store objects here since the other objects may be loaded after this one
                            // this will result in some smaller complications when editing dependencies
                            // objects will now just have -1 as dependent unless dependency is edited or
                            // GRList.FixList is called at dataload
                        }
                    }
                }
            }
        }

        public virtual int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
        {
            // Adds one row to the objects table, plus child rows for statistics, geometry, faces
            // and start delays, and returns the new row's ID. The whole body sits in one try. A
            // failure is printed to the console, rows already added stay in the DataSet, and the
            // returned ID is whatever was read before the failure, 0 if nothing was. The incoming
            // dataRow is not used; the variable is reused for new rows.
            int rowIndex;
            int objectID = 0;
            try{
            DataRow statisticRow = null;
            dataRow = dataSet.Tables[DBTables.ObjectsTable].NewRow();
            dataSet.Tables[DBTables.ObjectsTable].Rows.Add(dataRow);
            // The ID comes from the auto-increment column that InitDataset sets to count down from
            // -1, so fresh rows get -1, -2 and so on. Child rows below use it as their ObjectID.
            objectID = Convert.ToInt32(dataRow["ID"]);
            dataRow["Layout"] = parentID;
            dataRow["LocID"] = this.ID;
            dataRow["ObjName"] = this.description;
            dataRow["ObjType"] = LocationSpecificType;
            dataRow["ResourceString"] = this.GraphicResource;
            dataRow["MaxCapacity"] = mMaximumCapacityKilo;
            dataRow["CanRecieveRock"] = canRecieveRock;
            dataRow["LoadAtLoc"] = LoadingIsDoneAtLocation;
            dataRow["SeveralLHDCanBeUsed"] = SeveralLHDCanBeUsed;
            dataRow["PrioritizedLocation"] = PrioritizedLocation;
            dataRow["UserPriority"] = userPriority;
            dataRow["AllowLoadingFromArea"] = AllowLoadingFromArea;
            dataRow["OnlyAllowRockFromOneArea"] = OnlyAllowRockFromOneArea;
            dataRow["DisableLocWhenSectionBecomesDone"] = DisableLocationWhenSectionBecomesDone;
            dataRow["AlwaysAllowRockFromOneArea"] = AlwaysAllowRockFromOneArea;
            dataRow["StartDate"] = AvailableDate;
            dataRow["Area"] = area;
            dataRow["VehicleDecidesDestination"] = VehicleDecidesDestination;
            dataRow["MaximumAllowedSize"] = MaximumAllowedSize;
            dataRow["CheckForNewWorkWhenDone"] = CheckForNewWorkWhenDone;
            dataRow["CanRecieveBackfill"] = AllowedRockTypeToRecieve[2];
            dataRow["AllowTransportAlways"] = AllowTransportAlways;
            dataRow["AutoPlaced"] = AutoPlaced;
            dataRow["FullLoads"] = FullLoads;
            dataRow["GantStart"] = gANTStart;
            dataRow["ExtraLoadingTime"] = ExtraLoadingTimeInSeconds;
            dataRow["Enable"] = Enable;
            VectorSpace temp5 = GetSpace();
            dataRow["lcsTilt"] = temp5.GetTransform()[0];
            dataRow["lcsRotation"] = temp5.GetTransform()[1];
            dataRow["lcsScale"] = temp5.GetTransform()[2];
            dataRow["lcsMovement"] = temp5.GetTransform()[3];
            dataRow["FixedPos"] = IsFixedPosition();
            Vertex temp3 = temp5.GetPosition();
            dataRow["PositionID"] = temp3.ID;
            dataRow["Disabled"] = Disabled;
            dataRow["GraphicsExist"] = (graphics == null) ? false : true;
            dataRow["Visible"] = Visible;
            dataRow["CountNr"] = count;
            dataRow["UseAvailability"] = UseAvailability;
            dataRow["MeanValueBetweenFailure"] = MeanValueBetweenFailure;
            // Always written as true.
            dataRow["FailureUsesTonnage"] = true;
            dataRow["MeanTimeToRepair"] = MeanTimeToRepair;
            ObjectGraphics temp = (ObjectGraphics)GetDrawingGraphics();
            // Expects the drawing graphics to be built the way LoadFromDatabase builds them: an
            // ObjectGraphics wrapping SectionGraphics. Any other graphic type makes these casts
            // throw.
            ColouredGraphics objectGraphics = ((SectionGraphics)temp.GetGraphics()).GetGraphics();
            float[] currentColour = objectGraphics.GetColour();
            dataRow["Rcolour"] = currentColour[0];
            dataRow["Gcolour"] = currentColour[1];
            dataRow["Bcolour"] = currentColour[2];
            dataRow["Acolour"] = currentColour[3];
            dataRow["Lightning"] = objectGraphics.Lights();
            dataRow["Blending"] = objectGraphics.Blend();
            // OutputDataExist is set only here. LoadFromDatabase reads that column to decide
            // whether to query the statistic tables.
            if (GraphicLayout.SaveOutputData)
            {
                dataRow["OutputDataExist"] = GraphicLayout.SaveOutputData;
                rowIndex = (StatisticTotalHauledKilos != null) ? 0 : 2;
                // Looks for a row holding a non-zero value. rowIndex stops at the first such row
                // and reaches 2 only when all values are zero.
                for (; rowIndex < 2; rowIndex++)
                {
                    int j = 0;
                    for (; j < 3; j++)
                    {
                        if (StatisticTotalHauledKilos[rowIndex, j] != 0)
                            break;
                    }
                    if (j < 3)
                        break;
                }
                // The six totals are saved only when at least one of them is non-zero, as the scan
                // above decides.
                if (rowIndex < 2)
                {
                    statisticRow = dataSet.Tables[DBTables.TotalHauledForObjectsTable].NewRow();
                    dataSet.Tables[DBTables.TotalHauledForObjectsTable].Rows.Add(statisticRow);
                    statisticRow["ObjectID"] = objectID;
                    rowIndex = 0;
                    for (; rowIndex < 2; rowIndex++)
                    {
                        for (int j = 0; j < 3; j++)
                            statisticRow[String.Format("Hauled{0}{1}", rowIndex, j)] = StatisticTotalHauledKilos[rowIndex, j];
                    }
                }

                // One row per stored period, keyed by location ID and save ID; a null list writes
                // no rows.
                for (rowIndex = 0; StatisticPeriodicRecievedKilos != null && rowIndex < StatisticPeriodicRecievedKilos.Count; rowIndex++)
                {
                    AmountInfo tempInfo = StatisticPeriodicRecievedKilos[rowIndex];
                    statisticRow = dataSet.Tables[DBTables.AmountPerPeriodTable].NewRow();
                    dataSet.Tables[DBTables.AmountPerPeriodTable].Rows.Add(statisticRow);
                    statisticRow["MasterID"] = this.ID;
                    statisticRow["SaveID"] = saveID;
                    statisticRow["AmountOre"] = tempInfo.Amount[0];
                    statisticRow["AmountWaste"] = tempInfo.Amount[1];
                    if (tempInfo.Amount[2] > 0)
                        statisticRow["AmountBackfill"] = tempInfo.Amount[2];
                    statisticRow["Period"] = tempInfo.Period;
                }

                if (lTStatistic != null && lTStatistic.StatisticsFillGrade != null)
                {
                    for (rowIndex = 0; rowIndex < lTStatistic.StatisticsFillGrade.Count; rowIndex++)
                    {
                        // Only positive fill grades are stored, each with its list index as the
                        // period; loading pads the missing periods with 0.
                        if (lTStatistic.StatisticsFillGrade[rowIndex] > 0)
                        {
                            statisticRow = dataSet.Tables[DBTables.LTStatFillgradeTable].NewRow();
                            dataSet.Tables[DBTables.LTStatFillgradeTable].Rows.Add(statisticRow);
                            statisticRow["ObjectID"] = objectID;
                            statisticRow["Fillgrade"] = lTStatistic.StatisticsFillGrade[rowIndex];
                            statisticRow["Period"] = rowIndex;
                        }
                    }
                }
            }
            // Every graph entry that is not a vertex is saved as a line, so graph must hold only
            // vertices and edges here.
            for (rowIndex = 0; rowIndex < graph.Count; rowIndex++)
            {
                if (graph[rowIndex] is Vertex)
                {
                    statisticRow = dataSet.Tables[DBTables.ObjectVerticesTable].NewRow();
                    dataSet.Tables[DBTables.ObjectVerticesTable].Rows.Add(statisticRow);
                    SaveObjectPoint(statisticRow, objectID, (Vertex)graph[rowIndex], 0);
                }
                else
                {
                    statisticRow = dataSet.Tables[DBTables.ObjectLinesTable].NewRow();
                    dataSet.Tables[DBTables.ObjectLinesTable].Rows.Add(statisticRow);
                    SaveObjectLine(statisticRow, objectID, (Edge)graph[rowIndex], 0);
                }
            }

            ArrayList mFaces = this.GetFaces();
            // A face with four vertices keeps the fourth ID. Other faces leave Vertex4ID null,
            // which loading reads as a triangle.
            dataRow["FacesExist"] = (mFaces == null) ? false : true;
            if (mFaces != null)
            {
                Face faceItem = null;
                for (rowIndex = 0; rowIndex < mFaces.Count; rowIndex++)
                {
                    faceItem = (Face)mFaces[rowIndex];
                    int vertices = faceItem.GetVertexCount();

                    dataRow = dataSet.Tables[DBTables.FacesTable].NewRow();
                    dataSet.Tables[DBTables.FacesTable].Rows.Add(dataRow);
                    dataRow["ObjectID"] = objectID;
                    dataRow["Vertex1ID"] = faceItem.GetVertex(0).ID;
                    dataRow["Vertex2ID"] = faceItem.GetVertex(1).ID;
                    dataRow["Vertex3ID"] = faceItem.GetVertex(2).ID;
                    if (vertices == 4)
                        dataRow["Vertex4ID"] = faceItem.GetVertex(3).ID;
                }
            }
            if (StartDelay != null && StartDelay.Count > 0)
            {
                DistributionInfo tempInfo = null;
                for (rowIndex = 0; rowIndex < StartDelay.Count; rowIndex++)
                {
                    tempInfo = (DistributionInfo)StartDelay[rowIndex];
                    dataRow = dataSet.Tables[DBTables.ObjectTimesTable].NewRow();
                    dataSet.Tables[DBTables.ObjectTimesTable].Rows.Add(dataRow);
                    dataRow["ObjectID"] = objectID;
                    // Type 0 marks start delays, the value LoadFromDatabase filters on.
                    dataRow["Type"] = 0;
                    dataRow["DistributionType"] = tempInfo.DistributionType;
                    for (int i = 0; i < tempInfo.ValueList.Length; i++)
                        dataRow[String.Format("Value{0}", i + 1)] = tempInfo.ValueList[i];
                }
            }
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return objectID;
        }

        private void SaveObjectPoint(DataRow dataRow, int objectID, Vertex vrtx, short ptType)
        {
            // Writes one vertex row; SaveToDatabase always passes 0 as ptType.
            dataRow["ObjectID"] = objectID;
            dataRow["ptx"] = vrtx.coord[0];
            dataRow["pty"] = vrtx.coord[1];
            dataRow["ptz"] = vrtx.coord[2];
            dataRow["ptType"] = ptType;
            dataRow["VertexID"] = vrtx.ID;
        }

        private void SaveObjectLine(DataRow dataRow, int objectID, Edge edge, short lnType)
        {
            dataRow["ObjectID"] = objectID;
            dataRow["pt1ID"] = edge.begin.ID;
            dataRow["pt2ID"] = edge.end.ID;
        }

        public virtual void InitDataset(DbConnection dc, DataSet dataSet, ref System.Collections.Generic.List<DataAdapterInfo> daList)
        {
            // Runs once per daList: if an adapter for the objects table is already registered,
            // nothing happens. Each adapter selects by a key of -1, so it serves for its schema
            // rather than to load rows. Each one gets a command builder for updates and is
            // registered in daList. DBInfoComparer keeps the search name in a static field, so it
            // is set right before Find.
            DBInfoComparer.CompareString = DBTables.ObjectsTable;
            if (daList.Find(DBInfoComparer.Compare) == null)
            {
                DbDataAdapter da;
                da = DatabaseFactory.CreateDataAdapter(
                    String.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.ObjectsTable, -1), dc);
                da.TableMappings.Add(DBTables.ObjectsTable, DBTables.ObjectsTable);
                daList.Add(new DataAdapterInfo(DBTables.ObjectsTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                // FillSchema adds the table under the default name Table, so it is renamed at
                // once, before the next FillSchema uses that name again.
                dataSet.Tables["Table"].TableName = DBTables.ObjectsTable;
                // New rows count down from -1, giving temporary negative IDs that SaveToDatabase
                // uses as foreign keys in child rows.
                dataSet.Tables[DBTables.ObjectsTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ObjectsTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                da.Fill(dataSet, DBTables.ObjectsTable);
                // The layout table must already be in the DataSet, or this relation cannot be
                // built.
                DataRelation relObjectLayout = new DataRelation("O2L",
                    dataSet.Tables[DBTables.LayoutTable].Columns["ID"],
                    dataSet.Tables[DBTables.ObjectsTable].Columns["Layout"]);
                dataSet.Relations.Add(relObjectLayout);

                // Objects vertices table
                DbDataAdapter oVda = DatabaseFactory.CreateDataAdapter(
                    String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.ObjectVerticesTable, -1), dc);
                DatabaseFactory.CreateCommandBuilder(oVda);
                oVda.FillSchema(dataSet, SchemaType.Source);
                oVda.TableMappings.Add(DBTables.ObjectVerticesTable, DBTables.ObjectVerticesTable);
                dataSet.Tables["Table"].TableName = DBTables.ObjectVerticesTable;
                dataSet.Tables[DBTables.ObjectVerticesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ObjectVerticesTable].Columns["ID"].AutoIncrementSeed = -1;
                daList.Add(new DataAdapterInfo(DBTables.ObjectVerticesTable, oVda));
                DatabaseFactory.AttachEvent(oVda, DataStorage.RowUpdated, dc);
                oVda.Fill(dataSet, DBTables.ObjectVerticesTable);
                DataRelation relLayoutOvertices = new DataRelation("O2OV",
                    dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                    dataSet.Tables[DBTables.ObjectVerticesTable].Columns["ObjectID"]);
                dataSet.Relations.Add(relLayoutOvertices);
                // Objects lines table
                da = DatabaseFactory.CreateDataAdapter(
             String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.ObjectLinesTable, -1), dc);
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.ObjectLinesTable;
                dataSet.Tables[DBTables.ObjectLinesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ObjectLinesTable].Columns["ID"].AutoIncrementSeed = -1;
                da.TableMappings.Add(DBTables.ObjectLinesTable, DBTables.ObjectLinesTable);
                daList.Add(new DataAdapterInfo(DBTables.ObjectLinesTable, da));
                da.Fill(dataSet, DBTables.ObjectLinesTable);
                DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                DataRelation relObjectOlines = new DataRelation("O2Li",
                    dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                    dataSet.Tables[DBTables.ObjectLinesTable].Columns["ObjectID"]);
                dataSet.Relations.Add(relObjectOlines);
                // Faces table
                da = DatabaseFactory.CreateDataAdapter(
                    String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.FacesTable, -1), dc);
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.FacesTable;
                dataSet.Tables[DBTables.FacesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.FacesTable].Columns["ID"].AutoIncrementSeed = -1;
                da.TableMappings.Add(DBTables.FacesTable, DBTables.FacesTable);
                daList.Add(new DataAdapterInfo(DBTables.FacesTable, da));
                da.Fill(dataSet, DBTables.FacesTable);
                DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                DataRelation relObjectFaces = new DataRelation("O2F",
                    dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                    dataSet.Tables[DBTables.FacesTable].Columns["ObjectID"]);
                dataSet.Relations.Add(relObjectFaces);

                // Times table
                da = DatabaseFactory.CreateDataAdapter(
                    String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.ObjectTimesTable, -1), dc);
                da.TableMappings.Add(DBTables.ObjectTimesTable, DBTables.ObjectTimesTable);
                daList.Add(new DataAdapterInfo(DBTables.ObjectTimesTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.ObjectTimesTable;
                dataSet.Tables[DBTables.ObjectTimesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ObjectTimesTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                da.Fill(dataSet, DBTables.ObjectTimesTable);
                DataRelation relTimesOObject = new DataRelation("OT2O",
                    dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                    dataSet.Tables[DBTables.ObjectTimesTable].Columns["ObjectID"]);
                dataSet.Relations.Add(relTimesOObject);
                // The statistics tables are prepared only when output data is saved;
                // SaveToDatabase writes to them under the same flag.
                if (GraphicLayout.SaveOutputData)
                {
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.TotalHauledForObjectsTable, -1), dc);
                    da.TableMappings.Add(DBTables.TotalHauledForObjectsTable, DBTables.TotalHauledForObjectsTable);
                    daList.Add(new DataAdapterInfo(DBTables.TotalHauledForObjectsTable, da));
                    DatabaseFactory.CreateCommandBuilder(da);
                    da.FillSchema(dataSet, SchemaType.Source);
                    dataSet.Tables["Table"].TableName = DBTables.TotalHauledForObjectsTable;
                    dataSet.Tables[DBTables.TotalHauledForObjectsTable].Columns["ID"].AutoIncrementStep = -1;
                    dataSet.Tables[DBTables.TotalHauledForObjectsTable].Columns["ID"].AutoIncrementSeed = -1;
                    DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                    da.Fill(dataSet, DBTables.TotalHauledForObjectsTable);
                    DataRelation relHaulForObject = new DataRelation("HA2O",
                        dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                        dataSet.Tables[DBTables.TotalHauledForObjectsTable].Columns["ObjectID"]);
                    dataSet.Relations.Add(relHaulForObject);

                    // Statistics table for fillgrade
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.LTStatFillgradeTable, -1), dc);
                    da.TableMappings.Add(DBTables.LTStatFillgradeTable, DBTables.LTStatFillgradeTable);
                    daList.Add(new DataAdapterInfo(DBTables.LTStatFillgradeTable, da));
                    DatabaseFactory.CreateCommandBuilder(da);
                    da.FillSchema(dataSet, SchemaType.Source);
                    dataSet.Tables["Table"].TableName = DBTables.LTStatFillgradeTable;
                    dataSet.Tables[DBTables.LTStatFillgradeTable].Columns["ID"].AutoIncrementStep = -1;
                    dataSet.Tables[DBTables.LTStatFillgradeTable].Columns["ID"].AutoIncrementSeed = -1;
                    DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                    da.Fill(dataSet, DBTables.LTStatFillgradeTable);
                    DataRelation relLT = new DataRelation("LTS12O",
                        dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                        dataSet.Tables[DBTables.LTStatFillgradeTable].Columns["ObjectID"]);
                    dataSet.Relations.Add(relLT);

                    // Statistics table for load infor on locations.
                    da = DatabaseFactory.CreateDataAdapter(
                        String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.LTStatLocLoadInfoTable, -1), dc);
                    da.TableMappings.Add(DBTables.LTStatLocLoadInfoTable, DBTables.LTStatLocLoadInfoTable);
                    daList.Add(new DataAdapterInfo(DBTables.LTStatLocLoadInfoTable, da));
                    DatabaseFactory.CreateCommandBuilder(da);
                    da.FillSchema(dataSet, SchemaType.Source);
                    dataSet.Tables["Table"].TableName = DBTables.LTStatLocLoadInfoTable;
                    dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Columns["ID"].AutoIncrementStep = -1;
                    dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Columns["ID"].AutoIncrementSeed = -1;
                    DatabaseFactory.AttachEvent(da, DataStorage.RowUpdated, dc);
                    da.Fill(dataSet, DBTables.LTStatLocLoadInfoTable);
                    relLT = new DataRelation("LTS22O",
                        dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
                        dataSet.Tables[DBTables.LTStatLocLoadInfoTable].Columns["ObjectID"]);
                    dataSet.Relations.Add(relLT);
                }
            }
        }
        #endregion
        #region IDependentSlaveGraphic Members

        public DependentObject AddDependentSlave(IDependentSlaveGraphic slave, TriggerTypeEnum depType, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum addInfo)
        {
            // Don't allow adding the same twice
            if (dependentSlaves == null) dependentSlaves = new DependentObjectList();
            // Records the slave unless one with the same ID is already linked, in which case null
            // is returned. Both and OmitSlave also make the slave record this location as its
            // master with OmitMaster, so it does not call back; OmitMaster records only this side.
            // No loop check is made here, and the GANT start is not changed.
            if (dependentSlaves.FindObject(slave.ID) == null)
            {
                DependentObject d;
                switch (addInfo)
                {
                    case ModifyDependentEnum.Both:
                        d = new DependentObject(slave.ID, true, depType, linkType, timeFromEvent, slave);
                        dependentSlaves.Add(d);
                        slave.AddDependentMaster(this, depType, triggerOn, linkType, timeFromEvent, ModifyDependentEnum.OmitMaster);
                        return d;
                    case ModifyDependentEnum.OmitMaster:
                        d = new DependentObject(slave.ID, true, depType, linkType, timeFromEvent, slave);
                        dependentSlaves.Add(d);
                        return d;
                    case ModifyDependentEnum.OmitSlave:
                        d = new DependentObject(slave.ID, true, depType, linkType, timeFromEvent, slave);
                        dependentSlaves.Add(d);
                        slave.AddDependentMaster(this, depType, triggerOn, linkType, timeFromEvent, ModifyDependentEnum.OmitMaster);
                        return d;
                }
                
            }
            return null;
        }
        public DependentObjectList DependentSlaves
        {
            get
            { return dependentSlaves; }
        }

        /// <summary>
        /// Both interface ID properties return the ID from the base class, so a location has one ID
        /// as master and as slave.
        /// </summary>
        int IDependentSlaveGraphic.ID
        {
            get
            {
                return base.ID;
            }
        }

        int IDependentMasterGraphic.ID
        {
            get
            {
                return base.ID;
            }
        }
        #endregion
    }
}
