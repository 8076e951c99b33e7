using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
    /// <summary>
    /// Interface for all vehicle property panels
    /// </summary>
    public interface IVehiclePropertyControl
    {
        /// <summary>
        /// Shows the times of one activity, identified by type, type ID and category, using the
        /// given value basis and name.
        /// </summary>
        void ShowActivityTimes(ActivityTypeEnum actType, Guid typeID, ActivityCategoryEnum actCategory, ValueBasisEnum valueBasis, string activityName);
        /// <summary>
        /// As above, with the value basis taken from an activity time type.
        /// </summary>
        void ShowActivityTimes(ActivityTypeEnum actType, Guid typeID, ActivityCategoryEnum actCategory, Activity.ActivityTimeTypeEnum timeType, string activityName);
        /// <summary>
        /// Removes the activity times matching the same type, type ID and category that were given
        /// to ShowActivityTimes.
        /// </summary>
        void RemoveActivityTimes(ActivityTypeEnum actType, Guid typeID, ActivityCategoryEnum actCategory);

        /// <summary>
        /// When possible uses one object.set that batches the changes to update 
        /// display once. 
        /// </summary>
        void BeginUpdate();
        /// <summary>
        /// Ends the update and refreshes the display. 
        /// </summary>
        void EndUpdate();

        /// <summary>
        /// The object providing all the data needed to create a column
        /// </summary>
        ModelDataHolder ModelData { get; }

        /// <summary>
        /// List of the currently selected vehicles
        /// </summary>
        List<MineVehicle> Vehicles { get; }

        /// <summary>
        /// A new working copy of an vehicle to be edited by the user.
        /// </summary>
        MineVehicle WorkCopyVehicle { get; }
    }
}
