namespace SyvoLia.Baseclasses
{
    public partial class TrainVehicle
    {
        /// <summary>
        /// Loaded speeds (m/s) the train page keeps; the train process drives with the empty ones.
        /// </summary>
        public double SpeedUpLoaded = 6.94;
        public double SpeedFlatAndDownLoaded = 6.94;
    }
}
