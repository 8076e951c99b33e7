/*
 * Drains a queue of rock batches by handing them to a callback, either without limit or at a fixed
 * kilos-per-hour rate. AddRockToProcess queues rock, merges consecutive batches of the same type,
 * and reactivates the suspended process when the queue was empty. Each pass of Body holds a
 * one-capacity resource for one check interval, then offers up to that interval's quota to the
 * callback. The callback returns how much it accepted. Pause and Continue take that resource down
 * and up.
 */
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class RockHandlerProcess : CProcess
    {
        public double ttt;
        bool UnlimitedSpeed;
        int speedInKilosPerHour;
        public delegate long ProcessedRockDelegate(RockInfo ri);
        ProcessedRockDelegate ProcessedCallback;
        RockInfoList UnprocessedRock = new RockInfoList();
        Resource processResource = new Resource(1);
        public RockHandlerProcess(bool unlimitedSpeed, int speedInKilosPerHour, ProcessedRockDelegate callBack)
            : base(true)
        {
            this.UnlimitedSpeed = unlimitedSpeed;
            this.speedInKilosPerHour = speedInKilosPerHour;
            ProcessedCallback = callBack;
        }
        public override void Body()
        {

            double unlimitedCheckValue = 360;
            unlimitedCheckValue = Simulator.Instance.Settings.timeBetweenEmpty;

            // Unlimited mode or a non-positive speed gives a zero interval and a rate of -1,
            // meaning no quota.
            if (UnlimitedSpeed || speedInKilosPerHour <= 0)
                unlimitedCheckValue = 0;

            double checkRate;
            if (unlimitedCheckValue == 0)
                checkRate = -1;
            else
                checkRate = speedInKilosPerHour * unlimitedCheckValue / (double)3600;

            RockInfo ri = null;
            long rem, rrr = 0;
            long processAmount = 0;
            while (!Terminated)
            {
                while (UnprocessedRock.Count == 0)
                {
                    Suspend();
                }

                processResource.Use(this, unlimitedCheckValue);

                rem = (long)checkRate;
                // Repeats while rock remains, the callback accepted the full amount offered, and
                // there is either no quota or quota left.
                do
                {
                    // A clone is offered so that trimming it to the quota leaves the queued
                    // batch's amount intact.
                    ri = UnprocessedRock[0].Clone();
                    if (checkRate > 0)
                    {
                        if (ri.Amount > rem)
                        {
                            ri.Amount = rem;
                        }
                    }

                    processAmount = ri.Amount;

                    rrr = ProcessedCallback(ri);

                    // When the callback took less than offered or less than the head batch holds,
                    // only that much is subtracted; otherwise the head batch is removed.
                    if ((rrr < ri.Amount) || (rrr < UnprocessedRock[0].Amount))
                    {
                        UnprocessedRock[0].Amount -= rrr;
                    }
                    else
                    {
                        UnprocessedRock.RemoveAt(0);
                    }

                    rem -= rrr;
                }
                while ((UnprocessedRock.Count > 0) && (rrr > 0) && (rrr == processAmount) && ((checkRate < 0) || (rem > 0)));

            }
        }
        public void AddRockToProcess(RockInfo ri)
        {
            if (UnprocessedRock.Count == 0 || UnprocessedRock[UnprocessedRock.Count - 1].RockType != ri.RockType)
            {
                ri = ri.Clone();
                UnprocessedRock.Add(ri);
                // Reactivates only on the change from empty to one batch, because Body suspends
                // only while the queue is empty.
                if (UnprocessedRock.Count == 1)
                {
                    ReActivate();
                }
            }
            else
            {
                UnprocessedRock[UnprocessedRock.Count - 1].Amount += ri.Amount;
            }
        }
        /// <summary>
        /// Records the pause time in ttt and takes the resource down; Continue clears ttt and
        /// brings it back up.
        /// </summary>
        public void Pause()
        {
            ttt = Simulator.Instance.CurrentSimulationTime;
            this.processResource.TakeDown();
        }
        public void Continue()
        {
            ttt = 0;
            this.processResource.BringUp();
        }
        public Resource.StateEnum WorkState
        {
            get
            {
                return this.processResource.State;
            }
        }
    }
}
