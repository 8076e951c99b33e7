
namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// States explanation:
	/// None	: None state needed for intial state...
	/// Idle	: No task avaible - not in meal break...
	/// MealBreak: Worker in meal break...
	/// OffShift: Worker off shift/ no shiftplan period...
	/// Work	: Doing a task...
	/// VehicleSpecific : This state handles vehicle specific 
	/// Broken	: No matter whether MTBF occured or manual some disturbance this state is called for it.
	/// PreventiveMaintenance : Machine is in Manintenance state ...
	/// Other1: Used when server does start/stop worker activities
	/// WaitingResource: Worker is waiting for equipment/entities/vehicles...
	/// NotAvailable: Worker did not take his scheduled meal break at the right time. It is now waiting until
	///buffer is available again...
	/// </summary>
    public enum ObjectStateEnum
    {
        /// <summary>
        /// These values index the per-state Statistics array. They must stay contiguous from 0, and
        /// a new member adds a slot to that array.
        /// </summary>
        None = 0,
        Idle = 1,
        MealBreak = 2,
        OffShift = 3,
        /// <summary>
        /// Only Work advances operating seconds and lets MTBF and PM run.
        /// </summary>
        Work = 4,
        VehicleSpecific = 5,
        Broken = 6,
        PreventiveMaintenance = 7,
        Other1 = 8,
        WaitingResource = 9,
        NotAvailable = 10,
        EarlyMealBreak = 11,
        EarlyShiftEnd = 12,
        // Vehicle work states a work manager plug-in reads (IMOService)
        Dispatched = 13,
        ProcessingLoading = 14,
        Loading = 15,
        BackingLoaded = 16,
        DrivingLoaded = 17,
        TippingLoaded = 18,
        ProcessingUnloading = 19,
        Unloading = 20,
        ProcessingOtherTask = 21
    }
}
