using System;
using SimCore;
using SyvoLia.Baseclasses;
using System.Diagnostics.CodeAnalysis;

namespace SyvoLia.Baseclasses
{
    public class TopTransferPass : MineLocation
    {
        #region Constructors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="locationData"></param>
        public TopTransferPass(LocationData locationData)
            : base(LocationTypeEnum.TTP, locationData, false)
        {
            LocationDataForTopTransferPass = (TopTransferPassData)locationData;
        }
        #endregion Constructors

        #region Main-loop

        internal MineLocation EndLocation;
        private TopTransferPassData LocationDataForTopTransferPass;

        /// <summary>
        /// 
        /// </summary>
        public override void Body()
        {
            // This class implement a pure TTP. If is receives anrock the rock is send directly to the destination location.
            // This is generaly done using a AdditionalDependentMaster so that this location don not request any rock.

            InitLocation();
            // Stays unavailable to receive until the start-up delay, the dependent masters and the
            // layout check below have all completed.
            availableToRecieveRock = false;

            if (LocationDataForTopTransferPass.TimeUntilOperational > 0)
            {
                Hold(LocationDataForTopTransferPass.TimeUntilOperational);
            }

            // Wait until all dependent locations has done their stuff
            while ((DependentMasterObjects != null) && !(DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.SendRock)))
            {
                // Blocks until every dependent master has finished its SendRock action. The loop
                // recheck handles wake-ups that arrive before all of them are done.
                olLogic.Wait(this);
            }

            // Only become available when it is a part of the layout
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);

            while (!AvailableInLayout)
            {
                olLogic.Wait(this);
            }

            // Receive settings mirror the end location, because rock is passed straight through to
            // it.
            inheritedReceiveConfiguration = EndLocation.ActiveReceiveConfiguration;
            InternalMode = InternalModeEnum.Free;

            // tell the layout that this location become available
            if (EndLocation.AvailableToRecieveRock)
            {
                // The location is announced as a destination only if the end location can
                // currently receive. Otherwise NewDestinationHasBecomeAvailable handles the
                // announcement later.
                Simulator.Instance.Layout.DestLocationGotAvailable(this);
            }
            // The process ends after start-up, and all further behaviour is event-driven through
            // the overrides below.
            Cancel();
        }

        #endregion Main-loop

        #region Public mehods

        /// <summary>
        /// Add a rock to the location (if supported)
        /// </summary>
        /// <param name="rock"></param>
        /// <param name="updateStatistics"></param>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            if (Name == "K01_WP1_Top pass1" && Simulator.Instance.CurrentSimulationTime > 9551875)
            {
                Simulator._logger.InfoFormat("{0}\t{1} får {2}kg av {3}", Simulator.Instance.CurrentSimulationTime, this.Name, rock.Amount, rock.RockType);
            }

            // long.MaxValue marks an unlimited amount. Once a counter is set to it, the counter
            // stays saturated instead of being added to, which avoids overflow.
            if (rock.Amount == long.MaxValue)
            {
                StatisticCurrentRecievedKilos[(sbyte)rock.RockType] = long.MaxValue;
            }
            else if (StatisticCurrentRecievedKilos[(sbyte)rock.RockType] < long.MaxValue)
            {
                StatisticCurrentRecievedKilos[(sbyte)rock.RockType] += rock.Amount;
            }

            // Nothing is stored here. The rock is forwarded immediately with the same statistics
            // flag.
            this.EndLocation.AddRock(rock, updateStatistics);
        }

        /// <summary>
        /// DestLocationChangedStatus will be invoked by Layout in the case when the status of a destination becomes available to recieve rock
        /// This location will take rock that has been requested earlier using "ActiveTransport". ActiveTransport if terminated.
        /// </summary>
        /// <param name="loc"></param>
        public override void DestLocationChangedStatus(MineLocation loc)
        {
            // Before InitLocation runs, EndLocation is null, so the notification is ignored.
            if (this.EndLocation != null)
            {
                InheritedReceiveConfiguration = this.EndLocation.ActiveReceiveConfiguration;
                base.DestLocationChangedStatus(loc);
            }
        }

        /// <summary>
        /// DestLocationChangedStatus will be invoked by Layout in the case when the status of a destination changes to not available to recieve rock
        /// The subclass implements the required actions in the simulation (stop, change transport actions, ...). Base implementation just set the status
        /// </summary>
        /// <param name="loc"></param>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            // Only loss of the end location matters. Unavailability of other destinations is
            // ignored.
            if (loc == this.EndLocation)
            {
                if (AvailableToRecieveRock)
                {
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="newPath"></param>
        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            if (loc == EndLocation)
            {
                if (!AvailableToRecieveRock)
                {
                    // Capacity is judged by the end location's stored amount, because this
                    // location holds no rock of its own.
                    if (LocationData.UnlimitedCapacity || EndLocation.TotalAmount < LocationData.MaximumCapacityKilo)
                    {
                        InheritedReceiveConfiguration = EndLocation.ActiveReceiveConfiguration;
                        Simulator.Instance.Layout.DestLocationGotAvailable(this);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rock"></param>
        /// <param name="fromArea"></param>
        /// <param name="fromOtherLocationID"></param>
        /// <returns></returns>
        public override TransportDestinationStatus CanRecieveRock(RockInfo rock, int fromArea, Guid fromOtherLocationID, WorkAreaTypeEnum workAreaType)
        {
            // Availability
            if (AvailableInLayout)
            {
                if (AvailableToRecieveRock)
                {
                    if ((LocationData.UnlimitedCapacity) || EndLocation.TotalAmount < LocationData.MaximumCapacityKilo)
                    {
                        // The end location is asked on this location's behalf, passing this
                        // location's ID and work area rather than the original sender's.
                        return EndLocation.CanRecieveRock(rock, fromArea, this.ID, this.WorkAreaType);
                    }
                }
            }
            else
            {
                // A location that is not yet in the layout reports Template rather than no
                // destination.
                return TransportDestinationStatus.Template;
            }

            // Default value
            return TransportDestinationStatus.NoDestinationAvailable;
        }

        public override void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, LinkActionTypeEnum linkActionType)
        {
            base.DependentMasterDone(master, trigger, linkActionType);
            switch (trigger)
            {
                case TriggerOnEnum.FetchRock:
                    // When the end location triggers a fetch, this location re-announces itself as
                    // available if it is not already available and there is room.
                    if (!availableToRecieveRock && (LocationData.UnlimitedCapacity || EndLocation.TotalAmount < LocationData.MaximumCapacityKilo))
                    {
                        Simulator.Instance.Layout.DestLocationGotAvailable(this);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override bool InitLocation()
        {
            bool firstTime = base.InitLocation();
            MineLayout layout = Simulator.Instance.Layout;

            // The cast assumes the configured end location ID resolves to a MineLocation. Every
            // member below dereferences EndLocation without a null check.
            EndLocation = (MineLocation)layout.FindLocation(LocationDataForTopTransferPass.EndLocationID);

            // Add this Location as a dependent object on the destination
            // No condition needed when we don't use an Operating Rate for the top transfer pass (we always have to fetch as soon as possible)
            EndLocation.AddDependentSlaveObject(this, null, TriggerOnEnum.FetchRock, LinkActionTypeEnum.FetchRock, ModifyDependentEnum.None, 0);

            InheritedReceiveConfiguration = EndLocation.ActiveReceiveConfiguration;
            return firstTime;
        }
        #endregion Public mehods

        #region Properties
        /// <summary>
        /// Not used for TTP
        /// </summary>
        public override bool AnymoreWork
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override double FreeAmount
        {
            get
            {
                // Capacity left in the end location, measured against this location's maximum. It
                // can be negative when the end location is over that maximum.
                return LocationData.MaximumCapacityKilo - EndLocation.TotalAmount;
            }
        }
        #endregion Properties
    }
}
