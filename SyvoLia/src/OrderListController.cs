/*
 * Connects a location to the order-list mechanism. Each Order call asks the location's controller
 * to re-check that location's state, but only when the location says the controller should handle
 * it.
 */
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class OrderListController : COrderList
    {
        private IorderListClient TheLocation;

        public OrderListController(IorderListClient loc)
        {
            this.TheLocation = loc;
        }

        public override int Order(int iOrders, bool bBackOrder)
        {
            if (this.TheLocation.ShallControllerHandleOrder)
            {
                // The client is cast to MineLocation, so it has to be one.
                this.TheLocation.TheController.CheckLocationState((MineLocation)TheLocation);
            }
            // Returns 0 in every case, whatever iOrders and bBackOrder hold.
            return 0;
        }
    }
}
