/*
 * Wraps a simulator vehicle object (m_SimVehicle) with the editor-side state that goes with it:
 * currency costs, shift schedule and operator cost links, resource pools, a 3D outline and a route
 * position. Most properties forward to the simulator object, so a derived class must assign
 * m_SimVehicle before they are used. The deserialization constructor reads format versions 0 to 6,
 * GetObjectData always writes version 6, and Clone is a round trip through both.
 * CalculateOutputCosts turns the per-period statistics into costs, and for operator cost calls
 * CalculateOperatorCost. That method goes through CountWorkTime, CountTime4OneWeek,
 * HandleShiftExceptions and CountWorkHours4OneDay, which all fill a 21 by 3 table of seconds, one
 * row per weekday and interval. Route movement uses fields shared by init, setPosition, travel and
 * GetPosition, and the static events are shared by every instance.
 */
using System;
using System.Runtime.Serialization;
using PelviNor;
using System.IO;
using System.Drawing;
using SyvoLia.Baseclasses;
using SimBasics;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using System.Collections;
using System.Diagnostics;
using SimDataStorage.PropertyBoxes;
using System.Data;
using MySql.Data.MySqlClient;

namespace SimDataStorage
{
    /// <summary>
    /// Base class for graphic vehicles. Defines
    /// some common functionality.
    /// </summary>
    [Serializable]
    abstract public class GraphicVehicle : ISerializable, ISimStat
    {
        /// <summary>
        /// Identifies the value of total utilization output.
        /// </summary>
        public const string GuidOutputUtilization = "58d7fe0b-ae22-4ee8-b7Df-1447b47e581d";

        #region Events

        // vehicle name has changed
        public delegate void NameChangeDelegate(GraphicVehicle veh, string newName);
        /// <summary>
        /// Static, so one subscriber hears about every vehicle; the Name setter raises it with the
        /// new name, unless EventsDisabled is set.
        /// </summary>
        public static event NameChangeDelegate ChangeNameEvent;

        // vehicle visible flag has changed
        public delegate void VisiblePropertyChangedDelegate(GraphicVehicle veh);
        /// <summary>
        /// Raised only through GenerateVisibleChangedEvent: by the Active setter when the value
        /// changes, by every ResourcePools assignment, and by ResourcePoolListChange when it
        /// removes pools. EventsDisabled does not suppress it.
        /// </summary>
        public static event VisiblePropertyChangedDelegate VisiblePropertyChangedEvent;

        /// <summary>
        /// Callback type that the small property box factory receives; implementations of
        /// GetPropertyBoxSmall decide when to call it.
        /// </summary>
        public delegate bool ShowPMPropertiesDelegate();

        #endregion // Events

        #region Types

        /// <summary>
        /// Passed to Verify to say which editing context the check is for.
        /// </summary>
        public enum VerifyTypeEnum
        {
            BigPropertyBox = 0,
            SmallPropertyBox = 1,
            General = 2,
        }

        /// <summary>
        /// HandleShiftExceptions runs twice for each week in CountWorkTime. The first pass lowers
        /// the weekday counts for exception days, before the week's hours are multiplied by those
        /// counts. The second pass adds the alternation shift hours for those days, after the
        /// multiplication.
        /// </summary>
        private enum ExceptionPerformType
        {
            /// <summary>
            /// Subtracts one from weekDays for each exception day of any type.
            /// </summary>
            DecreseWeekdays = 0,
            /// <summary>
            /// Adds hours of the alternation shift for each exception day; only alternation
            /// exceptions are considered.
            /// </summary>
            CountHours = 1,
        }

        #endregion // Types

        #region Graphical

        /// <summary>
        /// Serialized as "gvVCo"; streams of versions 4 and 5 may lack it, in which case red
        /// remains.
        /// </summary>
        public System.Drawing.Color VehicleColor = System.Drawing.Color.Red;

        /// <summary>
        /// SetVehicleGraph fills this with every vertex read from a DXF file. It is serialized as
        /// "gvV3DG" from version 5 on and stays null for older streams.
        /// </summary>
        public ArrayList Vehicle3DGraph;
        /// <summary>
        /// SetVehicleGraph adds to this the face graphs of sections found on the first vertex of
        /// each read object.
        /// </summary>
        public ArrayList Vehicle3DFaces;

        /// <summary>
        /// Movement state for GetPosition. It is shared by init, travel and setPosition and is
        /// never serialized. After init it is null when no path was found or the path has fewer
        /// than three entries.
        /// </summary>
        private Route route;
        /// <summary>
        /// Index into route.path of the vertex the current segment points to. init sets it to 2 and
        /// travel steps it by two.
        /// </summary>
        private int direction_index;
        /// <summary>
        /// Distance already applied along the route. init resets it to 0, and GetPosition subtracts
        /// it before calling travel.
        /// </summary>
        private double covered_distance;
        /// <summary>
        /// Length of the current segment, from the base vertex to direction, computed by
        /// setPosition. travel compares the remaining distance with it.
        /// </summary>
        private double block;
        /// <summary>
        /// Target vertex of the current segment. It becomes the base of the next segment when
        /// travel moves on.
        /// </summary>
        private Vertex direction;
        /// <summary>
        /// Holds the position and the transform array. Element 3 of that array is read by travel as
        /// the distance already travelled on the segment.
        /// </summary>
        private VectorSpace PositionObject = new VectorSpace();
        /// <summary>
        /// Vector helper used by setPosition for differences, lengths and angles.
        /// </summary>
        private VectorTransforms math = VectorSpace.LinearAlgebra();

        #endregion // Graphial

        #region Data

        /// <summary>
        /// Static, so it affects every vehicle, and it only gates ChangeNameEvent.
        /// </summary>
        public static bool EventsDisabled;
        public bool PMEnabled;
        public bool MTBFEnabled;
        public bool ModifiedNotSaved;
        /// <summary>
        /// Read from streams of version 2 and later.
        /// </summary>
        public ImportStates ImportState;
        /// <summary>
        /// Serialized as "gvVC"; version 4 and 5 streams may lack it, which leaves 0.
        /// </summary>
        public int VehicleCategory;
        protected DirtyDelegate SetDirty;
        /// <summary>
        /// Simulator object behind most properties. The default constructor leaves it null, and
        /// every deserialization version reads it from the "Vehicle" key.
        /// </summary>
        protected SyvoLia.Baseclasses.MineVehicle m_SimVehicle;
        /// <summary>
        /// Replaced with a new object on every CalculateOutputCosts call. It is also replaced when
        /// the vehicle's date window falls outside the output period.
        /// </summary>
        private VehicleOutputCostInfo m_OutputCost;
        /// <summary>
        /// Hourly operator rate used when easy shift scheduling is on. Version 1 to 5 streams
        /// stored it as an integer, and version 1 streams may lack it, leaving 0.
        /// </summary>
        private double operatorCostEasy;
        /// <summary>
        /// Restored from the "guid" key and so shared by copies made through Clone; GenerateNewGUID
        /// and SetTypeGuid replace it. GetStructure matches it for Baby reports.
        /// </summary>
        private Guid typeGuid;
        /// <summary>
        /// A new value is made when loading streams older than version 6. Version 6 streams restore
        /// it from "gvUG", so a clone keeps the same value until GenerateNewID or GenerateNewGUID
        /// is called.
        /// </summary>
        protected Guid uniqueGuid;
        /// <summary>
        /// When this is null or empty, CalculateOutputCosts fills OutputCost.OperatorCost for the
        /// whole period. Otherwise that field keeps the value new VehicleOutputCostInfo gives it.
        /// </summary>
        private ResourcePoolInformationList resourcePools;

        /// <summary>
        /// Identifies all the costs used for this vehicle. The cost "null" identifies
        /// the selected currency.
        /// </summary>
        public CostInformationList Costs = new CostInformationList();
        /// <summary>
        /// Stays -1 until DBID is assigned.
        /// </summary>
        private int m_DBID = -1;
        /// <summary>
        /// The Active setter compares with this field first, so an unchanged value raises no event.
        /// </summary>
        private bool m_Active = true;
        /// <summary>
        /// Streams of version 3 and older stored an integer schedule id, which the constructor
        /// turns into the GUID of the matching defined schedule. It stays empty when the id is 0 or
        /// not found.
        /// </summary>
        private Guid shiftScheduleGUID = Guid.Empty;
        /// <summary>
        /// The setter only accepts 1 to 100, but the deserialization constructor writes this field
        /// directly from the stream without that check.
        /// </summary>
        private int m_ShiftUtilization = 75;
        /// <summary>
        /// CalculateOperatorCost uses it to look up the OperatorCost when easy scheduling is off.
        /// If the lookup fails, the result is 0.
        /// </summary>
        private Guid operatorCostGUID = Guid.Empty;

        /// <summary>
        /// Kept here, not in the simulator object, unlike StartDate. CalculateOutputCosts reads it
        /// through EndDate, and GetIndexReportPeriod reads it directly.
        /// </summary>
        private DateTime endDate = DateTime.Today;
        #endregion

        ///<summary>
        ///Gets/sets a value indicating whether output should be saved for this vehicle.
        ///</summary>
        public bool SaveOutputData
        {
            get
            {
                // Both accessors go straight to SimVehicle, so they need m_SimVehicle to be
                // assigned.
                return this.SimVehicle.SaveOutputData;
            }
            set
            {
                this.SimVehicle.SaveOutputData = value;
            }
        }

        #region Abstract methods

        /// <summary>
        /// Builds the full property editor; implementations get the dirty callback and tooltip to
        /// use.
        /// </summary>
        public abstract Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip);

        /// <summary>
        /// Builds the compact property box. pmCallback and license are handed to the
        /// implementation.
        /// </summary>
        public abstract PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license);

        /// <summary>
        /// Each derived vehicle supplies its own checks and reports them through Error.
        /// </summary>
        public abstract bool Verify(VerifyTypeEnum type, out string Error);

        /// <summary>
        /// Each derived vehicle decides how and where its data is saved.
        /// </summary>
        public abstract void SaveData();

        #endregion // Abstract methods

        #region Constructors

        /// <summary>
        /// Default constructor. Created a new graphic vehicle with
        /// default values.
        /// </summary>
        public GraphicVehicle()
        {
            // Both identifiers are random here. A clone keeps both, and GenerateNewGUID replaces
            // both.
            typeGuid = Guid.NewGuid();
            uniqueGuid = Guid.NewGuid();

            // add the default cost to the list
            VehicleCost defaultCost = new VehicleCost(-1);
            // Seeds the null-currency entry. CalculateOutputCosts and ConvertCosts read it with
            // FindCost(null, false).
            this.Costs.Add(new CostInformation(null, defaultCost));
        }

        /// <summary>
        /// Standard constructor for serializing the object
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="context">The streaming context for the serialization process</param>
        protected GraphicVehicle(SerializationInfo info, StreamingContext context)
        {
            // Streams without "gvVersion" make GetInt32 throw, and the empty catch leaves version
            // 0, so such streams take the oldest layout.
            int version = 0;

            try
            {
                version = info.GetInt32("gvVersion");
            }
            catch
            {
            }


            // Each case reads one stored layout. Cases 0 to 2 hold a single "Cost" that becomes
            // the null-currency entry, while cases 3 and later replace Costs with the stored
            // "CostList". The default constructor does not run here, so Costs starts as the empty
            // list from its field initializer.
            switch (version)
            {
                case 0:
                    {
                        // Version 0 stores no OperatorCostEasy, MTBFEnabled or ImportState, so
                        // they keep their default values of 0, false and the enum's zero value.
                        m_SimVehicle = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle", typeof(SyvoLia.Baseclasses.MineVehicle));
                        m_DBID = info.GetInt32("DBID");
                        m_Active = info.GetBoolean("Active");
                        PMEnabled = info.GetBoolean("PMEnabled");
                        m_OutputCost = (VehicleOutputCostInfo)info.GetValue("OutputCost", typeof(VehicleOutputCostInfo));
                        VehicleCost initCost = (VehicleCost)info.GetValue("Cost", typeof(VehicleCost));
                        this.Costs.Add(new CostInformation(null, initCost));

                        // Shift schedule and operator cost are integer ids in this layout. An id
                        // above 0 is looked up in DataStorage.Instance, so those lists must be
                        // loaded before deserializing. An id that is not found leaves the GUID
                        // empty.
                        int guid = info.GetInt32("ShiftSchedule");
                        if (guid > 0)
                        {
                            GraphicShiftSchedule gss = DataStorage.Instance.DefinedShiftSchedules.FindShift(guid);
                            if (gss != null)
                                this.shiftScheduleGUID = gss.GUID;
                        }
                        m_ShiftUtilization = info.GetInt32("ShiftUtilization");

                        // The variable guid is reused for the integer operator cost id, resolved
                        // the same way as the shift schedule.
                        guid = info.GetInt32("OperatorCost");
                        if (guid > 0)
                        {
                            OperatorCost oc = DataStorage.Instance.DefinedOperatorCosts.FindOperatorCost(guid);
                            if (oc != null)
                                operatorCostGUID = oc.GUID;
                        }

                        // A stream without "guid" gets a new random type identifier.
                        try
                        {
                            typeGuid = (Guid)info.GetValue("guid", typeof(Guid));
                        }
                        catch
                        {
                            typeGuid = Guid.NewGuid();
                        }

                        // Old layouts carry no instance identifier, so every loaded vehicle gets a
                        // new one.
                        this.uniqueGuid = Guid.NewGuid();
                    }
                    break;
                // Version 1 adds OperatorCostEasy and MTBFEnabled, each in its own try, so either
                // may be missing without affecting the other.
                case 1:
                    {
                        m_SimVehicle = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle", typeof(SyvoLia.Baseclasses.MineVehicle));
                        m_DBID = info.GetInt32("DBID");
                        m_Active = info.GetBoolean("Active");
                        PMEnabled = info.GetBoolean("PMEnabled");
                        m_OutputCost = (VehicleOutputCostInfo)info.GetValue("OutputCost", typeof(VehicleOutputCostInfo));
                        VehicleCost initCost = (VehicleCost)info.GetValue("Cost", typeof(VehicleCost));
                        this.Costs.Add(new CostInformation(null, initCost));
                        int guid = info.GetInt32("ShiftSchedule");
                        if (guid > 0)
                        {
                            GraphicShiftSchedule gss = DataStorage.Instance.DefinedShiftSchedules.FindShift(guid);
                            if (gss != null)
                                this.shiftScheduleGUID = gss.GUID;
                        }
                        this.m_ShiftUtilization = info.GetInt32("ShiftUtilization");

                        guid = info.GetInt32("OperatorCost");
                        if (guid > 0)
                        {
                            OperatorCost oc = DataStorage.Instance.DefinedOperatorCosts.FindOperatorCost(guid);
                            if (oc != null)
                                this.operatorCostGUID = oc.GUID;
                        }

                        try
                        {
                            // Stored as an integer and widened, so the rate has no fractional
                            // part.
                            this.operatorCostEasy = (double)info.GetInt32("OperatorCostEasy");
                        }
                        catch
                        {
                        }

                        try
                        {
                            this.MTBFEnabled = info.GetBoolean("MTBFEnabled");
                        }
                        catch
                        {
                        }

                        try
                        {
                            typeGuid = (Guid)info.GetValue("guid", typeof(Guid));
                        }
                        catch
                        {
                            typeGuid = Guid.NewGuid();
                        }


                        this.uniqueGuid = Guid.NewGuid();
                    }
                    break;
                // From version 2 every key read here is required. A missing key throws out of the
                // constructor and fails the whole deserialization.
                case 2:
                    {
                        m_SimVehicle = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle", typeof(SyvoLia.Baseclasses.MineVehicle));
                        m_DBID = info.GetInt32("DBID");
                        m_Active = info.GetBoolean("Active");
                        PMEnabled = info.GetBoolean("PMEnabled");
                        m_OutputCost = (VehicleOutputCostInfo)info.GetValue("OutputCost", typeof(VehicleOutputCostInfo));
                        VehicleCost initCost = (VehicleCost)info.GetValue("Cost", typeof(VehicleCost));
                        this.Costs.Add(new CostInformation(null, initCost));
                        int guid = info.GetInt32("ShiftSchedule");
                        if (guid > 0)
                        {
                            GraphicShiftSchedule gss = DataStorage.Instance.DefinedShiftSchedules.FindShift(guid);
                            if (gss != null)
                                this.shiftScheduleGUID = gss.GUID;
                        }
                        this.m_ShiftUtilization = info.GetInt32("ShiftUtilization");

                        guid = info.GetInt32("OperatorCost");
                        if (guid > 0)
                        {
                            OperatorCost oc = DataStorage.Instance.DefinedOperatorCosts.FindOperatorCost(guid);
                            if (oc != null)
                                this.operatorCostGUID = oc.GUID;
                        }

                        // Still stored as an integer; only version 6 reads a double.
                        this.operatorCostEasy = (double)info.GetInt32("OperatorCostEasy");
                        this.MTBFEnabled = info.GetBoolean("MTBFEnabled");
                        typeGuid = (Guid)info.GetValue("guid", typeof(Guid));
                        this.ImportState = (ImportStates)info.GetValue("ImportState", typeof(ImportStates));

                        this.uniqueGuid = Guid.NewGuid();
                    }
                    break;
                // Version 3 stores the whole currency cost list, but shift schedule and operator
                // cost are still integer ids.
                case 3:
                    {
                        m_SimVehicle = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle", typeof(SyvoLia.Baseclasses.MineVehicle));
                        m_DBID = info.GetInt32("DBID");
                        m_Active = info.GetBoolean("Active");
                        PMEnabled = info.GetBoolean("PMEnabled");
                        m_OutputCost = (VehicleOutputCostInfo)info.GetValue("OutputCost", typeof(VehicleOutputCostInfo));
                        // Replaces the field-initializer list, so no default null-currency entry
                        // is added. The stored list must itself contain one for
                        // CalculateOutputCosts.
                        this.Costs = (CostInformationList)info.GetValue("CostList", typeof(CostInformationList));
                        int guid = info.GetInt32("ShiftSchedule");
                        if (guid > 0)
                        {
                            GraphicShiftSchedule gss = DataStorage.Instance.DefinedShiftSchedules.FindShift(guid);
                            if (gss != null)
                                shiftScheduleGUID = gss.GUID;
                        }
                        m_ShiftUtilization = info.GetInt32("ShiftUtilization");

                        guid = info.GetInt32("OperatorCost");
                        if (guid > 0)
                        {
                            OperatorCost oc = DataStorage.Instance.DefinedOperatorCosts.FindOperatorCost(guid);
                            if (oc != null)
                                operatorCostGUID = oc.GUID;
                        }
                        operatorCostEasy = (double)info.GetInt32("OperatorCostEasy");
                        this.MTBFEnabled = info.GetBoolean("MTBFEnabled");
                        typeGuid = (Guid)info.GetValue("guid", typeof(Guid));
                        ImportState = (ImportStates)info.GetValue("ImportState", typeof(ImportStates));

                        // Both optional values share one try. If "gvResPools" is missing, the end
                        // date is not read either and stays today's date.
                        try
                        {
                            // Assigned through the property, so VisiblePropertyChangedEvent
                            // already fires for this vehicle during deserialization.
                            this.ResourcePools = (ResourcePoolInformationList)info.GetValue("gvResPools", typeof(ResourcePoolInformationList));
                            this.endDate = info.GetDateTime("gvEndDate");
                        }
                        catch
                        {

                        }

                        this.uniqueGuid = Guid.NewGuid();
                    }
                    break;
                // Versions 4 and 5 share this branch and store shift schedule and operator cost as
                // GUIDs, so no lookup in DataStorage is needed.
                case 4:
                case 5:
                    {
                        m_SimVehicle = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle", typeof(SyvoLia.Baseclasses.MineVehicle));
                        m_DBID = info.GetInt32("DBID");
                        m_Active = info.GetBoolean("Active");
                        PMEnabled = info.GetBoolean("PMEnabled");
                        m_OutputCost = (VehicleOutputCostInfo)info.GetValue("OutputCost", typeof(VehicleOutputCostInfo));
                        this.Costs = (CostInformationList)info.GetValue("CostList", typeof(CostInformationList));
                        this.shiftScheduleGUID = (Guid)info.GetValue("ShiftSchedule", typeof(Guid));
                        m_ShiftUtilization = info.GetInt32("ShiftUtilization");
                        this.operatorCostGUID = (Guid)info.GetValue("OperatorCost", typeof(Guid));
                        this.operatorCostEasy = (double)info.GetInt32("OperatorCostEasy");
                        this.MTBFEnabled = info.GetBoolean("MTBFEnabled");
                        typeGuid = (Guid)info.GetValue("guid", typeof(Guid));
                        this.ImportState = (ImportStates)info.GetValue("ImportState", typeof(ImportStates));

                        // The optional values are read in order, and the first missing key skips
                        // the rest. For example, a stream without "gvPrioArea" keeps
                        // VehicleCategory at 0 and VehicleColor at red.
                        try
                        {
                            this.ResourcePools = (ResourcePoolInformationList)info.GetValue("gvResPools", typeof(ResourcePoolInformationList));
                            this.endDate = info.GetDateTime("gvEndDate");
                            // Goes through the property to m_SimVehicle, which was read at the top
                            // of this case.
                            this.PrioritiseAreas = info.GetBoolean("gvPrioArea");
                            this.VehicleCategory = info.GetInt32("gvVC");
                            this.VehicleColor = (Color)info.GetValue("gvVCo", typeof(Color));
                        }
                        catch { }

                        // Only version 5 carries the 3D outline, so version 4 vehicles keep both
                        // lists null.
                        if (version == 5)
                        {
                            Vehicle3DGraph = (ArrayList)info.GetValue("gvV3DG", typeof(ArrayList));
                            Vehicle3DFaces = (ArrayList)info.GetValue("gvV3DF", typeof(ArrayList));
                        }

                        this.uniqueGuid = Guid.NewGuid();
                    }
                    break;
                // Version 6 matches GetObjectData key for key, and every value is required.
                case 6:
                   {
                       m_SimVehicle = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle", typeof(SyvoLia.Baseclasses.MineVehicle));
                       m_DBID = info.GetInt32("DBID");
                       m_Active = info.GetBoolean("Active");
                       PMEnabled = info.GetBoolean("PMEnabled");
                       m_OutputCost = (VehicleOutputCostInfo)info.GetValue("OutputCost", typeof(VehicleOutputCostInfo));
                       this.Costs = (CostInformationList)info.GetValue("CostList", typeof(CostInformationList));
                       this.shiftScheduleGUID = (Guid)info.GetValue("ShiftSchedule", typeof(Guid));
                       m_ShiftUtilization = info.GetInt32("ShiftUtilization");
                       this.operatorCostGUID = (Guid)info.GetValue("OperatorCost", typeof(Guid));
                       // The first layout to store the easy operator rate as a double, keeping
                       // fractions.
                       this.operatorCostEasy = info.GetDouble("OperatorCostEasy");
                       this.MTBFEnabled = info.GetBoolean("MTBFEnabled");
                       typeGuid = (Guid)info.GetValue("guid", typeof(Guid));
                       this.ImportState = (ImportStates)info.GetValue("ImportState", typeof(ImportStates));

                       this.ResourcePools = (ResourcePoolInformationList)info.GetValue("gvResPools", typeof(ResourcePoolInformationList));
                       this.endDate = info.GetDateTime("gvEndDate");
                       this.PrioritiseAreas = info.GetBoolean("gvPrioArea");
                       this.VehicleCategory = info.GetInt32("gvVC");
                       this.VehicleColor = (Color)info.GetValue("gvVCo", typeof(Color));
                       this.Vehicle3DGraph = (ArrayList)info.GetValue("gvV3DG", typeof(ArrayList));
                       this.Vehicle3DFaces = (ArrayList)info.GetValue("gvV3DF", typeof(ArrayList));
                       // Restoring the instance GUID here lets a clone or a reloaded file keep
                       // UniqueGuid.
                       this.uniqueGuid = (Guid)info.GetValue("gvUG", typeof(Guid));
                   }
                   break;
                // Any version above 6, or below 0, is rejected, so a newer stream cannot be read
                // with this constructor.
                default:
                    {
                        throw new System.Exception("Not supported version for graphic vehicle class!");
                    }                    
            }
        }

        #endregion // Constructors

        #region Serialize

        /// <summary>
        /// Used when serializing/deserializing.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 6, whose constructor case reads exactly these keys. A new
            // field needs a new version number and constructor case, so that older streams still
            // load.
            info.AddValue("gvVersion", 6);

            // The simulator object is serialized as a nested object and duplicated by Clone.
            info.AddValue("Vehicle", m_SimVehicle);
            info.AddValue("DBID", this.m_DBID);
            info.AddValue("Active", this.m_Active);
            info.AddValue("PMEnabled", this.PMEnabled);
            info.AddValue("OutputCost", m_OutputCost);

            // The whole list goes out, including the null-currency entry, which later versions
            // read back as "CostList".
            info.AddValue("CostList", this.Costs);

            info.AddValue("ShiftSchedule", this.shiftScheduleGUID);
            info.AddValue("ShiftUtilization", m_ShiftUtilization);
            info.AddValue("OperatorCost", this.operatorCostGUID);
            // Written as a double here; versions before 6 read it back with GetInt32 in the constructor.
            info.AddValue("OperatorCostEasy", this.operatorCostEasy);
            info.AddValue("MTBFEnabled", this.MTBFEnabled);
            info.AddValue("guid", this.typeGuid);
            // Written so that version 6 readers restore the same instance GUID.
            info.AddValue("gvUG", this.uniqueGuid);
            info.AddValue("ImportState", ImportState);

            // Written from the field, so no event is raised, and null is written when no pools are
            // set.
            info.AddValue("gvResPools", this.resourcePools);
            info.AddValue("gvEndDate", this.endDate);
            // Read through the simulator object, like VehicleCategory's neighbours that live
            // there.
            info.AddValue("gvPrioArea", this.PrioritiseAreas);
            info.AddValue("gvVC", this.VehicleCategory);
            // Both outline lists may be null and are written as they are.
            info.AddValue("gvV3DG", this.Vehicle3DGraph);
            info.AddValue("gvV3DF", this.Vehicle3DFaces);
            info.AddValue("gvVCo", this.VehicleColor);
        }

        #endregion // Serialize

        #region Clone

        ///<summary>
        ///Makes a copy of this object. Implemented by serialization.
        ///</summary>
        public virtual GraphicVehicle Clone()
        {
            // Stays null when serialization or deserialization throws. The exception message goes
            // to the console, and callers must check for null.
            GraphicVehicle result = null;

            MemoryStream ms = new MemoryStream();
            // The deep copy depends on every member reachable from this object being serializable,
            // including m_SimVehicle and the cost and pool lists.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                formatter.Serialize(ms, this);
                // Rewinds the stream to its start so Deserialize reads what Serialize just wrote.
                ms.Position = 0;
                // Runs the version 6 constructor case, so the copy keeps TypeGUID and UniqueGuid.
                // Call GenerateNewID or GenerateNewGUID when the copy needs its own identity.
                result = (GraphicVehicle)formatter.Deserialize(ms);
                ms.Close();
            }
            catch (Exception e)
            {
                if (ms != null)
                    if (ms.CanRead)
                        ms.Close();
                System.Console.WriteLine(e.Message);
            }

            return result;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Assigns a shift schedule to this vehicle.
        /// </summary>
        /// <param name="ss">Shift schedule to be assigned</param>
        public void AssignShiftSchedule(ShiftSchedule ss)
        {
            // A null schedule goes straight to SimVehicle.AssignShiftSchedule unchanged.
            if (ss != null)
            {
                // Works on a clone so that rebuilding RollingShiftSchedules does not change the
                // caller's schedule object.
                ss = ss.Clone();
                if (ss.ShiftType == ShiftTypeEnum.Rolling)
                {
                    GraphicShiftSchedule gs = null;
                    // A new list is built, so previously resolved rolling schedules are dropped.
                    ss.RollingShiftSchedules = new ShiftScheduleList();
                    for (int i = 0; i < ss.ShiftScheduleIDs.Count; i++)
                    {
                        // Each id is resolved in order, and the cloned result is added. Every id
                        // must exist in DefinedShiftSchedules, because the result of FindShift is
                        // cloned without a null check.
                        gs = DataStorage.Instance.DefinedShiftSchedules.FindShift((int)ss.ShiftScheduleIDs[i]);
                        ss.RollingShiftSchedules.Add(gs.Clone());
                    }
                }
            }

            // Hands over the prepared clone, or null.
            this.SimVehicle.AssignShiftSchedule(ss);
        }

        /// <summary>
        /// Assigns a shift schedule to this vehicle.
        /// </summary>
        /// <param name="shiftGuid">Guid that specifies shift schedule to be assigned</param>
        /// <param name="shiftList">The shift schedule list</param>
        /// <param name="se">List of shift exceptions</param>
        public void AssignShiftSchedule(Guid shiftGuid, SyvoLia.Baseclasses.ShiftList shiftList, GraphicShiftExceptionsList se)
        {
            // Linear search by GUID. Every list item is cast to GraphicShift, so the list must
            // hold only GraphicShift objects.
            SyvoLia.Baseclasses.Shift toAdd = null;
            for (int i = 0; i < shiftList.Count; i++)
            {
                if (((GraphicShift)shiftList[i]).GUID.Equals(shiftGuid))
                {
                    toAdd = shiftList[i];
                    break;
                }
            }
            // An unknown non-empty GUID returns without touching the current assignment. An empty
            // GUID that is not in the list passes null to SimVehicle.AssignShiftSchedule.
            if (!shiftGuid.Equals(Guid.Empty) && toAdd == null)
            {
                return;
            }

            this.SimVehicle.AssignShiftSchedule(toAdd);
        }

        /// <summary>
        /// Assigns new shift parameter values.
        /// </summary>
        /// <param name="shiftUtilization">Utilization value for the shift</param>
        /// <param name="hoursPerShift">Number of hours per shift</param>
        /// <param name="shiftPerWeek">Number of shifts per week</param>
        public void AssignShiftSchedule(int shiftUtilization, double hoursPerShift, int shiftPerWeek)
        {
            // Forwards the easy-scheduling parameters unchanged to the simulator object.
            this.SimVehicle.AssignShiftSchedule(shiftUtilization, hoursPerShift, shiftPerWeek);
        }

        ///<summary>
        ///Calculates the vehicle's costs by using its cost parameters.
        ///</summary>
        ///<param name="start">The start date of the simulator</param>
        ///<param name="end">The end date of the simulator</param>
        ///<param name="reportLength">The report output frequency</param>
        ///<param name="shiftsPerWeek">The number of shifts used when generating output</param>
        ///<param name="hoursPerShift">The number of hours per shift used when generating output</param>
        public virtual void CalculateOutputCosts(DateTime start, DateTime end, ReportLengthEnum reportLength, int shiftsPerWeek, double hoursPerShift)
        {
            // If the vehicle's own date window does not overlap the output period, the output cost
            // is reset to an empty object, and no other part is computed.
            if ((UseStartDate && end < StartDate) ||
                (UseEndDate && start >= EndDate))
            {
                m_OutputCost = new VehicleOutputCostInfo();
                return;
            }

            // Sums the days cut from both ends of the period. For example, cutting 60 days at the
            // start and 30 at the end gives 90, and 90 / 365 is about 0.25 years taken off the
            // simulated years below.
            double deltaDays = 0;
            // adjust output start date
            if (UseStartDate && start < StartDate)
            {
                // Moves the start to the vehicle's start date so that operator cost only covers
                // its active days.
                deltaDays += (StartDate - start).TotalDays;
                start = StartDate;
            }

            // adjust output end date
            if (UseEndDate && end > EndDate)
            {
                // Same for the end, using this class's own endDate through EndDate.
                deltaDays += (end - EndDate).TotalDays;
                end = EndDate;
            }

            // Rates come from the null-currency entry, which must exist; ConvertCosts keeps it
            // pointing at the current currency.
            VehicleCost cost = (VehicleCost)Costs.FindCost(null, false);
            m_OutputCost = new VehicleOutputCostInfo();

            // Operator cost for the whole clipped period is only filled when the vehicle has no
            // resource pools.
            if (this.resourcePools == null || this.resourcePools.Count == 0)
            {
                OutputCost.OperatorCost = CalculateOperatorCost(start, end, shiftsPerWeek, hoursPerShift);
            }

            OutputCost.InvestmentCost = 0;
            OutputCost.MaintenanceLabourCost = 0;

            double simYears = 0;
            // The simulated length in years, reduced by the days cut off above.
            simYears = DataStorage.Instance.GetSimulatedYears();
            // With nothing cut off, simYears stays as DataStorage reports it.
            if (deltaDays > 0)
            {
                simYears -= deltaDays / 365.0;
            }

            // for the investment yearly cost
            if (simYears > cost.WriteoffPeriod)
                OutputCost.InvestmentCost = cost.WriteoffPeriod * cost.AnnualWriteoff;
            else
                OutputCost.InvestmentCost = simYears * cost.AnnualWriteoff;

            // for the total work hours
            double totalWorkHours = 0;
            // The totals over all periods; the per-period loop further down reuses these
            // variables.
            double totalMaintenance = 0;
            double dieselHours = 0;
            double electricHours = 0;
            // Every entry of StatisticStateTimes4Periods is a double array for one report period.
            // Element 4 is summed as work seconds and element 6 as maintenance seconds.
            for (int k = 0; k < this.StatisticStateTimes4Periods.Count; k++)
            {
                totalWorkHours += ((double[])StatisticStateTimes4Periods[k])[4];
                totalMaintenance += ((double[])StatisticStateTimes4Periods[k])[6];
            }

            // All four figures are converted from seconds to hours before rates are applied.
            dieselHours = SimVehicle.DieselTime / 3600.0;
            electricHours = SimVehicle.ElectricalTime / 3600.0;
            totalWorkHours = totalWorkHours / 3600.0;
            totalMaintenance = totalMaintenance / 3600.0;

            // Stored before the loop overwrites totalWorkHours. The electric share in the period
            // loop divides by this value.
            this.OutputCost.TotalWorkHours = totalWorkHours;
            // calculate the maintenance cost
            OutputCost.MaintenanceLabourCost = totalMaintenance * cost.MaintenanceCost;

            // calculate the hourly costs
            this.OutputCost.HourCostForWorkHours = new double[11];
            // The arrays are filled by enum position k, so the order of CostTypeEnum matters. The
            // diesel-group members must lie below 8, and the three electric-group members at
            // positions 9 to 11, for k-8-1 to land in 0 to 2.
            this.OutputCost.HourCostForDieselHours = new double[8];
            this.OutputCost.HourCostForPercussionHours = new double[3];
            // Rate for the current cost type, reused by each case.
            double _hourlyCost;
            // Walks every CostTypeEnum value in declaration order. Any value not named in the
            // switch throws, so adding a member means updating both switches in this method.
            VehicleCost.CostTypeEnum[] _track = (VehicleCost.CostTypeEnum[])System.Enum.GetValues(typeof(VehicleCost.CostTypeEnum));
            // Maintenance is skipped here because it has its own rate, MaintenanceCost, applied
            // above.
            for (int k = 0; k < _track.Length; k++)
            {
                switch (_track[k])
                {
                    case VehicleCost.CostTypeEnum.Maintenance: break;
                    case VehicleCost.CostTypeEnum.Equipment:
                    case VehicleCost.CostTypeEnum.Electric:
                    case VehicleCost.CostTypeEnum.Fuel:
                    case VehicleCost.CostTypeEnum.Tires:
                    case VehicleCost.CostTypeEnum.Other:
                    case VehicleCost.CostTypeEnum.Hydraulic:
                    case VehicleCost.CostTypeEnum.PowerTrain:
                    case VehicleCost.CostTypeEnum.WearTear:
                        {
                            // One diesel-hours rate drives two figures. For example, a rate of 20
                            // with 100 diesel hours and 150 work hours gives 2000 and 3000.
                            _hourlyCost = (double)cost.GetHourCost(VehicleCost.CostGroupEnum.DieselHours, _track[k]);
                            OutputCost.HourCostForDieselHours[k] = _hourlyCost * dieselHours;
                            OutputCost.HourCostForWorkHours[k] = _hourlyCost * totalWorkHours;
                        }; break;
                    case  VehicleCost.CostTypeEnum.Electric2:
                    case VehicleCost.CostTypeEnum.Water:
                    case VehicleCost.CostTypeEnum.OtherElectric:
                        // Electric-group types use the ElectricalHours rate times the hours from
                        // SimVehicle.ElectricalTime.
                        OutputCost.HourCostForPercussionHours[k-8-1] = (double)(cost.GetHourCost(VehicleCost.CostGroupEnum.ElectricalHours, _track[k])*electricHours); break;
                    default:
                        throw new Exception(string.Format("The cost type {0} isn't supported!",_track[k]));
                }
            }

            // calculate the total cost for each report interval
            double totalCost = 0;
            // Running values for one report period, recomputed inside the loop.
            double yearlyInvestmentCost = 0;
            double hourlyCost = 0;
            double operatorCost = 0;

            // Periods follow the global output grid from OutputSimulationStartDate, not the
            // clipped start used for the totals above.
            DateTime startloc = DataStorage.Instance.OutputSimulationStartDate;
            DateTime tempLoc;
            // One total per statistics period, in the same order as StatisticStateTimes4Periods.
            this.OutputCost.PeriodicTotalCost = new double[this.StatisticStateTimes4Periods.Count];
            for (int j = 0; j < this.StatisticStateTimes4Periods.Count; j++)
            {
                // From here, totalWorkHours and totalMaintenance hold this period's hours only.
                totalWorkHours = ((double[])StatisticStateTimes4Periods[j])[4] / 3600.0;
                totalMaintenance = ((double[])StatisticStateTimes4Periods[j])[6] / 3600.0;              

                // determin end date
                switch (reportLength)
                {
                    // tempLoc is the end of the period, one report length after its start.
                    case ReportLengthEnum.OneDay:
                        {
                            tempLoc = startloc.AddDays(1);
                        }; break;

                    case ReportLengthEnum.OneMonth:
                        {
                            tempLoc = startloc.AddMonths(1);
                        }; break;
                    case ReportLengthEnum.OneWeek:
                        {
                            tempLoc = startloc.AddDays(7);
                        }; break;
                    case ReportLengthEnum.OneYear:
                        {
                            tempLoc = startloc.AddYears(1);
                        }; break;
                    case ReportLengthEnum.ThreeMonth:
                        {
                            tempLoc = startloc.AddMonths(3);
                        }; break;
                    default:
                        throw new System.Exception(string.Format("The report length {0} does not exist in calculate costs!\nGet a new version!", reportLength));
                }

                // Only the first period is shifted by the seconds AdjustReportDate returns. Later
                // periods start where the first one ends.
                if (j == 0)
                {
                    tempLoc = tempLoc.AddSeconds(DataStorage.Instance.AdjustReportDate(tempLoc));
                }

                // adjust if beyound simulation end date
                if (tempLoc > DataStorage.Instance.OutputSimulationEndDate)
                {
                    // Clamps the last period to the simulation end. The period's share of the
                    // investment is then its length in days over 365, times AnnualWriteoff: 30
                    // days at 3650 a year gives 300. Maintenance hours are multiplied by
                    // MaintenanceCost in place.
                    tempLoc = DataStorage.Instance.OutputSimulationEndDate;
                }

                // calculate investment cost
                yearlyInvestmentCost = (tempLoc - startloc).TotalDays / 365.0 * cost.AnnualWriteoff;
                // calculate maintenance cost
                totalMaintenance = totalMaintenance * cost.MaintenanceCost;
                // calculate hourly cots
                hourlyCost = 0;

                // Adds every hourly cost type for this period, with the same position rules as the
                // first loop.
                for (int k = 0; k < _track.Length; k++)
                {
                    switch (_track[k])
                    {
                        case VehicleCost.CostTypeEnum.Maintenance: break;
                        case VehicleCost.CostTypeEnum.Equipment:
                        case VehicleCost.CostTypeEnum.Electric:
                        case VehicleCost.CostTypeEnum.Fuel:
                        case VehicleCost.CostTypeEnum.Tires:
                        case VehicleCost.CostTypeEnum.Other:
                        case VehicleCost.CostTypeEnum.Hydraulic:
                        case VehicleCost.CostTypeEnum.PowerTrain:
                        case VehicleCost.CostTypeEnum.WearTear:
                            {
                                _hourlyCost = (double)cost.GetHourCost(VehicleCost.CostGroupEnum.DieselHours, _track[k]);
                                // Each diesel-group type adds its rate times the period's work
                                // hours.
                                hourlyCost += _hourlyCost * totalWorkHours;
                            }; break;
                        case VehicleCost.CostTypeEnum.Electric2:
                        case VehicleCost.CostTypeEnum.Water:
                        case VehicleCost.CostTypeEnum.OtherElectric:
                            // For example, an electric cost of 600 over the run, with 300 total
                            // work hours and 30 in this period, adds 60.
                            _hourlyCost = (double)(cost.GetHourCost(VehicleCost.CostGroupEnum.ElectricalHours, _track[k]) * electricHours);
                            // electricHours cover the whole run, so each period takes its share
                            // by its work hours.
                            if (OutputCost.TotalWorkHours > 0)
                                hourlyCost += _hourlyCost * totalWorkHours / OutputCost.TotalWorkHours;
                            break;
                        default:
                            throw new Exception(string.Format("The cost type {0} isn't supported!", _track[k]));
                    }
                }

                // Operator cost for the period's own dates. It is computed here even when resource
                // pools are set, unlike OutputCost.OperatorCost.
                operatorCost = CalculateOperatorCost(startloc, tempLoc, shiftsPerWeek, hoursPerShift);
                // The period total is the sum of investment share, maintenance, hourly costs and
                // operator cost.
                OutputCost.PeriodicTotalCost[j] = yearlyInvestmentCost + totalMaintenance + hourlyCost + operatorCost;
                // The next period starts where this one ended, so periods join without gaps.
                startloc = tempLoc;
            }
        }

        ///<summary>
        ///Forces a new id to be generated for this object.
        ///</summary>
        public void GenerateNewID()
        {
            // Gives the simulator object a new id and this wrapper a new UniqueGuid, keeping
            // TypeGUID.
            m_SimVehicle.GenerateNewID();
            this.uniqueGuid = Guid.NewGuid();
        }

        public void GenerateNewGUID()
        {
            // Replaces both wrapper GUIDs but leaves the simulator object's ID as it is.
            typeGuid = Guid.NewGuid();
            this.uniqueGuid = Guid.NewGuid();
        }

        public virtual void ChangeFaceProfiles(object faceObj, bool add)
        {
            GraphicFaceProfile gfp;
            SyvoLia.Baseclasses.DistributionInfo.DistributionEnum distType;
            GraphicDistributionInfo gi;
            // faceObj depends on add: a GraphicFaceProfile when adding, a boxed int face id when
            // removing. Any other type throws InvalidCastException.
            if (add)
            {
                // The activity time list is created on first use, so the first face can be added
                // to a vehicle that has none.
                gfp = (GraphicFaceProfile)faceObj;
                if (this.SimVehicle.ActivityTimes == null)
                {
                    this.SimVehicle.ActivityTimes = new DistributionInfoList();
                }

                // The new face gets a distribution of the type the list already uses.
                distType = this.SimVehicle.ActivityTimes.DistributionType;
                gi = new GraphicDistributionInfo(distType);
                this.SimVehicle.ActivityTimes.Add(gfp.ID, gfp.GUID, gi);
            }
            else
            {
                // Removal does nothing when the vehicle has no activity time list.
                int id = (int)faceObj;
                if (this.SimVehicle.ActivityTimes != null)
                {
                    this.SimVehicle.ActivityTimes.Remove4Face(id);
                }
            }
        }

        public virtual void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            // The passed list is handed on, but SetActivityActiveState in this class takes the
            // active states from DataStorage.Instance.ActiveFaceProfiles.
            if (this.ActivityTimes != null)
            {
                this.SetActivityActiveState(this.ActivityTimes, list);
            }
        }

        public virtual void FaceProfileListChange(GraphicFaceProfileList list, bool updateActive)
        {
            if (this.ActivityTimes != null)
            {
                // The face ids are collected before the loop, so removals inside it do not change
                // what is iterated.
                int[] infos = this.ActivityTimes.GetFaceProfiles();
                int j, apos;
                bool changed = false;
                if (infos != null)
                {
                    for (j = 0; j < infos.Length; j++)
                    {
                        // A negative apos means the face no longer exists in the list, and its
                        // activity times are removed.
                        list.FindProfile(infos[j], out apos);
                        if (apos < 0)
                        {
                            this.ChangeFaceProfiles(infos[j], false);
                            changed = true;
                        }
                    }

                    if (changed)
                    {
                        infos = this.ActivityTimes.GetFaceProfiles();
                    }
                }
            }

            // Runs even when the vehicle has no activity times; ChangeActiveFaceProfiles then does
            // nothing.
            if (updateActive)
            {
                this.ChangeActiveFaceProfiles(list);
            }
        }

        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            // Looks up the entries stored under the two currency names.
            VehicleCost oldCost = (VehicleCost)Costs.FindCost(oldCurrency, true);
            VehicleCost newCost = (VehicleCost)Costs.FindCost(newCurrency, true);
            // With no entry for the old currency, the null-currency entry is registered under that
            // name as the same object, so it becomes the source of the conversion.
            if (oldCost == null)
            {
                oldCost = (VehicleCost)Costs.FindCost(null, false);
                if (oldCost != null)
                {
                    CostInformation tC = new CostInformation(oldCurrency, oldCost);
                    Costs.Add(tC);
                }
            }
            // A missing target entry is created with fresh default values and added under the new
            // name.
            if (newCost == null)
            {
                newCost = new VehicleCost(-1);
                CostInformation tC = new CostInformation(newCurrency, newCost);
                Costs.Add(tC);
            }
            // If neither the old currency nor a null-currency entry exists, no values are
            // converted, and the selection is not changed.
            if (oldCost != null)
            {
                // The investment is truncated to a whole number. For example, 12345 times 0.1
                // becomes 1234.
                newCost.InvestmentCost = (long)(oldCost.InvestmentCost * factor);
                newCost.MaintenanceCost = oldCost.MaintenanceCost * factor;

                // The enum values are used as loop positions i and j, so both enums are taken to
                // start at 0 with no gaps.
                int[] gr = (int[])System.Enum.GetValues(typeof(VehicleCost.CostGroupEnum));
                int[] ty = (int[])System.Enum.GetValues(typeof(VehicleCost.CostTypeEnum));
                
                // The first group converts the types before Maintenance, and the second group the
                // types after it. Maintenance is skipped because MaintenanceCost was converted
                // above. This split matches the diesel and electric cases in CalculateOutputCosts.
                for (int i = 0; i < gr.Length; i++)
                    for (int j = 0; j < ty.Length; j++)
                        if (j != (int)VehicleCost.CostTypeEnum.Maintenance)
                        if ((i == 0 && j < (int)VehicleCost.CostTypeEnum.Maintenance) ||
                            (i == 1 && j >= (int)VehicleCost.CostTypeEnum.Maintenance))
                        {
                            newCost.SetHourCost((VehicleCost.CostGroupEnum)i, (VehicleCost.CostTypeEnum)j, (double)(oldCost.GetHourCost((VehicleCost.CostGroupEnum)i, (VehicleCost.CostTypeEnum)j) * factor));
                        }
                // Stores the converted costs under the new currency.
                Costs.SetCost(newCurrency, newCost);
                // Points the null-currency entry at the same object, so CalculateOutputCosts now
                // uses the new currency.
                Costs.SetCost(null, newCost);
            }
        }

        public virtual bool CanVehiclePerformActivityAtSection(int area, IActivity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            // maxAllowedStep reports how far the checks got: 0 for a different master, 1 for a
            // rejected area, 2 for a disallowed activity or a success, and 4 when the type is
            // missing from PossibleActivities.
            maxAllowedStep = 0;
            // check for proper master
            if (this.MasterVehicle != master)
                return false;

            // From here the master vehicle check has passed.
            maxAllowedStep = 1;
            // check activity category
            if (!CanWorkInArea(area))
                return false;

            // A null AllowedActivities list means no restriction on activity type.
            maxAllowedStep = 2;
            // check activity type
            if (this.AllowedActivities != null && !this.AllowedActivities.Contains(act.Type))
            {
                return false;
            }

            // search within this vehicle for the activity type desired
            int i = 0;
            // Linear search through the vehicle's possible activities. PossibleActivities must not
            // be null.
            for (; i < this.PossibleActivities.Length && this.PossibleActivities[i] != act.Type; i++) ;
            if (i < this.PossibleActivities.Length)
            {
                return true;
            }

            // The activity type is allowed but this vehicle cannot perform it.
            maxAllowedStep = 4;
            return false;
        }

        public int GetIndexReportPeriod(DateTime date, ReportLengthEnum reportLength, bool first)
        {
            // With first false, the method returns the index of the period that contains the
            // vehicle's end date. With first true, it returns the index of the first period
            // starting on or after its start date.
            if (!first)
            {
                // Without an end date, the last statistics period is returned.
                if (this.UseEndDate)
                {
                    DateTime tempDate = date;
                    
                    // An end date on or before date gives period 0.
                    if (this.endDate <= tempDate)
                        return 0;
                    else
                    {
                        // Starts at -1, so the count becomes the index of the period whose end
                        // first reaches endDate. For example, date on day 1 and endDate on day 20
                        // with one-week periods steps to days 8, 15 and 22, returning 2.
                        int index = -1;
                        while (this.endDate > tempDate)
                        {                         
                            switch (reportLength)
                            {
                                case ReportLengthEnum.OneDay: tempDate = tempDate.AddDays(1); break;
                                case ReportLengthEnum.OneMonth: tempDate = tempDate.AddMonths(1); break;
                                case ReportLengthEnum.OneWeek: tempDate = tempDate.AddDays(7); break;
                                case ReportLengthEnum.OneYear: tempDate = tempDate.AddMonths(12); break;
                                case ReportLengthEnum.ThreeMonth: tempDate = tempDate.AddMonths(3); break;
                                default: break;
                            }
                            index++;
                        }

                        return index;
                    }                    
                }
                else
                    return StatisticStateTimes4Periods.Count - 1;
            }
            else 
            {
                // Without a start date, the first period is returned.
                if(first && this.UseStartDate)
                {
                    DateTime tempDate = date;
                    if (this.StartDate <= tempDate)
                        return 0;
                    else
                    {
                        // Starts at 0, so the result is the first period starting on or after
                        // StartDate. With date on day 1 and StartDate on day 20, one-week periods
                        // step to days 8, 15 and 22, returning 3.
                        int index = 0;
                        while (this.StartDate > tempDate)
                        {
                            switch (reportLength)
                            {
                                case ReportLengthEnum.OneDay: tempDate = tempDate.AddDays(1); break;
                                case ReportLengthEnum.OneMonth: tempDate = tempDate.AddMonths(1); break;
                                case ReportLengthEnum.OneWeek: tempDate = tempDate.AddDays(7); break;
                                case ReportLengthEnum.OneYear: tempDate = tempDate.AddMonths(12); break;
                                case ReportLengthEnum.ThreeMonth: tempDate = tempDate.AddMonths(3); break;
                                default: break;
                            }
                            index++;
                        }

                        return index;
                    }
                }
                else
                    return 0;
            }
        }

        public virtual void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            // Without activity times there is nothing to update.
            if (ActivityTimes != null)
            {
                DistributionInfoList.FaceInfo[] infos = ActivityTimes.GetAllFaceProfileInfos();
                for (int i = 0; i < infos.Length; i++)
                {
                    // With updateGuid, entries are matched by face id and get the new GUID.
                    // Otherwise they are matched by GUID and get the new id.
                    if (updateGuid && infos[i].ID == faceID)
                    {
                        infos[i].GUID = faceGuid;
                    }
                    else if (!updateGuid && infos[i].GUID.Equals(faceGuid))
                    {
                        infos[i].ID = faceID;
                    }
                }
            }
        }

        public void SetTypeGuid(Guid newGuid)
        {
            // Overrides the type identifier, for example to match another definition. UniqueGuid
            // is not changed.
            typeGuid = newGuid;
        }

        public void SetID(Guid newID)
        {
            // Changes only the simulator object's ID; the wrapper GUIDs stay.
            m_SimVehicle.SetID(newID);
        }

        /// <summary>
        /// The base implementation ignores material list changes.
        /// </summary>
        internal virtual void MaterialListChange(GraphicMaterialList list)
        {
        }

        internal virtual void UpdateFromOtherVehicle(GraphicVehicle veh)
        {
            // Only the two speeds are copied; acceleration and deceleration stay unchanged.
            SpeedFlatAndDown = veh.SpeedFlatAndDown;
            SpeedUp = veh.SpeedUp;
        }

        internal virtual void ResourcePoolListChange(GraphicResourcePoolList list)
        {
            // Tracks whether any pool was removed, so at most one event is raised.
            bool changed = false;
            if (ResourcePools != null)
            {
                // Removes each pool whose GUID is not found in the given list.
                for (int i = 0; i < ResourcePools.Count; i++)
                {
                    if (list.FindPool(ResourcePools[i].ResourcePoolGuid) == null)
                    {
                        // The post-decrement keeps i on the element that moved into the freed
                        // slot. With pools A, B, C and B missing, i goes back to 0 after the
                        // removal, the loop increments it to 1, and C is checked.
                        ResourcePools.RemoveAt(i--);
                        changed = true;
                    }
                }
            }

            if (changed)
            {
                // The list was changed in place, not through the setter, so the event is raised
                // here.
                GenerateVisibleChangedEvent(this);
            }
        }

        #endregion

        #region Internal static methods

        internal protected static void GenerateVisibleChangedEvent(GraphicVehicle veh)
        {
            // A copy of the static event is not taken, and EventsDisabled is not consulted.
            if (VisiblePropertyChangedEvent != null)
            {
                VisiblePropertyChangedEvent(veh);
            }
        }

        #endregion // Internal static methods

        #region Protected methods

        /// <summary>
        /// Assigns new activity times to this vehicle.
        /// </summary>
        /// <param name="list2Set">List of activity times to be assigned, may be null</param>
        /// <param name="faceActiveStateList">List of active states</param>
        protected virtual void SetActivityActiveState(DistributionInfoList list2Set, GraphicFaceProfileList faceActiveStateList)
        {
            // assign actions for existing faces
            for (int i = 0; i < DataStorage.Instance.ActiveFaceProfiles.Count; i++ )
            {
                // The base version ignores faceActiveStateList and copies each active state from
                // DataStorage.Instance.ActiveFaceProfiles. list2Set is dereferenced, so callers
                // pass a non-null list.
                list2Set.SetActiveState(DataStorage.Instance.ActiveFaceProfiles[i].ID, DataStorage.Instance.ActiveFaceProfiles[i].Active);
            }
        }

        /// <summary>
        /// Returns the number of a shift day following CurrentDay or starting at
        /// StartSimDate
        /// </summary>
        /// <param name="CurrentDay">Identifies now hours per week should be calculated</param>
        /// <param name="shift">The shift schedule identifying the work schedule rules</param>
        /// <param name="shiftNr">Identifies for which part of work schedule the hours per week should be calculated</param>
        /// <returns>Returns next shift day</returns>
        protected int GetNextDayNumber4Shift(int CurrentDay, GraphicShift shift, int shiftNr)
        {
            // Day numbers count from 0, with day / 7 giving the week and day % 7 the weekday.
            switch (shift.ShiftType)
            {

                // A weekly schedule works every day, so the next day is simply the following one.
                case ShiftTypeEnum.Weekly:
                    return CurrentDay + 1;
                // In a rolling schedule, week w uses schedule w % Count. The result is the next
                // day that falls in a week belonging to schedule shiftNr, and ShiftScheduleIDs
                // must not be empty.
                case ShiftTypeEnum.Rolling:
                    {
                        CurrentDay++;
                        // The first candidate is the following day, which may already lie in a
                        // week of another schedule.
                        int tempShiftNr = (CurrentDay / 7) % shift.ShiftScheduleIDs.Count;
                        while (tempShiftNr != shiftNr)
                        {
                            CurrentDay++;
                            tempShiftNr = (CurrentDay / 7) % shift.ShiftScheduleIDs.Count;
                            // At a week boundary, whole weeks are skipped until one belongs to
                            // shiftNr. For example, with 3 schedules, shiftNr 0 and day 6, the
                            // search reaches day 14 (week 2) and jumps to day 21 (week 3), which
                            // it returns.
                            if ((CurrentDay % 7) == 0)
                            {
                                while (shiftNr != tempShiftNr)
                                {
                                    CurrentDay += 7;
                                    tempShiftNr = (CurrentDay / 7) % shift.ShiftScheduleIDs.Count;
                                }
                            }
                        }

                        return CurrentDay;
                    }
                default:
                    throw new System.Exception("Cannot get next shift day for shift type " + shift.ShiftType);
            }
        }

        /// <summary>
        /// Checks whether the vehicle is allowed to work in the given area.
        /// </summary>
        /// <param name="area">The area to check</param>
        /// <returns>True if no areas are set or the area is among the allowed ones</returns>
        protected bool CanWorkInArea(int area)
        {
            // A null area list means no restriction; an empty array allows no area.
            if (MineAreas == null)
                return true;

            int i = 0;
            // Linear search; the index stops short of the length only when the area was found.
            for (; i < MineAreas.Length && MineAreas[i] != area; i++) ;
            if (i < MineAreas.Length)
                return true;

            return false;
        }

        #endregion // Protected methods

        #region Private methods

        /// <summary>
        /// Calculates the operator cost for the given period.
        /// </summary>
        /// <param name="startDate">Start of the period</param>
        /// <param name="endDate">End of the period</param>
        /// <param name="shiftsPerWeek">Number of shifts per week used for easy shift scheduling</param>
        /// <param name="hoursPerShift">Number of hours per shift used for easy shift scheduling</param>
        /// <returns>The operator cost</returns>
        private int CalculateOperatorCost(DateTime startDate, DateTime endDate, int shiftsPerWeek, double hoursPerShift)
        {
            // Returns an integer, so the fraction of the cost is truncated, both here and after
            // the availability scaling.
            int cost = 0;

            // Easy mode ignores shift schedules and uses a flat rate per hour.
            if (DataStorage.Instance.Settings.UseEasyShiftScheduling)
            {
                TimeSpan span = endDate - startDate;
                double weeks = span.TotalDays / 7.0;
                double hoursPerWeek = shiftsPerWeek * hoursPerShift;
                // For example, a rate of 30 over 14 days (2 weeks) with 3 shifts of 8 hours gives
                // 30 × 2 × 24 = 1440, before the availability scaling.
                cost = (int)(operatorCostEasy * weeks * hoursPerWeek);
            }
            else
            {
                // Rows are weekday × 3 + interval for Monday to Sunday and three operator-cost
                // intervals. Columns hold work, break and other time, as CountWorkHours4OneDay
                // fills them.
                double[,] timeData = new double[21, 3];
                OperatorCost opCost = DataStorage.Instance.DefinedOperatorCosts.FindOperatorCost(OperatorCostGUID);
                // With no matching operator cost the result is 0, and the availability scaling is
                // skipped.
                if (opCost == null)
                {
                    return 0;
                }

                // A failed verification does not stop the calculation. Only an exception thrown by
                // Verify is turned into a new Exception.
                string error = "";
                try
                {
                    string verifyError;
                    if (!opCost.Verify(out verifyError))
                    {
                        error += verifyError;
                    }
                }
                catch (Exception)
                {
                    throw new Exception(error);
                }

                // The assigned schedule is used first. If there is none, the current shift is
                // wrapped, and if both are missing the cost stays 0.
                GraphicShift shift = (GraphicShift)m_SimVehicle.ShiftSchedule;
                if (shift == null && m_SimVehicle.CurrentShift != null)
                {
                    shift = new GraphicShift((GraphicShiftSchedule)m_SimVehicle.CurrentShift);
                }

                // With no shift at all, nothing is counted, and only the availability scaling
                // below applies to 0.
                if (shift != null)
                {
                    try
                    {
                        CountWorkTime(shift, ref timeData, 0, opCost, startDate, endDate);
                        // day steps through the first row of each weekday. Rows 0 to 14 are Monday
                        // to Friday and use cost rows 0 to 2, rows 15 to 17 are Saturday and use
                        // rows 3 to 5, and rows 18 to 20 are Sunday and use rows 6 to 8.
                        for (int day = 0; day < 21; day += 3)
                        {
                            // monday to friday use the first cost rows, saturday and sunday their own
                            int costRow;
                            if (day < 15)
                                costRow = 0;
                            else if (day < 18)
                                costRow = 3;
                            else
                                costRow = 6;

                            // Only column 0 of the counted time is charged, at the rate in column
                            // 2 of the cost row.
                            for (int interval = 0; interval < 3; interval++)
                            {
                                // For example, 7200 seconds in Saturday's second interval (row 16)
                                // becomes 2 hours times CostData[4, 2], rounded to the nearest
                                // integer.
                                cost += Convert.ToInt32(timeData[day + interval, 0] / 3600.0 * opCost.CostData[costRow + interval, 2]);
                                timeData[day + interval, 0] = 0;
                                timeData[day + interval, 1] = 0;
                                timeData[day + interval, 2] = 0;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while counting is logged with the vehicle name, and the
                        // method returns 0 without the availability scaling.
                        DataStorage.WriteApplicationLog(string.Format("Could not get cost data for {0}!", Name), EventLogEntryType.Error, 1012, 0, null, ex);
                        return 0;
                    }
                }
            }

            // Both modes are scaled by the fleet's general availability percentage.
            double availability = DataStorage.Instance.SimulationVehicles.GeneralAvailability;
            // For example, 1440 at 90 percent availability gives 1296.
            cost = (int)(cost * (availability / 100.0));
            return cost;
        }

        /// <summary>
        /// Counts the work time for the period between startDate and endDate according to a shift schedule.
        /// </summary>
        /// <param name="shift">The shift schedule to use</param>
        /// <param name="TimeData">Counted time per weekday and interval. Will be modified</param>
        /// <param name="StartOfVehicle">Start of the vehicle as year * 100 + month, or 0</param>
        /// <param name="OpCost">Operator cost</param>
        /// <param name="startDate">Start of the period</param>
        /// <param name="endDate">End of the period</param>
        private void CountWorkTime(GraphicShift shift, ref double[,] TimeData, int StartOfVehicle, OperatorCost OpCost, DateTime startDate, DateTime endDate)
        {
            // A weekly schedule needs one pass. A rolling schedule gets one pass for each schedule
            // in its cycle, and each pass counts only the days of its own cycle weeks.
            int rollingWeeks = 1;
            GraphicShift currentShift = shift;
            if (currentShift.ShiftType == ShiftTypeEnum.Rolling)
            {
                rollingWeeks = currentShift.ShiftScheduleIDs.Count;
            }

            for (int week = 0; week < rollingWeeks; week++)
            {
                // Each pass builds its own table and adds it into TimeData at the end.
                double[,] weekData = new double[21, 3];
                int[] weekDays = new int[7];
                if (shift.ShiftType == ShiftTypeEnum.Rolling)
                {
                    // In a rolling schedule, pass number week uses the schedule with that position
                    // in ShiftScheduleIDs.
                    currentShift = DataStorage.Instance.DefinedShifts.FindShift(shift.ShiftScheduleIDs[week]);
                }

                // Fills weekData with one occurrence of each weekday's time, which is later
                // multiplied by how often that weekday occurs.
                CountTime4OneWeek(ref weekData, currentShift, OpCost);

                // day number of the start date, monday is 0
                int dayNumber = (int)DataStorage.Instance.OutputSimulationStartDate.DayOfWeek;
                // DayOfWeek counts Sunday as 0, so decrementing and wrapping -1 to 6 gives the
                // table's order. A Sunday start gives 6, and a Wednesday start gives 2.
                dayNumber--;
                if (dayNumber == -1)
                    dayNumber = 6;
                // Adding the days since the global start makes dayNumber % 7 the weekday of
                // startDate and dayNumber / 7 its week, counted from the start week's Monday. For
                // example, a Wednesday start and a startDate 10 days later give 12, which is a
                // Saturday.
                dayNumber += (int)(startDate - DataStorage.Instance.OutputSimulationStartDate).TotalDays;

                DateTime vehicleStart = startDate;
                // A non-zero value is read as year × 100 + month and means day 1 of that month.
                // CalculateOperatorCost passes 0, so vehicleStart stays startDate.
                if (StartOfVehicle != 0)
                {
                    vehicleStart = new DateTime(StartOfVehicle / 100, StartOfVehicle % 100, 1);
                }
                if (vehicleStart < startDate)
                {
                    vehicleStart = startDate;
                }
                // Moves the day number forward to the vehicle's own start.
                dayNumber += (int)(vehicleStart - startDate).TotalDays;

                DateTime firstFullDay = vehicleStart;
                // A start that is not at midnight makes the first day partial. Counting then
                // begins at the next midnight, and the partial day is added separately further
                // down.
                double startHours = vehicleStart.TimeOfDay.TotalHours;
                if (startHours != 0)
                {
                    dayNumber++;
                    firstFullDay = firstFullDay.AddDays(1).Add(-firstFullDay.TimeOfDay);
                }

                // count the number of each weekday
                if (shift.ShiftType == ShiftTypeEnum.Rolling)
                {
                    // Moves forward to the first day that falls in a week of this pass's schedule.
                    // With 2 schedules, pass 1 and dayNumber 3, it stops at day 7.
                    int day = dayNumber;
                    while (day / 7 % rollingWeeks != week)
                        day++;

                    DateTime current = firstFullDay.AddDays(day - dayNumber);
                    firstFullDay = current;
                    dayNumber = day;
                    // Counts each whole day before endDate by weekday, skipping weeks that belong
                    // to other schedules.
                    while (current < endDate)
                    {
                        // A day that would pass endDate is not whole and ends the count; the
                        // partial last day is added further down.
                        if (current.AddDays(1) <= endDate)
                        {
                            weekDays[day % 7]++;
                            day++;
                            current = current.AddDays(1);
                            // At each week boundary, whole weeks are skipped until one belongs to
                            // this pass again.
                            if (day % 7 == 0)
                            {
                                while (day / 7 % rollingWeeks != week)
                                {
                                    day += 7;
                                    current = current.AddDays(7);
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // totalHours runs from the midnight of the start day to endDate.
                    double totalHours = startHours + (endDate - vehicleStart).TotalHours;
                    int fullDays;
                    // When the first day is partial, its full 24 hours are taken off before
                    // counting whole days. A start at 06:00 with an end exactly 10 days later at
                    // midnight gives (246 − 6 − 18) / 24 = 9.25, so 9 full days.
                    if (startHours == 0)
                        fullDays = (int)((totalHours - startHours) / 24.0);
                    else
                        fullDays = (int)((totalHours - startHours - (24.0 - startHours)) / 24.0);

                    // The days beyond whole weeks go to the weekdays from dayNumber on, wrapping
                    // at 7. Every weekday then gets fullDays / 7 more. For example, 10 days from a
                    // Saturday give one of each weekday plus an extra Saturday and Sunday.
                    int remainingDays = fullDays % 7;
                    if (remainingDays != 0)
                    {
                        for (int d = dayNumber; d < dayNumber + remainingDays; d++)
                        {
                            weekDays[d % 7]++;
                        }
                    }

                    for (int d = 0; d < 7; d++)
                    {
                        weekDays[d] += fullDays / 7;
                    }
                }

                // Removes exception days from the counts before the multiplication, so their
                // normal shift hours are not charged.
                HandleShiftExceptions(ref weekDays, ref weekData, shift, week, firstFullDay, endDate, dayNumber, OpCost, ExceptionPerformType.DecreseWeekdays);

                // Scales each weekday's three interval rows by the number of times that weekday
                // occurs in the period.
                for (int column = 0; column < 3; column++)
                {
                    for (int d = 0; d < 7; d++)
                    {
                        weekData[d * 3, column] = weekData[d * 3, column] * weekDays[d];
                        weekData[d * 3 + 1, column] = weekData[d * 3 + 1, column] * weekDays[d];
                        weekData[d * 3 + 2, column] = weekData[d * 3 + 2, column] * weekDays[d];
                    }
                }

                // Adds the alternation shift hours for the removed days after the multiplication,
                // so each is counted once.
                HandleShiftExceptions(ref weekDays, ref weekData, shift, week, firstFullDay, endDate, dayNumber, OpCost, ExceptionPerformType.CountHours);

                // count the partial first day
                if (startHours != 0)
                {
                    // The partial first day is counted once: in the single weekly pass, or in the
                    // first rolling pass.
                    if (shift.ShiftType == ShiftTypeEnum.Weekly || week == 0)
                    {
                        dayNumber = (int)DataStorage.Instance.OutputSimulationStartDate.DayOfWeek;
                        dayNumber--;
                        if (dayNumber < 0)
                            dayNumber = 6;

                        // An exception on the day decides the shift used. A holiday counts
                        // nothing, and an alternation uses its own schedule. CurrentShift must be
                        // set here, because its Exceptions are read.
                        SyvoLia.Baseclasses.ShiftExceptionItem exception = m_SimVehicle.CurrentShift.Exceptions.GetShiftException(DataStorage.Instance.OutputSimulationStartDate);
                        if (exception != null)
                        {
                            if (exception.Type == SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.Holiday)
                                currentShift = null;
                            else if (exception.Type == SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.Alternation)
                                currentShift = DataStorage.Instance.DefinedShifts.FindShift(exception.ShiftScheduleID);
                        }
                        else if (shift.ShiftType == ShiftTypeEnum.Rolling)
                        {
                            currentShift = DataStorage.Instance.DefinedShifts.FindShift(shift.ShiftScheduleIDs[week]);
                        }
                        else
                        {
                            currentShift = shift;
                        }

                        // A null currentShift, from a holiday or a failed lookup, skips all three
                        // intervals.
                        for (int interval = 0; currentShift != null && interval < 3; interval++)
                        {
                            // Monday to Friday share operator cost row group 0, Saturday uses 1
                            // and Sunday 2, the same mapping as CountTime4OneWeek.
                            int costIndex = dayNumber < 5 ? 0 : dayNumber - 4;
                            double opStart = OpCost.CostData[costIndex * 3 + interval, 0];
                            double opEnd = OpCost.CostData[costIndex * 3 + interval, 1];
                            // An interval that passes midnight is cut at the end of the day,
                            // because only this day is counted here.
                            if (opEnd < opStart)
                                opEnd = 24;
                            // Only the part after the vehicle's start is counted. For example, an
                            // interval from 22 to 6 with a start at 23 counts 23 to 24.
                            if (startHours > opStart)
                                opStart = startHours;

                            if (opEnd > opStart)
                            {
                                int weekDay = dayNumber <= 4 ? dayNumber : (dayNumber == 5 ? 5 : 6);
                                CountWorkHours4OneDay(weekDay, interval, opStart, opEnd, currentShift, ref weekData);
                            }
                        }
                    }
                }

                // count the partial last day
                double endHours = endDate.TimeOfDay.TotalHours;
                // The partial last day is counted the same way as the first, up to endDate's time
                // of day.
                if (endHours != 0)
                {
                    dayNumber = (int)DataStorage.Instance.OutputSimulationStartDate.DayOfWeek;
                    dayNumber--;
                    if (dayNumber < 0)
                        dayNumber = 6;
                    dayNumber += (int)(endDate - DataStorage.Instance.OutputSimulationStartDate).TotalDays;
                    // After the modulo, dayNumber is the weekday of endDate.
                    dayNumber %= 7;

                    // Since dayNumber is below 7 at this point, dayNumber / 7 is 0, so for rolling
                    // schedules this block runs in the week 0 pass.
                    if (shift.ShiftType == ShiftTypeEnum.Weekly || dayNumber / 7 % rollingWeeks == week)
                    {
                        SyvoLia.Baseclasses.ShiftExceptionItem exception = null;
                        if (m_SimVehicle.CurrentShift.Exceptions != null)
                        {
                            exception = m_SimVehicle.CurrentShift.Exceptions.GetShiftException(endDate);
                        }

                        if (exception != null)
                        {
                            if (exception.Type == SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.Holiday)
                                currentShift = null;
                            else if (exception.Type == SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.Alternation)
                                currentShift = DataStorage.Instance.DefinedShifts.FindShift(exception.ShiftScheduleID);
                        }
                        else if (shift.ShiftType == ShiftTypeEnum.Rolling)
                        {
                            currentShift = DataStorage.Instance.DefinedShifts.FindShift(shift.ShiftScheduleIDs[week]);
                        }
                        else
                        {
                            currentShift = shift;
                        }

                        for (int interval = 0; currentShift != null && interval < 3; interval++)
                        {
                            int costIndex = dayNumber < 5 ? 0 : dayNumber - 4;
                            double opStart = OpCost.CostData[costIndex * 3 + interval, 0];
                            double opEnd = OpCost.CostData[costIndex * 3 + interval, 1];
                            // An interval that passes midnight counts from the start of this day.
                            // For example, an interval from 22 to 6 with endHours 4 counts 0 to 4.
                            if (opStart > opEnd)
                                opStart = 0;
                            // Nothing after endDate's time of day is counted.
                            if (endHours < opEnd)
                                opEnd = endHours;

                            if (opEnd > opStart)
                            {
                                int weekDay = dayNumber <= 4 ? dayNumber : (dayNumber == 5 ? 5 : 6);
                                CountWorkHours4OneDay(weekDay, interval, opStart, opEnd, currentShift, ref weekData);
                            }
                        }
                    }
                }

                // Adds this pass into the caller's table, so rolling passes accumulate.
                for (int row = 0; row < TimeData.GetLength(0); row++)
                {
                    for (int column = 0; column < TimeData.GetLength(1); column++)
                    {
                        TimeData[row, column] += weekData[row, column];
                    }
                }
            }
        }

        /// <summary>
        /// Counts the total amount of time that each weekday has
        /// </summary>
        /// <param name="TimeData">Will containt the overall time of the week, identified by shift and operator cost instances</param>
        /// <param name="shift">The shift schedule to use when determining the times</param>
        /// <param name="OpCost">The operator cost to use when determining the times</param>
        private void CountTime4OneWeek(ref double[,] TimeData, GraphicShift shift, OperatorCost OpCost)
        {
            int i, x;
            // x is the operator-cost interval and i the weekday. The result row is i * 3 + x.
            for (x = 0; x < 3; x++)
            {
                for (i = 0; i < 7; i++)
                {
                    int index;
                    // Each weekday's group of three cost rows starts at index * 3, so Saturday
                    // uses rows 3 to 5 and Sunday rows 6 to 8.
                    if (i < 5) // monday to friday share index 0
                        index = 0;
                    else
                        index = i - 4;

                    // Column 0 of CostData is the interval start hour, converted here to seconds.
                    double opStart = OpCost.CostData[index * 3 + x, 0];
                    opStart = opStart * 60 * 60;
                    // A start at hour 24 is taken as midnight at the start of the day.
                    if (opStart == 24 * 60 * 60)
                        opStart = 0;
                    double opEnd = OpCost.CostData[index * 3 + x, 1];
                    opEnd = opEnd * 60 * 60;
                    // An end of 0 in the last interval means midnight at the end of the day. For
                    // example, an interval from 22 to 0 becomes 79200 to 86400 seconds, 7200
                    // seconds long.
                    if (opEnd == 0 && x == 2)
                        opEnd = 24 * 60 * 60;

                    // if no shift schedule is used
                    if (shift == null)
                    {
                        // Without a shift, the whole interval counts as work.
                        TimeData[i * 3 + x, 0] += opEnd - opStart;
                    }
                    else
                    {
                        // With a shift, its time points split the interval into work, break and
                        // other time.
                        CountWorkHours4OneDay(i, x, opStart, opEnd, shift, ref TimeData);
                    }
                }
            }
        }

        /// <summary>
        /// Handles all shift exceptions found within the time periode [firstDayNumber, firstFullDay].
        /// </summary>
        /// <param name="weekDays">Number of different weekdays. This will be modified</param>
        /// <param name="hourData">Identifies the overall time of the week, identified by shift and operator cost instances.
        /// This will be modified</param>
        /// <param name="shift">The shift schedule that should be used when adjustinf shift functions</param>
        /// <param name="currentShiftIndex">Identifies wich week that should be investigated</param>
        /// <param name="firstFullDay">Identifies the first full day</param>
        /// <param name="endDate">Identifies the last date of the simulation</param>
        /// <param name="firstDayNumber">Identifies the day number for the first full day</param>
        /// <param name="OpCost">Operator cost</param>
        /// <param name="exceptionHandling">Performing type of the exception (modify weekdays or hours)</param>
        private void HandleShiftExceptions(ref int[] weekDays,
                                           ref double[,] hourData,
                                           GraphicShift shift,
                                           int currentShiftIndex,
                                           DateTime firstFullDay,
                                           DateTime endDate,
                                           int firstDayNumber,
                                           OperatorCost OpCost,
                                           ExceptionPerformType exceptionHandling)
        {
            // Nothing is done unless the shift has an exception set; that set must then exist in
            // ShiftExceptionsList.
            if (!shift.ShiftExceptionGUID.Equals(Guid.Empty))
            {
                // The exception set is looked up once per call.
                SyvoLia.Baseclasses.ShiftScheduleExceptions tempExceptions = DataStorage.Instance.ShiftExceptionsList.FindExceptions(shift.ShiftExceptionGUID);
                SyvoLia.Baseclasses.ShiftExceptionItem sei = null;
                // shiftEndDate is midnight of endDate, so only whole days are handled here.
                DateTime shiftEndDate = endDate.AddHours(-endDate.TimeOfDay.TotalHours);
                // With no whole day in the range, no exception applies.
                if (firstFullDay < shiftEndDate)
                {
                    int newdnr = 0, oldDnr = 0;
                    // Each exception is handled on its own, and overlapping exceptions are each
                    // applied.
                    for (int k = 0; k < tempExceptions.Count; k++)
                    {
                        sei = tempExceptions[k];
                        DateTime dayIndex = sei.StartDate;

                        // only performing on alternations
                        if (exceptionHandling == ExceptionPerformType.DecreseWeekdays || sei.Type == SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.Alternation)
                        {
                            // The exception counts if it covers the first full day, covers the
                            // last midnight, or lies completely inside the range.
                            if (sei.StartDate <= firstFullDay && sei.EndDate > firstFullDay ||
                                sei.StartDate < shiftEndDate && sei.EndDate >= shiftEndDate ||
                                sei.StartDate >= firstFullDay && sei.EndDate <= shiftEndDate)
                            {
                                dayIndex = sei.StartDate;
                                // An exception that began earlier is handled from the first full
                                // day on.
                                if (firstFullDay > dayIndex)
                                {
                                    dayIndex = firstFullDay;
                                    newdnr = firstDayNumber;
                                }
                                else
                                {
                                    // Otherwise the day number is offset to the exception's start.
                                    // It is decremented and stepped forward once, so it lands on
                                    // the first day at or after the start that belongs to this
                                    // pass's cycle week. For weekly schedules, this is the start
                                    // day itself.
                                    newdnr = firstDayNumber + (int)(dayIndex - firstFullDay).TotalDays;
                                    oldDnr = newdnr--;
                                    newdnr = this.GetNextDayNumber4Shift(newdnr, shift, currentShiftIndex);
                                    dayIndex = dayIndex.AddDays(newdnr - oldDnr);
                                }

                                // Schedule of an alternation, used only by the CountHours pass.
                                GraphicShift tempShift = DataStorage.Instance.DefinedShifts.FindShift(sei.ShiftScheduleID);
                                // Visits each day of the exception that this pass counts, up to
                                // the end of the exception or the range.
                                while (dayIndex < sei.EndDate && dayIndex < shiftEndDate)
                                {
                                    switch (exceptionHandling)
                                    {
                                        case ExceptionPerformType.CountHours:
                                            for (int hours = 0; hours < 3; hours++)
                                            {
                                                int index;
                                                if (newdnr % 7 < 5) // monday to friday share index 0
                                                    index = 0;
                                                else
                                                    index = (newdnr % 7) - 4;

                                                double opStart = OpCost.CostData[index * 3 + hours, 0];
                                                if (opStart == 24)
                                                    opStart = 0;
                                                double opEnd = OpCost.CostData[index * 3 + hours, 1];
                                                if (opEnd == 0 && hours == 2)
                                                    opEnd = 24;
                                                CountWorkHours4OneDay(newdnr % 7, hours, opStart, opEnd, tempShift, ref hourData);
                                            }; break;
                                        case ExceptionPerformType.DecreseWeekdays:
                                            // Each exception day removes one occurrence of its
                                            // weekday.
                                            weekDays[newdnr % 7]--; break;
                                    }
                                    oldDnr = newdnr;
                                    // GetNextDayNumber4Shift skips days that belong to other
                                    // rolling weeks, and dayIndex moves by the same number of
                                    // days.
                                    newdnr = this.GetNextDayNumber4Shift(newdnr, shift, currentShiftIndex);
                                    dayIndex = dayIndex.AddDays(newdnr - oldDnr);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts the work hours performed by the machine during a target day according to a shift schedule definition.
        /// Do not count hours before 00:00 or after 23:59:59
        /// </summary>
        /// <param name="Day">Day to count hours</param>
        /// <param name="IntervalIndex">Counting intervalIndex</param>
        /// <param name="StartTime">Period start time (hour of day)</param>
        /// <param name="EndTime">Period return time (hour of day)</param>
        /// <param name="shift">The shift schedule to use when determining counting hours per day</param>
        /// <param name="TimeData">Currently counted time. Will be modified to represent new situation</param>
        private void CountWorkHours4OneDay(int Day, int IntervalIndex, double StartTime, double EndTime, GraphicShift shift, ref double[,] TimeData)
        {
            // Walks the shift's time points for Day that start before EndTime. Each point's span
            // up to the next point is clamped to StartTime and EndTime and added to the column for
            // its type. Uncounted time goes to column 2, and extra worker time is added to column
            // 0.
            double TimeCounted = 0;
            int j;
            double theorytime, time = 0;
            double counter = 0;
            int index = 0;
            double workerTime = 0;
            double workTime = 0;
            SyvoLia.Baseclasses.ShiftTimeInfo ti = null;
            SyvoLia.Baseclasses.ShiftTimeInfo ti1 = null;

            // if the vehicle have extra workers for the shift
            if (shift.ExtraWorkerTime > 0)
            {
                // First start time of extra workers on this day. It is clamped into the window and
                // counted from StartTime, up to ExtraWorkerTime.
                workerTime = shift.GetExtraWorkerTime(true, Day);
                if (workerTime > 0)
                {
                    if (workerTime < StartTime)
                        workerTime = StartTime;
                    else if (workerTime > EndTime)
                        workerTime = EndTime;

                    // For example, a window starting at 6 with extra workers at 8 and
                    // ExtraWorkerTime 3 adds 2.
                    workerTime = workerTime - StartTime;
                    if (workerTime > shift.ExtraWorkerTime)
                    {
                        workerTime = shift.ExtraWorkerTime;
                    }
                    TimeData[Day * 3 + IntervalIndex, 0] += workerTime;
                    workTime += workerTime;
                }
            }

            // The loop stops after the day's last time point, or after a point at or past EndTime.
            for (j = 0; j < shift.GetTimesDuringDay(Day) && (ti == null || ti.ShiftTimeInSeconds < EndTime); j++)
            {
                ti = shift.GetTimeInfo(Day, j);
                time = ti.ShiftTimeInSeconds;

                if (ti != null)
                {
                    // After a shift change, extra workers add ExtraWorkerTime, converted from
                    // seconds, starting at the change and clamped to the window.
                    if (shift.ExtraWorkerTime > 0 && ti.TimeType == SyvoLia.Baseclasses.ShiftTimeTypeEnum.ShiftChange)
                    {
                        workerTime = shift.ExtraWorkerTime;
                        workerTime = workerTime / 3600.0;

                        double stTime = time;
                        double endTime = time + workerTime;

                        if (stTime < StartTime)
                            stTime = StartTime;
                        else if (stTime > EndTime)
                            stTime = EndTime;

                        if (endTime < StartTime)
                            endTime = StartTime;
                        else if (endTime > EndTime)
                            endTime = EndTime;
                        
                        TimeData[Day * 3 + IntervalIndex, 0] += endTime - stTime;
                        workTime += endTime - stTime;
                    }

                    // Clamps the start of this span to the window.
                    if (time < StartTime)
                        time = StartTime;
                    else if (time > EndTime)
                        time = EndTime;

                    // The span ends at the next time point. If there is none, it ends at 24, the
                    // end of the day.
                    index = j + 1;
                    if (index >= shift.GetTimesDuringDay(Day))
                    {
                        counter = 24;
                    }
                    else
                    {
                        ti1 = shift.GetTimeInfo(Day, index);
                        // When the next point is offline, the span ends where it starts and adds
                        // nothing.
                        if (ti1.TimeType == SyvoLia.Baseclasses.ShiftTimeTypeEnum.Offline)
                        {
                            counter = time;
                        }
                        else
                        {
                            counter = ti1.ShiftTimeInSeconds;
                        }
                    }

                    // Before the next point, extra workers add the same length again, counted back
                    // from that point.
                    if (shift.ExtraWorkerTime > 0 && ti.TimeType == SyvoLia.Baseclasses.ShiftTimeTypeEnum.ShiftChange)
                    {
                        workerTime = shift.ExtraWorkerTime;
                        workerTime = workerTime / 3600.0;

                        double stTime = counter - workerTime;
                        double endTime = counter;

                        if (stTime < StartTime)
                            stTime = StartTime;
                        else if (stTime > EndTime)
                            stTime = EndTime;

                        if (endTime < StartTime)
                            endTime = StartTime;
                        else if (endTime > EndTime)
                            endTime = EndTime;

                        TimeData[Day * 3 + IntervalIndex, 0] += endTime - stTime;
                        workTime += endTime - stTime;
                    }

                    // Clamps the span's end to the window.
                    if (counter < StartTime)
                        counter = StartTime;
                    else if (counter > EndTime)
                        counter = EndTime;

                    // Work goes to column 0, break to column 1, and every other type to column 2.
                    if (ti.TimeType == SyvoLia.Baseclasses.ShiftTimeTypeEnum.Work)
                    {
                        index = 0;
                    }
                    else if (ti.TimeType == SyvoLia.Baseclasses.ShiftTimeTypeEnum.Break)
                    {
                        index = 1;
                    }
                    else
                    {
                        index = 2;
                    }

                    // The span's length is also summed in TimeCounted, which gives the remainder
                    // below.
                    TimeData[Day * 3 + IntervalIndex, index] += (counter - time) == 0 ? 0 : (counter - time);
                    TimeCounted += counter - time;
                }
            }

            // Any part of the window not covered by a time point goes to column 2. For example, an
            // 8-hour window with 6 hours counted adds 2.
            double start2End = EndTime - StartTime;
            theorytime = TimeCounted;
            TimeData[Day * 3 + IntervalIndex, 2] += start2End - theorytime;

            // if the vehicle have extra workers for the shift
            if (shift.ExtraWorkerTime > 0)
            {
                // Last end time of extra workers on this day. A value of 24 or more means none,
                // and a smaller one adds the time from it to EndTime, up to ExtraWorkerTime.
                workerTime = shift.GetExtraWorkerTime(false, Day);
                if (workerTime < 24.0)
                {
                    if (workerTime < StartTime)
                        workerTime = StartTime;
                    else if (workerTime > EndTime)
                        workerTime = EndTime;

                    // Counted back from the window's end.
                    workerTime = EndTime - workerTime;
                    if (workerTime > shift.ExtraWorkerTime)
                    {
                        workerTime = shift.ExtraWorkerTime;
                    }
                    TimeData[Day * 3 + IntervalIndex, 0] += workerTime;
                    workTime += workerTime;
                }
            }
        }

        #endregion

        #region Public properties

        ///<summary>
        ///Gets or sets the time performance changes of the vehicle.
        ///</summary>
        public SyvoLia.Baseclasses.ChangeList TimePerformance
        {
            get
            {
                return this.SimVehicle.TimePerformance;
            }
            set
            {
                this.SimVehicle.TimePerformance = value;
            }
        }

        public int CurrentActivityExtraTime
        {
            get
            {
                return this.SimVehicle.CurrentActivityExtraTime;
            }
            set
            {
                this.SimVehicle.CurrentActivityExtraTime = value;
            }
        }

        /// <summary>
        /// Starts a new loading/transport statistic period on the simulation vehicle, when it keeps them.
        /// </summary>
        public void NewLoadingTransportStatisticPeriod()
        {
            // Only simulator objects that implement ILoadingTransportStatisticsPeriod are told to
            // start a new period; for others this does nothing.
            ILoadingTransportStatisticsPeriod period = m_SimVehicle as ILoadingTransportStatisticsPeriod;
            if (period != null)
                period.NewLoadingTransportStatisticPeriod();
        }

        public void SetVehicleGraph(string fileName)
        {
            // Vehicle3DGraph is replaced with this list even when the file cannot be opened, so a
            // failed open clears the outline.
            ArrayList al = new ArrayList();
            DXFReader dr = new DXFReader();
            Dictionary<string, Guid> list = null;
            // The face list is only reset when the file opens.
            if (dr.Open(fileName, null, list))
            {
                // Starts from an empty face list, so faces from an earlier file are dropped.
                this.Vehicle3DFaces = new ArrayList();
                try
                {
                    int tempInt = 0;
                    int tempInt2 = 0;

                    // Reads objects until ReadGraphicalObject returns null; empty objects are
                    // skipped.
                    ArrayList temp = dr.ReadGraphicalObject(out tempInt);
                    while (temp != null)
                    {
                        if (temp.Count > 0)
                        {
                            al.AddRange(temp);
                            // Only the first vertex of each object is checked for a section. Its
                            // graph is copied into the face list, and the section reference is
                            // cleared.
                            Vertex tempVert = (Vertex)temp[0];
                            if (tempVert.section != null)
                            {
                                GraphList tempArr = tempVert.section.GetGraph();
                                this.Vehicle3DFaces.AddRange(tempArr);
                                tempVert.section = null;
                            }
                        }
                        // A NullReferenceException during reading ends the loop, keeping
                        // everything read up to that point.
                        temp = dr.ReadGraphicalObject(out tempInt2);
                        if (temp != null)
                            tempInt = tempInt2;
                    }
                }
                catch (NullReferenceException)
                { }
            }
            // The reader is closed in every path.
            dr.Close();
            // Stores every vertex read, in file order.
            this.Vehicle3DGraph = al;
        }

        public double[] GetPosition(Vertex start, Vertex end, double distance)
        {
            // init runs on every call, so the route is rebuilt, and covered_distance is reset to 0
            // before travel.
            this.init(start, end);

            // No usable route gives null, including a path with fewer than three entries.
            if (route == null)
            {
                return null;
            }

            // Let the object travel a specific distance
            if (distance > 0)
            {
                // Because init reset covered_distance, the full distance is travelled from the
                // origin on each call. A distance of 0 or less leaves the position at the origin.
                this.travel(distance - this.covered_distance);
                this.covered_distance = distance;
            }

            // Returns the coordinates of the position after travelling.
            return PositionObject.GetPosition().coord;
        }

        /** Prepare course and initial position. After the execution of the
            method, PositionObject will be located at the Vertex origin,
            pointing towards destination. */
        public void init(Vertex origin, Vertex destination)
        {
            // Without a path, the position is set to the origin and route stays null.
            route = Route.ShortestPath(origin, destination);

            if (route == null)
            {
                System.Console.WriteLine("Unable to find a path leading from " + origin.handle + " to " + destination.handle + ".");
                reachDestination(origin);
                return;
            }

            // A path of fewer than three entries has no target at index 2, so the object stays at
            // the origin, and route is cleared.
            if (route.path.Length < 3)
            {
                reachDestination(origin);
                route = null;

                return;
            }

            // The first segment points from the origin to the entry at index 2.
            direction_index = 2;

            // Resets the travelled distance in the transform to 0 and computes the first segment's
            // length in block.
            setPosition(origin, (Vertex)route.path[direction_index], 0);

            covered_distance = 0;
        }

        public void reachDestination(Vertex destination)
        {
            VectorSpace pos = PositionObject;

            // Places the object at the vertex and then calls SetPosition(0) on it.
            pos.SetPosition(destination);
            pos.SetPosition(0);
        }

        public bool travel(double distance)
        {
            VectorSpace pos = PositionObject;
            Vertex p = pos.GetPosition();
            double[] transform = pos.GetTransform();

            // Distance already covered on the current segment, as setPosition stored it in element
            // 3 of the transform.
            double travelled = transform[3];

            // Remaining length of the current segment.
            double delta = block - travelled;

            // When the distance fits in the current segment, the position is interpolated towards
            // direction, and the method returns true.
            if (distance <= delta)
            {
                VectorTransforms vt = new VectorTransforms();
                // CentrePoint gets the fraction (travelled + distance) / delta, measured from the
                // current position.
                double[] new_pos = vt.CentrePoint(pos.GetPosition().coord, direction.coord, (travelled + distance) / delta);
                pos.SetPosition(new Vertex(new_pos));

                return true;
            }
            Vertex next = null;
            // Otherwise the next segment starts at the current target and points two entries
            // further along the path.
            int next_index = direction_index + 2;
            if (next_index < route.path.Length)
            {
                next = (Vertex)route.path[next_index];
            }
            else
            {
                // Past the end of the path, the method returns false, leaving the position as it
                // is.
                next = (Vertex)route.path[route.path.Length - 1];
                delta = distance;
                return false;
            }

            // Starts the next segment from the old target and recurses with the distance left
            // after finishing this one. For example, a 25-unit move with 10 units left continues
            // with 15 on the next segment.
            setPosition(direction, next, 0);
            direction_index = next_index;
            return travel(distance - delta);
        }

        /** Converts the global base point and direction vector to a translation
            and rotation vector. These are combined to a vector
            representing the transform to be applied. */
        public void setPosition(Vertex base_pos, Vertex direction, double distance)
        {
            // The target is stored for travel before any transform is computed.
            this.direction = direction;

            VectorSpace pos = PositionObject;
            pos.SetPosition(base_pos);
            // Calculate displacements and rotations.
            double[] shift = pos.GetTransform();
            shift[3] = distance;
            double[] dir = math.Sub(direction.coord, base_pos.coord);
            // The segment length, which travel compares with the distance still to go.
            this.block = math.Abs(dir);

            double[] proj = new double[] { dir[0], dir[1], 0 };

            // Element 0 is the elevation in degrees: 90 minus the angle to the z axis, so a
            // horizontal segment gives 0 and a straight-up one 90.
            shift[0] = 90 - math.Degree(math.Angle(dir, VectorSpace.z_axis));

            // Element 1 is the heading in degrees of the segment's projection on the xy plane,
            // measured from the x axis.
            shift[1] = math.Degree(math.Angle(proj, VectorSpace.x_axis));
            // The angle alone only covers 0 to 180, so negative y is mirrored. For example, the
            // direction (0, -1, 0) gives 90, which becomes 270.
            if (dir[1] < 0.0)
            {
                shift[1] = 360 - shift[1];
            }
        }

        #endregion

        #region Public properties

        ///<summary>
        ///Gets the SimVehicle (simulator object) for this graphic vehicle.
        ///</summary>
        public SyvoLia.Baseclasses.MineVehicle SimVehicle
        {
            get { return m_SimVehicle; }
        }

        ///<summary>
        ///Gets the id of this vehicle.
        ///</summary>
        public Guid ID
        {
            get { return m_SimVehicle.ID; }
        }

        ///<summary>
        ///Gets or sets the name of this vehicle.
        ///</summary>
        public string Name
        {
            get { return m_SimVehicle.Name; }
            // Every assignment raises ChangeNameEvent, even when the name does not change, unless
            // EventsDisabled is set.
            set
            {
                m_SimVehicle.Name = value;
                if (ChangeNameEvent != null && !EventsDisabled)
                {
                    ChangeNameEvent(this, value);
                }
            }
        }

        ///<summary>
        ///Gets or sets the type of vehicle. Used to sort vehicles in lists.
        ///</summary>
        public SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum Type
        {
            get { return m_SimVehicle.Type; }
            set { m_SimVehicle.Type = value; }
        }

        ///<summary>
        ///The id of the vehicle stored in the database.
        ///</summary>
        public int DBID
        {
            get { return m_DBID; }
            set { m_DBID = value; }
        }

        ///<summary>
        ///Gets or sets a value indicating whether or not this vehicle is currently active.
        ///</summary>
        public bool Active
        {
            get { return m_Active; }
            set
            {
                // Only a real change raises VisiblePropertyChangedEvent.
                if (m_Active != value)
                {
                    m_Active = value;
                    GenerateVisibleChangedEvent(this);
                }
            }
        }

        ///<summary>
        ///Gets or sets the category of this vehicle used in simulation. Can be both mining areas and branches.
        ///</summary>
        public int[] MineAreas
        {
            get { return m_SimVehicle.AllowedMineAreas; }
            set { m_SimVehicle.AllowedMineAreas = value; }
        }

        ///<summary>
        ///Gets or sets the guid of the shift schedule used by this vehicle.
        ///</summary>
        public Guid ShiftScheduleGUID
        {
            get { return this.shiftScheduleGUID; }
            set
            { this.shiftScheduleGUID = value; }
        }
        /// <summary>
	    /// Gets or sets the shift utilization (1-100)
	    /// </summary>
	    public int ShiftUtilization
	    {
		    get { return m_ShiftUtilization; }
		    set 
            {
                // The range check only applies here; the deserialization constructor writes the
                // field directly.
                if (value < 1 || value > 100)
                {
                    throw new System.Exception("Shift utilization value must be between 1 and 100!");
                }
                m_ShiftUtilization = value;
            }
    	}       

        ///<summary>
        ///Gets or sets the availability collection used by this vehicle.
        ///</summary>
        public SyvoLia.Baseclasses.Availability MTBFCollection
        {
            get
            {
                // The getter creates a default availability on first read, with AvailabilityEasy
                // at 92 and the mode from the current settings. So reading this property can
                // change the simulator object.
                if (this.SimVehicle.MTBFCollection == null)
                {
                    this.SimVehicle.MTBFCollection = new Availability();
                    this.SimVehicle.MTBFCollection.AvailabilityEasy = 92;
                    this.SimVehicle.MTBFCollection.SetMode(DataStorage.Instance.Settings.UseEasyAvailability);
                }

                return SimVehicle.MTBFCollection;
            }
            set
            {
                this.SimVehicle.MTBFCollection = value;
            }
        }

        ///<summary>
        ///Gets the distribution times used by this vehicle.
        ///</summary>
        public SyvoLia.Baseclasses.DistributionInfoList ActivityTimes
        {
            get
            {
                return this.SimVehicle.ActivityTimes;
            }
        }

        ///<summary>
        ///Gets or sets the distribution type used by this vehicle.
        ///</summary>
        public virtual SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                // Throws when the vehicle has no activity time list yet; only the setter creates
                // one.
                return this.SimVehicle.ActivityTimes.DistributionType;
            }
            set
            {
                // Creates the list on first assignment, so setting the type works on a vehicle
                // without activity times.
                if (this.SimVehicle.ActivityTimes == null)
                {
                    this.SimVehicle.ActivityTimes = new SyvoLia.Baseclasses.DistributionInfoList(true);
                }
                
                if (this.SimVehicle.ActivityTimes != null)
                {
                    this.SimVehicle.ActivityTimes.SetDistributionType(value);
                }
            }
        }

        ///<summary>
        ///Gets or sets the mobilization times (travel, load, unload).
        ///</summary>
        public int[] MobilizationTimes
        {
            get
            {
                return SimVehicle.MobilizationTimes;
            }
            set
            {
                SimVehicle.MobilizationTimes = value;
            }
        }

        /// <summary>
        /// The number of SubStatistics a vehicle can calculate.
        /// </summary>
        public int NumberOfSubStatistics
        {
            get { return m_SimVehicle.NumberOfSubStatistics; }
        }

        ///<summary>
        ///Gets or sets the preventive maintenance schedule used by this vehicle.
        ///</summary>
        public SyvoLia.Baseclasses.PMSchedule PMschedule
        {
            get { return m_SimVehicle.PMschedule; }
            set { m_SimVehicle.PMschedule = value; }
        }

        ///<summary>
        /// Speed of vehicle running uphill
        ///</summary>        
        public double SpeedUp
        {
            get { return m_SimVehicle.SpeedUp; }
            set { m_SimVehicle.SpeedUp = value; }
        }

        ///<summary>
        /// Speed of vehicle running on flat ground and downhill
        ///</summary>        
        public double SpeedFlatAndDown
        {
            get { return m_SimVehicle.SpeedFlatAndDown; }
            set { m_SimVehicle.SpeedFlatAndDown = value; }
        }

        /// <summary>
        /// Acceleration of vehicle running
        /// </summary>
        public double Acceleration
        {
            get { return m_SimVehicle.Acceleration; }
            set { m_SimVehicle.Acceleration = value; }
        }

        /// <summary>
        /// Deceleration of vehicle running
        /// </summary>
        public double Deceleration
        {
            get { return m_SimVehicle.Deceleration; }
            set { m_SimVehicle.Deceleration = value; }
        }

        public Guid OperatorCostGUID
        {
            get { return operatorCostGUID; }
            set { operatorCostGUID = value; }
        }

        public double OperatorCostEasy
        {
            get { return operatorCostEasy; }
            set
            {
                // Zero is accepted; only negative rates are rejected.
                if (value < 0.0)
                {
                    throw new System.Exception("Operator cost for easy shift scheduling must be 0 or above!");
                }
                this.operatorCostEasy = value;
            }
        }

        /// <summary>
        /// Gets and sets the preferred activity.
        /// </summary>
        public SyvoLia.Baseclasses.ActivityTypeEnum PreferredActivity
        {
            get { return m_SimVehicle.PreferredActivity; }
            set { m_SimVehicle.PreferredActivity = value; }
        }

        /// <summary>
        /// Gets the possible activities.
        /// </summary>
        public SyvoLia.Baseclasses.ActivityTypeEnum[] PossibleActivities
        {
            get { return m_SimVehicle.PossibleActivities; }
        }

        /// <summary>
        /// Gets and sets the alloewd activities.
        /// </summary>
        public List<SyvoLia.Baseclasses.ActivityTypeEnum> AllowedActivities
        {
            get { return m_SimVehicle.AllowedActivities; }
            set { m_SimVehicle.AllowedActivities = value; }
        }

        /// <summary>
        /// The total membership value for availability time periods.
        /// Use only for testing!
        /// </summary>
        public int GeneralAvailability
        {
            get { return m_SimVehicle.GeneralAvailability; }
            set { m_SimVehicle.GeneralAvailability = value; }
        }

        /// <summary>
        /// Time affection cycle information.
        /// </summary>
        public TimeAffection TimeAffectionInfo
        {
            get { return m_SimVehicle.TimeAffectionInfo; }
            set { m_SimVehicle.TimeAffectionInfo = value; }
        }

        ///<summary>
        ///Gets or sets the total number of hours the vehicle has been operating.
        ///</summary>
        public int VehicleHours
        {
            get { return m_SimVehicle.VehicleHours; }
            set 
            {
                // Negative hours are rejected before reaching the simulator object.
                if (value < 0)
                {
                    throw new System.Exception("Vehicle hours cannot be below 0!");
                }
                m_SimVehicle.VehicleHours = value; 
            }
        }

        /// <summary>
        /// The total work time
        /// </summary>
        public double WorkTime
        {
            get
            {
                return m_SimVehicle.WorkTime;
            }
        }

        /// <summary>
        /// The total diesel (fuelly powered) counted time. Non supported (in drives program) elecric consumption time is not included!
        /// </summary>
        public double DieselTime
        {
            get
            {
                return m_SimVehicle.DieselTime;
            }
        }

        /// <summary>
        /// The work time at the various sections.
        /// </summary>
        public WorkAtSectionList WorkTimeAtSections
        {
            get { return m_SimVehicle.WorkTimeAtSections; }
        }

        ///<summary>
        ///Gets a unique id used for readers of these objects as well as TaskView.
        ///</summary>
        public Guid TypeGUID { get { return typeGuid; } }

        /// <summary>
        /// Guid used to uniquely determine this instance.
        /// </summary>
        public Guid UniqueGuid { get { return uniqueGuid; } }

        ///<summary>
		///Gets or sets the idle position of the machine in the mine network
		///</summary>
        public Guid IdleLocationID
        {
            get { return m_SimVehicle.IdleLocationID; }
            set { m_SimVehicle.IdleLocationID = value; }
        }

        ///<summary>
		///Gets or sets the resource pool list
		///</summary>
        public ResourcePoolInformationList ResourcePools
        {
            get { return this.resourcePools; }
            set
            {
                // Every assignment, even of the same list, raises VisiblePropertyChangedEvent.
                // That includes assignments made during deserialization.
                this.resourcePools = value;
                GenerateVisibleChangedEvent(this);
            }
        }

        ///<summary>
		///Gets or sets a value indicating whether start date should be used
		///</summary>
        public bool UseStartDate
        {
            get { return m_SimVehicle.UseStartDate; }
            set { m_SimVehicle.UseStartDate = value; }
        }

        ///<summary>
		///Gets or sets the start date
		///</summary>
        public DateTime StartDate
        {
            get { return m_SimVehicle.StartDate; }
            set { m_SimVehicle.StartDate = value; }
        }

        ///<summary>
		///Gets or sets a value indicating whether end date should be used
		///</summary>
        public bool UseEndDate
        {
            get { return m_SimVehicle.UseEndDate; }
            set { m_SimVehicle.UseEndDate = value; }
        }

        ///<summary>
		///Gets or sets the end date
		///</summary>
        public DateTime EndDate
        {
            // Unlike StartDate, this is stored in the wrapper and serialized as "gvEndDate".
            get { return endDate; }
            set { endDate = value; }
        }

        public ObjectTypeEnum MasterVehicle
        {
            get { return this.SimVehicle.MasterVehicle; }
        }

        public SyvoLia.Baseclasses.GeneralAvailabilityChanger AdvancedGeneralAvailability
        {
            get { return this.SimVehicle.AdvancedGeneralAvailability; }
            set { this.SimVehicle.AdvancedGeneralAvailability = value; }
        }

        /// <summary>
		/// Gets or sets the WorkTimeSchedule
		/// </summary>
		public SyvoLia.Baseclasses.TimeSchedule WorkTimeSchedule
		{
			get { return m_SimVehicle.WorkTimeSchedule; }
			set { m_SimVehicle.WorkTimeSchedule = value; }
		}

        public bool PrioritiseAreas
        {
            get { return m_SimVehicle.PrioritiseAreas; }
            set { m_SimVehicle.PrioritiseAreas = value; }
        }

        /// <summary>
        /// Gets or sets a boolean deciding if a vehicle is to abort a activity if it cannot get new (if necessary) times
        /// </summary>
        public bool MustHaveActivityTimes
        {
            get { return m_SimVehicle.MustHaveActivityTimes; }
            set { m_SimVehicle.MustHaveActivityTimes = value; }
        }

        /// <summary>
        /// Gets or sets the work time at locations statistic enable (default value false)
        /// </summary>
        public bool WorkTimeAtLocationsStatisticEnable
        {
            get
            {
                return this.m_SimVehicle.WorkTimeAtLocationsStatisticEnable;
            }
            set
            {
                // The simulator object is only written when the value actually changes.
                if (this.m_SimVehicle.WorkTimeAtLocationsStatisticEnable != value)
                {
                    this.m_SimVehicle.WorkTimeAtLocationsStatisticEnable = value;
                }
            }
        }

        ///<summary>
		///Gets the work time at various locations in the network
		///</summary>
        public WorkAtLocationList WorkTimeAtLocations
        {
            get { return m_SimVehicle.WorkTimeAtLocations; }
        }

        /// <summary>
        /// Gets or sets the work rules of the vehicle
        /// </summary>
        public SyvoLia.Baseclasses.WorkConstraints WorkRules
        {
            get { return m_SimVehicle.WorkRules; }
            set { m_SimVehicle.WorkRules = value; }
        }

        /// <summary>
		/// Gets or sets a list of the time periods for planned stops
		/// </summary>
		public List<DateTime[]> PlannedPeriodsNotAvailable
		{
			get
			{
				return m_SimVehicle.PlannedPeriodsNotAvailable;
			}

			set
			{
				m_SimVehicle.PlannedPeriodsNotAvailable = value;
			}
		}

        public int StartToWorkAt
        {
            get { return this.SimVehicle.StartToWorkAt; }
            set { this.SimVehicle.StartToWorkAt = value; }
        }

        public int DoNotStartWorkBefore
        {
            get { return this.SimVehicle.DoNotStartWorkBefore; }
            set { this.SimVehicle.DoNotStartWorkBefore = value; }
        }

        public int StartPositionID
        {
            get { return this.SimVehicle.StartPositionID; }
            set { this.SimVehicle.StartPositionID = value; }
        }

        /// <summary>
		/// Gets the total number of work time at faces
		/// </summary>
		public double StatisticTotalWorkTimeAtFaces
		{
            get { return this.SimVehicle.StatisticTotalWorkTimeAtFaces; }
		}

		/// <summary>
		/// Gets the total number of faces for the entire simulation
		/// </summary>
        public int StatisticTotalFaces
        {
            // Reads the simulator object's setup count.
            get { return this.SimVehicle.StatisticTotalSetups; }
        }

        /// <summary>
        /// Statistics: The total meters developed by this vehicle is the vehicle is a diamond drill.
        /// </summary>
        public double StatisticsMetersDeveloped
        {
            get { return m_SimVehicle.StatisticsMetersDeveloped; }
        }

        /// <summary>
        /// Statistics: The total number of rounds this vehicle has performed if the vehicle is an explosive
        /// charger.
        /// </summary>
        public int StatisticsNumberOfRounds
        {
            get { return m_SimVehicle.StatisticsNumberOfRounds; }
        }

        /// <summary>
        /// The list of all states used for this vehcile. Without substatistics.
        /// </summary>
        public ArrayList StatisticStateTimes4Periods
        {
            // CalculateOutputCosts expects each entry to be a double array, with work seconds at
            // index 4 and maintenance seconds at index 6.
            get { return SimVehicle.StatisticResourceList; }
        }

        /// <summary>
        /// The list of all states used for this vehcile. With substatistics.
        /// </summary>
        public ArrayList StatisticSubStateTimes4Periods
        {
            get { return SimVehicle.StatisticSubResourceList; }
        }

        /// <summary>
        /// Total number of meters traveled by this vehicle.
        /// </summary>
        public double StatisticTravelledMeters
        {
            get { return SimVehicle.StatisticTravelledMeters; }
        }

        /// <summary>
        /// Average time the vehicle has worked before break, and the average time for a break.
        /// Values are given in seconds.
        /// </summary>
        public SyvoLia.Baseclasses.SequenceStatistic StatisticsBreaks
        {
            get { return m_SimVehicle.StatisticsBreaks; }
        }

        ///<summary>
        ///Gets or sets the cost data for simulation output.
        ///</summary>
        public VehicleOutputCostInfo OutputCost
        {
            get { return m_OutputCost; }
            set { m_OutputCost = value; }
        }

        /// <summary>
        /// Gets or sets the utilization. Will return the utilization for a vehicle.
        /// </summary>
        public double StatisticUtilization
        {
            get { return m_SimVehicle.StatisticsUtilization; }
            set { m_SimVehicle.StatisticsUtilization = value; }
        }

        #endregion // Public properties

        #region Get/set values from generic editor

        public virtual object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            // The entry at atIndex is converted to an item number, and 0, the shift utilization,
            // is the only item supported.
            int index = Convert.ToInt32(treeInfo[atIndex++]);
            switch (index)
            {
                case 0: return ShiftUtilization;
                default: throw new Exception("Error in GetDetails. Wrong item index!");
            }
        }

        public virtual CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Baby:
                    {
                        // Baby reports match this vehicle by TypeGUID, so every copy of a type
                        // matches. A null or exhausted tree path also matches.
                        if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == this.TypeGUID)
                        {
                            CommonInfoList result = new CommonInfoList();
                            // The list always has two items: the input shift utilization as an
                            // integer, and the output work utilization as a double.
                            CommonInfo dummy = new CommonInfo(InfoEnum.BasicInt, "Shift utilization (%)", new Guid("98819d02-6553-4e2c-9771-b548524a7cf8"), SimBasics.DirectionEnum.In, null);
                            result.Add(dummy);
                            dummy = new CommonInfo(InfoEnum.BasicDouble, "Work utilization (%)", new Guid(GuidOutputUtilization), SimBasics.DirectionEnum.Out, null);
                            result.Add(dummy);
                            return result;
                        }
                        else
                        {
                            throw new Exception("Undefined index for get structure!");
                        }
                    }
                case ReportType.Mom:
                    {
                        // Mom reports match this instance by UniqueGuid instead of the type GUID.
                        if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == this.uniqueGuid)
                        {
                            CommonInfoList result = new CommonInfoList();
                            CommonInfo dummy = new CommonInfo(InfoEnum.BasicInt, "Shift utilization (%)", new Guid("98819d02-6553-4e2c-9771-b548524a7cf8"), SimBasics.DirectionEnum.In, null);
                            result.Add(dummy);
                            dummy = new CommonInfo(InfoEnum.BasicDouble, "Work utilization (%)", new Guid(GuidOutputUtilization), SimBasics.DirectionEnum.Out, null);
                            result.Add(dummy);
                            return result;
                        }
                        else
                        {
                            throw new Exception("Undefined index for get structure!");
                        }
                    }
            }

            // Report types other than Baby and Mom get null.
            return null;
        }

        public virtual void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            int index = 0;
            switch (index)
            {
                // Value is unboxed with a cast, so it must be a boxed int. The ShiftUtilization
                // setter then rejects values outside 1 to 100.
                case 0: ShiftUtilization = (int)Value; break;
                default: throw new Exception("Error in Set value. Wrong index!");
            }
        }

        #endregion
    }
}
