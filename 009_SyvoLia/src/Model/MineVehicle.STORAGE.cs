namespace SyvoLia.Baseclasses
{
    public partial class MineVehicle
    {
        /// <summary>
        /// True when a 3D model of this vehicle type is stored in the database.
        /// </summary>
        public bool Has3DData;
        /// <summary>
        /// The 3D model, loaded from the database when first needed.
        /// </summary>
        public VehicleModel Vehicle3DModelData;
        /// <summary>
        /// Distance from the front of the vehicle to its pivot point.
        /// </summary>
        public double PivotPointPlacementFromFront;
    }
}
