/*
 * Pairs a transfer-pass index and capacity with the ID of a top transfer pass. The ID is resolved
 * to the location object on first access, and the result is cached for later reads.
 */
using System;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class TransferPassInfo
    {
        public int Index = 0;
        public long Capacity = -1;
        private Guid TopLocationID = Guid.Empty;
        private TopTransferPass topLocation = null;


        public TransferPassInfo(Guid locID, int index, long capacity)
        {
            this.Capacity = capacity;
            this.TopLocationID = locID;
            this.Index = index;
        }


        public TopTransferPass TopLocation
        {
            get
            {
                if (topLocation != null)
                {
                    return topLocation;
                }
                MineLayout layout = Simulator.Instance.Layout;

                // The cast throws if the location found is not a TopTransferPass; a null result is
                // not cached, so the lookup runs again on the next read.
                topLocation = (TopTransferPass)layout.FindLocation(this.TopLocationID);

                return topLocation;
            }
        }
    }
}
