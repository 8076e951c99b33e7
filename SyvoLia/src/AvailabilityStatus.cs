using System;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class holding generic data's about availability.
    /// </summary>
    public class AvailabilityStatus
    {
        #region Class Data

        /// <summary>
        /// Mtbf status for current mode (broken/not broken) for current Availability.
        /// </summary>
        MtbfStatus MtbfStatus;
        /// <summary>
        /// Object data to send back to callback-method, when event occur.
        /// </summary>
        private object ObjectData;
        /// <summary>
        /// Delegate to be fired when availability-event occur.
        /// </summary>
        private AvailabilityCallbackDelegate Callback;
        /// <summary>
        /// ID of owning ItemFunction.
        /// </summary>
        private Guid OwnerID=Guid.Empty;
        /// <summary>
        /// Mean Time To Repair Lognormal Distribution.
        /// </summary>
        private double MTTRlognormal;
        /// <summary>
        /// Mean Time to repair lognormal Distribution deviation.
        /// </summary>
        private double MTTRdevLognormal;
        /// <summary>
        /// If true, the item is broken, otherwise it is not broken.
        /// </summary>
        private bool IsBroken = false;
        /// <summary>
        /// The Availability data.
        /// </summary>
        private Availability AvailabilityData;
        /// <summary>
        /// Current AvailabilityData list index/validity index.
        /// </summary>
        private int CurrentAvailabilityDataIndex = 0;
        /// <summary>
        /// Time to next event.
        /// </summary>
        private double nextEventTime = -1;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="availability">The availability to be used.</param>
        /// <param name="callback">The callback-method that are fired when event occur.</param>
        /// <param name="ownerID">Owning ItemFunction UniqueID.</param>
        /// <param name="objectData">Information to be sent back with callback.</param>
        public AvailabilityStatus(Availability availability, AvailabilityCallbackDelegate callback, Guid ownerID,object objectData)
        {
            AvailabilityData = availability;
            Callback = callback;
            OwnerID = ownerID;
            ObjectData = objectData;
            Init(availability);

        }

        /// <summary>
        /// Performs the callback (change status) and sets new nextEventTime.
        /// </summary>
        public void DoCallback()
        {
            // The state flips first, so the callback receives the new state: true when the item
            // has just become available.
            IsBroken = !IsBroken;
            if (Callback != null) Callback(ObjectData, !IsBroken);
            double val = 0;
            if (IsBroken)// Repair time
            {
                // Repair time is cut to whole seconds by the int cast.
                val = ((int)Simulator.GlobalDistribution.Lognormal(MTTRlognormal, MTTRdevLognormal));
                nextEventTime = Simulator.Instance.CurrentSimulationTime + val;
            }
            else
            {
                // Uptime comes from the failure distribution, not from the lognormal repair one.
                val = DistributionStatus.GetNextValue(this.MtbfStatus.MtbfDistributionData);
                nextEventTime = Simulator.Instance.CurrentSimulationTime + val;
            }

        }

        /// <summary>
        /// Initialize variables.
        /// </summary>
        /// <param name="availability">The availability to init for.</param>
        private void Init(Availability availability)
        {
            AvailabilityData availabilityData;
            if (availability.UseEasyAvailability)
            {
                // Easy availability uses a single data set; otherwise the first entry of the list
                // is used, and the index is never advanced here.
                MtbfStatus = new MtbfStatus(-1, availability.EasyAvailability);
            }
            else
            {
                availabilityData = availability.AvailabilityList[CurrentAvailabilityDataIndex];
                MtbfStatus = new MtbfStatus(availabilityData);
            }
            SetDistributionValues();
            // Every item starts working, so the first event is always a breakdown.
            double val = DistributionStatus.GetNextValue(this.MtbfStatus.MtbfDistributionData);
            nextEventTime = Simulator.Instance.CurrentSimulationTime + val;
        }

        /// <summary>
        /// Set Distribution values for above-mentioned distributions.
        /// </summary>
        private void SetDistributionValues()
        {
            // A zero mean repair time gives Double.MinValue as the location, so sampled repair
            // times collapse to about zero.
            if (MtbfStatus.MttrSeconds == 0)
            {
                MTTRlognormal = Double.MinValue;
                MTTRdevLognormal = 0;
            }
            else
            {
                double mh = MtbfStatus.MttrSeconds;
                double mhdev = MtbfStatus.MttrDeviation;
                // Converts the mean m and deviation s of the repair time to the parameters of the
                // underlying normal: mu = ln(m²/√(m²+s²)), sigma = √ln(1+s²/m²). With m = 100 and
                // s = 0 this gives mu = ln 100 and sigma = 0.
                MTTRlognormal = Math.Log((mh * mh) / Math.Sqrt(mh * mh + mhdev * mhdev), Math.E);
                MTTRdevLognormal = Math.Sqrt(Math.Log((mh * mh + mhdev * mhdev) / (mh * mh), Math.E));
            }

        }

        /// <summary>
        /// Property to get next event time.
        /// </summary>
        public double NextEventTime
        {
            get { return nextEventTime; }
        }
    }
}
