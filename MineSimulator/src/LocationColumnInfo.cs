/*
 * Pairs a location's Guid and name with the kind of figure a column shows for it. ToString returns
 * only the name, so anything that formats this object as text shows the location name.
 */
using System;

namespace MineSimulator
{
    public class LocationColumnInfo
    {
        /// <summary>
        /// The constructor always overwrites this Guid.Empty default.
        /// </summary>
        public Guid LocationID = Guid.Empty;
        public string LocationName;
        public LocationColumnInfo.InfoTypeEnum InfoType;
        public LocationColumnInfo(Guid locID, string locName, LocationColumnInfo.InfoTypeEnum infoType)
        {
            LocationID = locID;
            LocationName = locName;
            InfoType = infoType;
        }
        public override string ToString()
        {
            return LocationName;
        }

        public enum InfoTypeEnum
        { 
            None,
            ReceiedOre,
            ReceivedWaste,
            ReceivedBackfill,
            FreeAmount,
            ProducedOre,
            ProducedWaste,
            AutoAmount,
            HauledOre,
            HauledWaste,
            Extra
        }
    }
}
