using System;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    //----------------
    // Global typedefs
    //----------------
    public enum ObjectTypeEnum
    {
         Master,   //Master object. 
	     Slave,    //Slave object. 
	     Both      //Both objects. 
    }
    public enum RockTypeEnum
    {
        None = -1,
	    Ore,      //Production is ore. 
	    Waste,    //Production is waste. 
        BackFill,    //Production is backfill. 
    }
    public enum MobilizeEnum
    {
        None = -1,
        Prepare,
        DrillsiteMobilization,
        DrillsiteDemobilization,
        Demobilization,
    }

    public enum ProductionTypeEnum
    {
        None,
        VCR,
        Backfill,
    }
    public enum BackfillMethodEnum
    {
        None,
        Waste,
        PasteFill,
        Continuous,
        Continious,
        Pressured,
    }
    /// <summary>
    /// The special targets are negative so they can share the value space of real station IDs,
    /// which are taken to be non-negative.
    /// </summary>
    public enum DestinationEnum  //To nearest Load bay or nearest endless haulage section.
	{
		/// <summary>
		/// Zero means an ordinary target and none of the special ones.
		/// </summary>
		Normal = 0,						//Not nearest station.		
        NearestLoadingbay = -5,			//Drive to nearest loadingbay using shortest route.
        NearestDestination = -6,		//Drive to the MineLoader's dump position.
        NearestEndDestination = -7,     //Drive to the MineLoader's dump position and then drive to second dump position when first dump position is full.
        Backfill = -8,                  //Drive to the MineLoader's backfill position.
		/// <summary>
		/// Minus one means no destination, the same sentinel as None in RockTypeEnum and
		/// MobilizeEnum.
		/// </summary>
		None = -1						//No destination.
	}
    public enum ModifyDependentEnum
    {
        CheckIfAdded = 0,
        AddBoth,
        AddOnlyThis,
    };
	public enum DirectionEnum				// Used for IStation, BoltBooms and IProdStation.
	{
		Start2End = 0,						// Start->End direction used for ...
		End2Start,							// End->Start direction used for ...
		Any									// Both directions.
	}
    public enum ReportLengthEnum           //Report length.
    {
        OneDay,
        OneWeek,
        OneMonth,
        ThreeMonth,
        OneYear
    } 
    public enum SimulationFinishStateEnum
    {
        OK,
        Error,
        Ok = OK, ERROR = Error
    }
    public enum ShiftTypeEnum
    {
        None,
        Normal,
        Easy,
        Rolling,
    }


    public enum ActivityFeaturesEnum
    {
        Bolting,
        DrillingAndBolting,
        All,
        Wiring,
    }
    //----------------
    // Callback functions.
    //----------------
    public delegate void ShiftCallbackDelegate(ShiftTimeTypeEnum TimeType);
    /// <summary>
    /// Values are set explicitly from zero, so the order of the members fixes the integer each one
    /// carries.
    /// </summary>
    public enum ShiftTimeTypeEnum : int
    {
        Start = 0,//<param name="Start"\> Indicates start of dayshift
        MealBreak,//<param name="MealBreak"\> Indicates meal break
        ShiftEnd, //<param name="ShiftEd"\> Indicates shift end
        Blank,    //<param name="Blank"\> No signal
        EarlyMealBreak, //<param name="EarlyMealBreak
        EarlyShiftEnd, //<param name="EarlyShiftEnd
        FreePeriod, //<param name="FreePeriod
    } 

    /// <summary>
    /// Error holds the message text that goes with an Error state.
    /// </summary>
    public delegate void SimulationDelegate(SimulationFinishStateEnum simState, Guid simulationID, string Error);

    public interface IControlObject
    {
        int ID { get; }
        bool AddObject(IControlledObject obj);
        void RemoveObject(IControlledObject obj);
        string Name { get; set; }
        Guid GUID { get; }
        void reset();
    }

    public interface IControlledObject
    {
        /// <summary>
        /// stop tells the controlled object whether the change is a stop.
        /// </summary>
        void StateChanged(bool stop);
    }

    /// <summary>
    /// ILoadingTransportStatisticsPeriod
    /// </summary>
    public interface ILoadingTransportStatisticsPeriod
    {
        LTStatisticSettings LTSettings { get; set; }
        LTStatistic LTStatistic { get; }
        void NewLoadingTransportStatisticPeriod();
    }
}
