/*
 * Feeds a hoist from the autofill locations registered with it. Body runs once at start-up, waits
 * for dependent master objects to finish initialising and for the layout to allow the location,
 * sets it Free and then ends its own process. A caller then uses LoadRock to ask for an amount of
 * one rock type. Feeders with that type are started one at a time, highest Priority first, and
 * each AddRock from them lowers the remaining amount until the request is met. All rock gathered
 * here is then handed back as one RockInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class HoistLoadPoint : MineLocation
    {
        /// <summary>
        /// Null until the first AddAutofillLocation call, so every reader checks for null first.
        /// </summary>
        internal List<IAutofillLocation> sourceLocations;
        /// <summary>
        /// Holds the amount still missing for the current LoadRock request; FreeAmount returns it,
        /// so it drives both the LoadRock loop and the check in AddRock.
        /// </summary>
        private double amountLeftToFill;  // Real
        private HoistLocationData LocationDataForHoistLoadLocation;
        private IAutofillLocation currentAutofillLocation;

        /// <summary>
        /// The cast throws InvalidCastException unless the data is HoistLocationData, because
        /// InitLocation later reads its HoistLoadConfig.
        /// </summary>
        public HoistLoadPoint( LocationData locationData)
            : base(LocationTypeEnum.Hoist, locationData, false)
        {
            LocationDataForHoistLoadLocation = (HoistLocationData)locationData;
        }
        
        public override void Body()
        {
            InitLocation();
            // Set before the waits, so the location takes no rock while it is still starting up.
            availableToRecieveRock = false;
            // vänta tills alla master är klara med det som ska initas (area, equip)
            while ((DependentMasterObjects != null) && (!DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Initializing)))
            {
                olLogic.Wait(this); 
            }

            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            while (!AvailableInLayout)
            {
                olLogic.Wait(this); // vänta ända till den annonserar att den kommer att vara Tillgänglig
            }
            // Nu är lastplatsen i full drift

            InternalMode = InternalModeEnum.Free;

            // den behöver inget annat körande en gång i början, så döda denna process. Den väcks via AddRock
            Cancel();

        }

        /// <summary>
        /// Each delivery lowers the outstanding amount. For a request of 500, deliveries of 300 and
        /// 250 leave 200 and then -50, and the second one calls Order, which ends the wait in
        /// LoadRock.
        /// </summary>
        public override void  AddRock(RockInfo rock, byte updateStatistics)
        {
 	        base.AddRock(rock, updateStatistics);
            amountLeftToFill -= rock.Amount;
            if (amountLeftToFill <= 0)
            {
                olLogic.Order();
            }
        }
        
        /// <summary>
        /// Returns null when no feeders are registered. If no feeder has the requested type with
        /// rock left, it returns the RockInfo built before the loop.
        /// </summary>
        public RockInfo LoadRock( RockTypeEnum rockType, Int64 amount)
        {
            RockInfo returnRock = null;
            amountLeftToFill = amount;
            if (sourceLocations != null)
            {
                
                returnRock = new RockInfo(rockType, 100);
                
                // An ascending sort followed by Reverse puts the highest Priority first; feeders
                // with equal Priority come out in reverse list order.
                List<IAutofillLocation> sorted = (from o in sourceLocations orderby o.Priority select o).Reverse().ToList<IAutofillLocation>();

                // If no feeder has rock of the requested type, nothing lowers the remaining amount
                // and the loop stops after that pass.
                bool anyFeederStarted = false;
                while (FreeAmount > 0)
                {
                    bool feederStarted = false;
                    for (int i = 0; (i < sorted.Count) && (FreeAmount > 0); i++)
                    {
                        if ((sorted[i].TotalAmountAvailable > 0) && (sorted[i].AvailableRockType == rockType))
                        {
                            currentAutofillLocation = sorted[i];

                            sorted[i].StartFilling();

                            // The wait is on the hoist top found in InitLocation, not on this
                            // object, so Body must have run before LoadRock is called.
                            olLogic.Wait(this.ConnectedLocation);
                            
                            feederStarted = true;
                            anyFeederStarted = true;

                        }                        
                    }
                    if (!feederStarted)
                    {
                        break;
                    }
                }
                if (anyFeederStarted)
                {
                    // Takes everything currently held, so the returned rock holds what all
                    // feeders delivered for this request.
                    returnRock = this.FetchAmount((Int64)TotalAmount, -1, 0,  rockType);
                }
            }
                       
            return returnRock;
        }

        /// <summary>
        /// Locations that do not implement IAutofillLocation are ignored. The same location added
        /// twice is listed twice.
        /// </summary>
        public void AddAutofillLocation(MineLocation loc)
        {
            if (loc is IAutofillLocation)
            {
                if (sourceLocations == null)
                {
                    sourceLocations = new List<IAutofillLocation>();
                }

                sourceLocations.Add((IAutofillLocation)loc);            
            }
        }

        public override void RockAvailableAtAutofillLocation(MineLocation loc)
        {
            // Passes this hoist load point on, not the feeder that reported the rock, so the hoist
            // top only sees this location.
            ConnectedLocation.RockAvailableAtAutofillLocation(this);
        }

        protected override bool InitLocation()
        {
            bool ok = base.InitLocation();
            // The hoist top is looked up by the id in the hoist load configuration. LoadRock later
            // waits on this location and RockAvailableAtAutofillLocation forwards to it.
            ConnectedLocation = (MineLocation)Simulator.Instance.Layout.FindLocation( LocationDataForHoistLoadLocation.HoistLoadConfig.HoistTopLocationId );

            return ok;
        }

        public override bool AnymoreWork
        {
            get  { return true; }
        }

        public override double FreeAmount
        {
            get { return amountLeftToFill; }
        }

        /// <summary>
        /// Adds up what every feeder holds, whatever its rock type, so this can be more than a
        /// LoadRock call of one type can get.
        /// </summary>
        public Int64 TotalAmountPossible
        {
            get
            {
                Int64 totalAmount = 0;

                if (sourceLocations != null)
                {
                    for (int i = 0; i < sourceLocations.Count; i++)
                    {
                        totalAmount = totalAmount + sourceLocations[i].TotalAmountAvailable;
                    }
                }

                return totalAmount;
            }
        }


        /// <summary>
        /// Gives (RockTypeEnum)(-1) when no feeders are registered, the single common type when all
        /// feeders agree, and (RockTypeEnum)(-2) as soon as two feeders report different types.
        /// </summary>
        public RockTypeEnum RockTypeAvailableForLoading
        {
            get
            {
                RockTypeEnum returnRockType = (RockTypeEnum) (-1);

                if (sourceLocations != null)
                {
                    for (int i = 0; i < sourceLocations.Count; i++)
                    {
                        if (sourceLocations[i].AvailableRockType != returnRockType)
                        {
                            if (returnRockType == (RockTypeEnum)(-1))
                            {
                                returnRockType = sourceLocations[i].AvailableRockType;
                            }
                            else
                            {
                                returnRockType = (RockTypeEnum)(-2);
                                break;
                            }
                        }
                    }
                }

                return returnRockType;
            }
        }

        /// <summary>
        /// Casts the base LocationData on every call, while the constructor caches the same cast in
        /// a field.
        /// </summary>
        public HoistLocationData LocationDataForHoistLoadpoint
        {
            get { return (HoistLocationData)this.LocationData; }
            
        }


    }
}
