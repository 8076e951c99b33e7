/*
 * Declares shared value sets and contracts for the simulation storage code: client and simulation
 * status codes, import, license, report-length and field-type codes, a database load/save
 * contract, a face-profile graphics contract and a delegate that receives a list of locations.
 * None of these types holds state or logic. Each is a set of values or a signature that other code
 * implements or passes around, so changing a number or a member's position changes what stored or
 * transmitted values mean.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// Members without explicit values are numbered by position, from ClientNotInitialized = 0 up
    /// to Busy = 9. Started, Paused and Finished are aliases sharing 1, 3 and 4 with ClientStarted,
    /// SimulationPaused and ClientStopped, and they carry no EnumMember attribute. Inserting a
    /// member before Busy would renumber everything after it.
    /// </summary>
    [DataContract]
    public enum ClientStatusEnum
    {
        [EnumMember]
        ClientNotInitialized,
        /// <summary>
        /// Ready for data
        /// </summary>
        [EnumMember]
        ClientStarted,
        [EnumMember]
        SimulationStarted,
        [EnumMember]
        SimulationPaused,
        [EnumMember]
        ClientStopped,
        [EnumMember]
        ClientError,
        [EnumMember]
        Ready,
        [EnumMember]
        NoShiftStarted,
        [EnumMember]
        ClosingDownShift,
        [EnumMember]
        Busy,
        Started = ClientStarted,
        Paused = SimulationPaused,
        Finished = ClientStopped
    }

    /// <summary>
    /// Contract for objects that load, save and set up their own rows. InitDataset takes the
    /// adapter list by ref, so an implementation may replace the list as well as add to it.
    /// </summary>
    public interface IDatabaseStorage
    {
        void LoadFromDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow,
            int saveID, int parentID, out bool info);
        int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow,
            int saveID, int parentID, bool saveOutput);
        void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList);

    }
    public interface IGraphicFunctionInfo
    {
        void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di);
        void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid);
    }
    public enum ImportStates
    {
        Local = 0,
        ImportedLocal = 1,
        Global = 2
    }
    /// <summary>
    /// Development, Production, View and Edit use the distinct bits 1, 2, 4 and 8, so they can be
    /// combined with OR. All is Int32.MaxValue, whose low 31 bits are all set, so it contains every
    /// one of them.
    /// </summary>
    public enum LicenseEnum
    {
        None = 0,
        All = Int32.MaxValue,
        Development = 1,
        Production = 2,
        View = 4,
        Edit = 8
    }

    public enum ReportLengthDSEnum
    {
        OneDay = 0,
        OneWeek = 1,
        OneMonth = 2,
        ThreeMonth = 3,
        OneYear = 4
    }
    public delegate void ShowObjectPropertiesDelegate(List<LocationData> locList);
    /// <summary>
    /// Values 0 to 18 are explicit, and the rest follow by position. Distance2 is 19,
    /// SmallCoordinate is 20 and so on, up to Id = 34 and CURRENT_SORT = 42. Id (34) and ID (13)
    /// are different members.
    /// </summary>
    public enum FieldTypeEnum
    {
        StartDate = 0,
        EndDate = 1,
        Prio = 2,
        LengthDone = 3,
        Predecessor = 4,
        Activity = 5,
        Length = 6,
        RockType = 7,
        ActivityCycle = 8,
        Development = 9,
        Area = 10,
        Name = 11,
        FaceProfile = 12,
        ID = 13,
        Utilization = 14,
        None = 15,
        Data = 16,
        UserAttribute = 17,
        Type = 18,
        Distance2, SmallCoordinate, Integer, Stdev, Status, CurrentCycle, Priority, UserPrio, DevelopmentSection, MetersDoneAtStart, Attribute, Total, TotalString, ReadyTime, Description, Id, CalendarItems, Destination, Monday, StartLocation, SortingLocation, ProductionModules, FieldObject, CURRENT_SORT,

    };
}
