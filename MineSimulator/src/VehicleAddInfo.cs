using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// Klass med fordonsobjekt och reservdata
    /// </summary>
    public struct VehicleAddInfo
    {
        /// <summary>
        /// Being a struct, a copy shares the vehicle reference but has its own Quantity.
        /// </summary>
        public MineVehicle veh;
        public int Quantity;
    }
}
