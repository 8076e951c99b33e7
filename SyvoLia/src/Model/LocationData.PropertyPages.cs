using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class HoistLocationData
    {
        /// <summary>
        /// True for the shaft top of a hoist, false for a load point.
        /// </summary>
        public bool IsTopLocation
        {
            get { return HoistTopConfig != null; }
        }
    }

    public partial class ConveyorLocationData
    {
        public ModeEnum LocationMode = ModeEnum.NONE;
        public double LengthToEndLocationInMeters = 100.0;

        /// <summary>
        /// The start locations of the layout whose end location is this one, with their lengths.
        /// </summary>
        public List<ConveyorInfo> GetAssignedStartLocations(LayoutData layout)
        {
            return layout.FindLocations(LocationEnum.Conveyor).ConvertAll(l => (ConveyorLocationData)l)
                .FindAll(c => c.LocationMode == ModeEnum.CONVEYORSTARTLOCATION && c.EndLocationID == ID)
                .ConvertAll(c => new ConveyorInfo(c.ID, (int)c.LengthToEndLocationInMeters));
        }

        /// <summary>
        /// A transfer location makes this an end location; without one it stays an end location
        /// only while start locations point to it.
        /// </summary>
        public void SetTransferToLocationID(LayoutData layout, Guid id)
        {
            TransferToLocationID = id;
            if (id != Guid.Empty)
                LocationMode = ModeEnum.CONVEYORENDLOCATION;
            else if (GetAssignedStartLocations(layout).Count == 0)
                LocationMode = ModeEnum.NONE;
        }
    }
}
