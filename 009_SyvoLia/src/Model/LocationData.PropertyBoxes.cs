using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A location whose rock is fetched by a loading and transport activity.
    /// </summary>
    public interface ILTobject
    {
        Activity LoadingAndTransportActivity { get; set; }
    }

    /// <summary>
    /// The receive configurations of a location; without AllowEmptyConfiguration it must hold at least one.
    /// </summary>
    [Serializable]
    public class ReceiveConfigurationList : List<ReceiveConfiguration>
    {
        public bool AllowEmptyConfiguration = true;

        public ReceiveConfigurationList()
        {
        }

        public ReceiveConfigurationList(bool allowEmptyConfiguration)
        {
            AllowEmptyConfiguration = allowEmptyConfiguration;
        }

        public bool IsEmpty
        {
            get { return Count == 0; }
        }

        public bool Verify(out string error)
        {
            error = (!AllowEmptyConfiguration && IsEmpty) ? "At least one receive configuration is needed." : null;
            return error == null;
        }
    }

    public partial class LocationData
    {
        /// <summary>
        /// A deep copy, so edits on it do not reach this location until they are saved back.
        /// </summary>
        public LocationData Clone()
        {
            return (LocationData)Cloner.Clone(this);
        }
    }

    [Serializable]
    public class MeetingLocationData : LocationData
    {
        public List<ValueInfo> StatisticPeriodicVehiclePasses;

        public MeetingLocationData()
        {
            Type = BaseLocation.LocationTypeEnum.MeetingLocation;
            LocationSpecificType = LocationEnum.MeetingLocation;
        }
    }

    [Serializable]
    public class WorkshopData : LocationData
    {
        public List<ValueInfo> StatisticsTravelTimeToLoc;

        public WorkshopData()
        {
            Type = BaseLocation.LocationTypeEnum.WorkShop;
            LocationSpecificType = LocationEnum.WorkShop;
        }
    }

    /// <summary>
    /// A bottom transfer pass: filled only through its top transfer passes, emptied by its loading and transport activity.
    /// </summary>
    [Serializable]
    public class BTPData : LocationData, ILTobject
    {
        public Guid ShiftScheduleGUID = Guid.Empty;
        public Activity LoadingAndTransportActivity { get; set; } = new Activity(ActivityTypeEnum.ActivityNormal, Guid.Empty);

        public BTPData()
        {
            Type = BaseLocation.LocationTypeEnum.BTP;
            LocationSpecificType = LocationEnum.BTP;
        }
    }
}
