using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The 3D model of a vehicle type, stored apart from the vehicle in the Vehicle3DModels table.
    /// </summary>
    [Serializable]
    public class VehicleModel
    {
        /// <summary>
        /// The graphics drawn for the vehicle.
        /// </summary>
        public MovingObject VehicleGraphics;
    }
}
