/*
 * Defines three enumerations. TypeEnum has three members; LocationEnum names specific location
 * kinds, with many aliases that reuse an earlier value; LocationTypeEnum groups locations into
 * coarser categories.
 */
using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// All is 0, which is also the value of a field of this type that has never been set.
    /// </summary>
    public enum TypeEnum
    {
        All = 0,
        Section = 1,
        Object = 2
    }

    /// <summary>
    /// Values are explicit, which suggests they are stored or compared as numbers; renumbering
    /// would change their meaning.
    /// </summary>
    public enum LocationEnum
    {
        Development = 0,
        Recipient = 1,
        HP = 2,
        WorkShop = 3,
        TTP = 4,
        BTP = 5,
        LoadingBay1 = 6,
        LoadingBay2 = 7,
        Tent = 8,
        BackfillRecipient = 9,
        CementStation = 10,
        BackfillPlant = 11,
        ProductionEasy = 12,
        ProductionAdvanced = 13,
        ProcessLocation = 14,
        SpecialPass = 15,
        MeetingLocation = 16,
        Master = 17,
        Slave = 18,
        Silo = 19,
        Conveyor = 20,
        LocationAll = 21,
        SiteData = 22,
        /// <summary>
        /// From here most names are aliases that share an earlier value, so converting such a value
        /// back to text gives only one name. Surface, Underground and UD cannot be told apart from
        /// LocationAll.
        /// </summary>
        COMPLEX_CRUSHER = Master,
        Surface = LocationAll,
        Underground = LocationAll,
        CONVEYORS = Conveyor,
        HOPPERS = Silo,
        /// <summary>
        /// The only new values after SiteData are STOCKPILES, MeasureField, SignalLamp, Valve and
        /// Vehicle, numbered 23 to 27.
        /// </summary>
        STOCKPILES = 23,
        LocationBaseClass = LocationAll,
        MeasureField = 24,
        SignalLamp = 25,
        Valve = 26,
        UD = LocationAll,
        Workshop = WorkShop,
        ConveyorSystem = Conveyor,
        RECEIPIENT = Recipient,
        MEETING = MeetingLocation,
        PIT = ProductionEasy,
        PRODCRUSHER = Master,
        VIRTUALPRODLOC = ProductionAdvanced,
        Loader = ProductionEasy,
        Crusher = Master,
        Waypoint = SpecialPass,
        DigLocation = ProductionEasy,
        LoadingLocation = LoadingBay1,
        Production = ProductionAdvanced,
        Product = Recipient,
        Vehicle = 27
    }

    /// <summary>
    /// Coarser than LocationEnum. For example, both loading bays map to the single LoadingBay type,
    /// and Any matches every kind.
    /// </summary>
    public enum LocationTypeEnum
    {
        /// <summary>
        /// Members are numbered from Any = 0 upward without explicit values, so inserting or
        /// reordering one shifts every later value.
        /// </summary>
        Any,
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
        MeetingLocation,
        Conveyor,
        /// <summary>
        /// Workshop shares WorkShop's value, 5.
        /// </summary>
        Workshop = WorkShop
    }

}
