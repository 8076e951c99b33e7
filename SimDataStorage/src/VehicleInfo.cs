using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A vehicle as an item of a list or combo box; a null vehicle stands for none and shows the given name.
    /// </summary>
    public class VehicleInfo
    {
        public MineVehicle theVehicle;
        private string name;

        public VehicleInfo(MineVehicle vehicle, string name = null)
        {
            theVehicle = vehicle;
            this.name = name;
        }

        /// <summary>
        /// The name given (or set), else the vehicle's name.
        /// </summary>
        public string Name
        {
            get { return name ?? (theVehicle == null ? "" : theVehicle.Name); }
            set { name = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
