using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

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

    public partial class LocationData : IComparable
    {
        public bool Visible = true, VisibleByUser = true;
        public bool CheckForNewWorkWhenDone;
        public RockAtStartInfo RockAtStart;
        public MineralAmountList MineralAmounts;
        public bool UseStartDelay;
        public DistributionInfoList StartDelay;
        public bool UseDisableDate;
        public DateTime AvailableDate = DateTime.MinValue, DisableDate = DateTime.MaxValue;
        public int ExtraLoadingTimeInSeconds;
        public bool[] AllowedRockTypeToRecieve = new bool[3] { true, true, false };
        public Guid SpecificAllowedRockTypeToRecieveGuid = Guid.Empty;
        public bool SeveralLHDCanBeUsed, PrioritizedLocation, LoadingToTruckIsDoneAtLocation;

        /// <summary>
        /// True when the location takes dumped rock; meeting points, cement stations, producing
        /// locations and bottom transfer passes (filled only through their top passes) do not.
        /// </summary>
        public bool CanRecieveRock
        {
            get
            {
                return !(this is MeetingLocationData || this is CementStationData || this is MasterLocationData || this is SlaveLocationData ||
                    this is ProductionLocationData || this is ProductionPlanLocationData || this is BTPData);
            }
        }

        /// <summary>
        /// Locations sort by name.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.Compare(Name, ((LocationData)obj).Name, StringComparison.CurrentCulture);
        }

        public virtual TransportMethodEnum[] AllowedTransportMethods
        {
            get { return new[] { TransportMethodEnum.Loader, TransportMethodEnum.Loader2Truck, TransportMethodEnum.Truck }; }
        }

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
        protected MeetingLocationData(SerializationInfo info, StreamingContext context) : base(info, context) { }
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
        protected WorkshopData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// A bottom transfer pass: filled only through its top transfer passes, emptied by its loading and transport activity.
    /// </summary>
    [Serializable]
    public class BTPData : LocationData, ILTobject
    {
        public Guid ShiftScheduleGUID = Guid.Empty;
        public Activity LoadingAndTransportActivity { get; set; } = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);

        public BTPData()
        {
            Type = BaseLocation.LocationTypeEnum.BTP;
            LocationSpecificType = LocationEnum.BTP;
        }
        protected BTPData(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public partial class RockAtStartInfo
    {
        public RockAtStartInfo()
        {
        }

        public RockAtStartInfo(long amountAtStartInKilos, RockProfile rockType)
        {
            AmountAtStartInKilos = amountAtStartInKilos;
            RockType = rockType;
        }
    }

    public partial class LTStatisticSettings
    {
        public bool CurrentAmount;

        public bool IsEqual(LTStatisticSettings other)
        {
            return other != null && Enable == other.Enable && FillGrade == other.FillGrade && DumpAmount == other.DumpAmount && HauledAmount == other.HauledAmount &&
                ReceivedAmount == other.ReceivedAmount && CurrentAmount == other.CurrentAmount;
        }
    }

    public partial class ScreenProperty
    {
        /// <summary>
        /// True when the screen is off and sorts out nothing.
        /// </summary>
        public bool IsEmpty
        {
            get { return !Enable && OversizeAmountPercentage == 0 && (AvailabilityDataAmount == null || AvailabilityDataAmount.IsEmpty); }
        }

        public bool IsEqual(ScreenProperty other)
        {
            return other != null && Enable == other.Enable && OversizeAmountPercentage == other.OversizeAmountPercentage &&
                (AvailabilityDataAmount == null ? other.AvailabilityDataAmount == null : AvailabilityDataAmount.IsEqual(other.AvailabilityDataAmount));
        }
    }

    public partial class SiloLocationData : ILTobject
    {
        public Activity LoadingAndTransportActivity { get; set; } = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);

        /// <summary>
        /// Takes the activity only when it is a loading and transport activity; any other is ignored.
        /// </summary>
        public void SetLTActivity(Activity act)
        {
            if (act != null && act.Type == ActivityTypeEnum.LoadingTransport)
                LoadingAndTransportActivity = act;
        }
    }

    public partial class LoadingBayLocationData : ILTobject
    {
        public Activity LoadingAndTransportActivity { get; set; } = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);

        /// <summary>
        /// Takes the activity only when it is a loading and transport activity; any other is ignored.
        /// </summary>
        public void SetLTActivity(Activity act)
        {
            if (act != null && act.Type == ActivityTypeEnum.LoadingTransport)
                LoadingAndTransportActivity = act;
        }
    }

    public partial class ProductionPlanLocationData : ILTobject
    {
        Activity ILTobject.LoadingAndTransportActivity
        {
            get { return LoadingAndTransportActivity; }
            set { LoadingAndTransportActivity = value; }
        }
    }

    public partial class RecipientLocationData
    {
        public bool UseBoulder;
        public BoulderInfo BoulderData;
        public RockTypeEnum AllowedRockTypeInUnlimitedMode = RockTypeEnum.Any;
    }

    public partial class BackfillRecipientLocationData
    {
        public bool UseTimeDelayWhenFinished;
        public DistributionInfoList TimeDelayWhenFinished;
    }

    public partial class ConveyorLocationData
    {
        public int MaxWaitTimeForVehicles;
    }

    public partial class ProductionAmountSettings
    {
        /// <summary>
        /// True when a turn produces nothing.
        /// </summary>
        public bool IsEmpty
        {
            get { return AmountToProducePerTurnInKilos <= 0; }
        }
    }
}
