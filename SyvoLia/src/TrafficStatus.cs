/*
 * Holds traffic state: the current vehicle, a time value, and an initially empty list of waiting
 * vehicles.
 */
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public class TrafficStatus
    {
        #region Public fields

        public MineVehicleProcess CurrentVehicle;
        public double TimeAtList;
        public List<MineVehicleProcess> WaitingVehicles = new List<MineVehicleProcess>();

        #endregion
    }
}
