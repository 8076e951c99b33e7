/*
 * Wraps a LoaderToTruckWorkModeEnum value so that ToString returns a readable English description
 * of how loaders serve trucks at a location.
 */
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    public class LoaderToTruckWorkModeInfo
    {
        /// <summary>
        /// Public and writable; ToString reads it at call time, so changing it changes the text.
        /// </summary>
        public LoaderToTruckWorkModeEnum LoaderToTruckWorkMode;

        public LoaderToTruckWorkModeInfo(LoaderToTruckWorkModeEnum loaderToTruckMode)
        {
            LoaderToTruckWorkMode = loaderToTruckMode;
        }

        public override string ToString()
        {
            switch (LoaderToTruckWorkMode)
            {
                case LoaderToTruckWorkModeEnum.eOneLoaderPerLocationAndTruck:
                    return "One loader per location and truck";
                case LoaderToTruckWorkModeEnum.eAnyLoaderDumpingOnTruckLocationToTruck:
                    return "Any loader dumping here can dump onto waiting truck";
                case LoaderToTruckWorkModeEnum.eOneLoaderToLocationAndTruck:
                    return "One loader both dumps to location and trucks at this location";
                default:
                    // Enum values without a case here return null instead of text.
                    return null;
            }
        }

    }
}
