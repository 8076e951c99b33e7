/*
 * Lists the kinds of layout location. Members take consecutive numbers from Loading = 0 in
 * declaration order, for example Datapoint 1, Tip 2 and Dump 3.
 */
using System;
using System.Runtime.Versioning;

using SyvoLia;

namespace SimDataStorage
{
  [Serializable()]
  public enum LocationTypeEnum
  {
    Loading = 0,
    Datapoint,
    Tip,
    Dump,    
    SPS,
    MCC,
    Resource,
    Glue,
    RCR,
    Chute,
      
    Transfer,
    BypassTransfer,
    Measurepoint,
    LoadingBay,
    JobRoll,

    TTP,
    BypassTTP,
    Router1,
    Router2,
    Router3,
    Router3Bypass,
    STSource,
    Counter,
    ExtraTimeRouter,
    ProbStartRouter,
    TopTransfer,
    TopBypassTransfer,
    TopDump,


    RockHandlingSystem,
    BaseHRSystem,
    Handdrill,
    CableBolter,
    Scissorlift,

    ExcelEvent,
    Print,
    // Boltlocations
    ExpandsyBolt,
    SplitsetBolt,
    FibreBolt,
    RoofBolt,
    SideBolt,
    LHDScoop,
    EquipmentDump,
    CryproRock,

    RemoteMiningTransfer,

    // Loads
    Shotcrete,

    // Events
    SetDigitalIO,

    // Excel events
    SetExcelParameters,
    GetExcelResults,

    // Old ones, still here to support old files
    Transfer1,
    Transfer2,
    Transfer3,
    BypassTransfer1,
    BypassTransfer2,
    BypassTransfer3,
    Measurepoint1,
    Measurepoint2,
    Measurepoint3,
    TTP1,
    TTP2,
    TTP3,
    BypassTTP1,
    BypassTTP2,
    BypassTTP3,
  }
}
