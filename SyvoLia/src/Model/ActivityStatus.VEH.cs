namespace SyvoLia.Baseclasses
{
    public partial class ActivityStatus
    {
        /// <summary>
        /// The phase the activity is in (1 = first).
        /// </summary>
        public byte CurrentMode { get { return CurrentPhase; } }

        /// <summary>
        /// True when the current phase is done.
        /// </summary>
        public bool Done { get { return PhaseDone; } }

        /// <summary>
        /// Called once when the current phase is done.
        /// </summary>
        public ActivityDoneDelegate ActivityDoneCallback
        {
            get { return ActivityPhaseDoneCallback; }
            set { ActivityPhaseDoneCallback = value; }
        }

        /// <summary>
        /// The rock that is transported.
        /// </summary>
        public RockInfo TransportRock { get { return LTStatus.CurrentTransportRock; } }

        public int TotalSlaveVehiclesAtLocation { get { return TotalSlaveVehiclesWorkingAtLocation; } }

        /// <summary>
        /// The transport alternative in use; one alternative holds for all rock types.
        /// </summary>
        public int GetTransportAlternative(RockTypeEnum rockType)
        {
            return CurrentTransportAlternative;
        }

        /// <summary>
        /// The destination of the rock type in the transport alternative in use, or null.
        /// </summary>
        public MineLocation GetTransportLoc(RockTypeEnum rockType, BaseLocation from)
        {
            int alternative = CurrentTransportAlternative;
            return alternative < 0 ? null : LTStatus.TransportDestinations[alternative, (int)rockType];
        }

        public MineLocation GetTransportLoc(BaseLocation from)
        {
            return LTStatus.CurrentTransportRock == null ? null : GetTransportLoc(LTStatus.CurrentTransportRock.RockType, from);
        }

        public TransportMethodEnum GetTransportMethod(RockTypeEnum rockType, BaseLocation from)
        {
            int alternative = CurrentTransportAlternative;
            return alternative < 0 ? TransportMethodEnum.Undefined : TheActivity.LTInfo[alternative, rockType].TransportMethod;
        }
    }
}
