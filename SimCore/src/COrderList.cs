using System;
using System.Collections.Generic;


namespace SimCore
{
    /// <summary>
    /// Waiting processes in arrival order with their entry time; backorders let an order made with
    /// nobody waiting let the next Wait pass at once.
    /// </summary>
    [Serializable]
    /// <summary>
    /// An implementation of Simulas Waitlist
    /// </summary>
    public class COrderList
    {
        private class OrderListStructure
        {
            public CProcess p;
            public double TimeAtOrderList;
        }
        
        [NonSerialized]
        private Boolean HasReset;

        [NonSerialized]
        private List<OrderListStructure> list;

        /// <summary>
        /// Creates a COrderList and creates an internal member OrderListStructure queue.
        /// </summary>
        public COrderList()
        {
            list = (new List<OrderListStructure>());
        }

        [NonSerialized]
        private int m_BackOrder = 0;

        /// <summary>
        /// Suspends the Process p until som other process releases it.
        /// </summary>
        /// <param name="p"></param>
        public void Wait(CProcess p)
        {
            // A pending backorder is used up instead of suspending the process.
            if (m_BackOrder == 0)
            {
                OrderListStructure OLStruct = new OrderListStructure();
                OLStruct.p = p;
                OLStruct.TimeAtOrderList = Scheduler.scheduler().CurrentTime();
                list.Add(OLStruct);
                // The process is taken off the schedule until an Order activates it.
                p.Cancel();
            }
            else
                --m_BackOrder;
        }

        /// <summary>
        /// Throws for an index out of range; always returns 1.
        /// </summary>
        public int OrderAt(int index)
        {
            CProcess p = null;
            p = ((OrderListStructure)list[index]).p;
            list.RemoveAt(index);
            p.Activate();
            return 1;
        }

        public int Order(CProcess Process2Order)
        {
            int index = 0;
            while (index < list.Count && list[index].p != Process2Order)
                index++;
            // A process not in the list is ignored.
            if (index >= list.Count)
                return 1;

            CProcess p = null;
            p = list[index].p;
            list.RemoveAt(index);
            p.Activate();

            return 1;
        }
        
        /// <summary>
        /// Orders the first Process container in the Orderlist
        /// </summary>        
        public int Order()
        {
            return Order(1, false);
        }

        /// <summary>
        /// Orders the first Process container in the Orderlist
        /// </summary>        
        public int Order(Boolean bBackOrder)
        {
            return Order(1, bBackOrder);
        }

        /// <summary>
        /// Orders all Process containers in the Orderlist
        /// </summary>
        public void OrderAll()
        {
            if (Current > 0)
                Order(Current, false);
        }

        /// <summary>
        /// Orders the given number of Process containers in the Orderlist
        /// </summary>
        /// <param name="orders">Number of order container</param>
        /// <param name="backOrder">BackOrder</param>
        /// <returns></returns>
        public virtual int Order(int orders, Boolean backOrder) 
        { 
            int val=list.Count;

            // Zero or negative orders means all current waiters.
            if (orders <= 0)
                orders = val;
            if (val>0)
            {
                for (; (orders > 0) && (list.Count > 0);--orders)
                {
                    OrderListStructure OLStruct=null;
                    OLStruct=list[0];
                    list.RemoveAt(0);
                    OLStruct.p.Activate();
                }
                // Orders left over with no waiters are kept as backorders when requested.
                if (backOrder && orders > 0)
                    m_BackOrder += orders;
            } else if (backOrder)
                m_BackOrder += orders;

            // Returns the number of waiters before ordering, not the number released.
            return val;
        }

        /// <summary>
        /// Returns the first process of the orderlist or null if its empty
        /// </summary>
        /// <returns></returns>
        public CProcess First()
        {
            if (list == null || list.Count == 0)
                return null;
            return ((OrderListStructure)list[0]).p;            
        }

        /// <summary>
        /// Returns the last process of the orderlist or null if its empty
        /// </summary>
        /// <returns></returns>
        public CProcess Last()
        {
            if (list == null || list.Count == 0)
                return null;
            return ((OrderListStructure)list[list.Count - 1]).p;
        }

        /// <summary>
        /// Returns the simulated time the process entered the orderlist, or -1 if it is not in the list
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public double TimeAtOrderList(CProcess p)
        {
            int index = 0;
            while (index < list.Count && list[index].p != p)
                index++;
            if (index >= list.Count)
                return -1;
            return list[index].TimeAtOrderList;
        }

        public Boolean Contains(CProcess p)
        {
            OrderListStructure OLStruct = null;
            for (int i = 0; i < list.Count; ++i)
            {
                OLStruct = list[i];
                if (OLStruct.p == p)
                    return true;
            }
            return false;
        }

        public int BackOrder
        {
            get
            {
                return m_BackOrder;
            }
        }

        public void Clear()
        {
            // Waiters are terminated only once per list and only while the scheduler runs; later
            // clears just empty the list.
            if (!HasReset && Scheduler.simulationRunning())
            {
                HasReset = true;
                for (int i = 0; i < list.Count; ++i)
                    list[i].p.terminate();
            }
            list.Clear();
            m_BackOrder = 0;
        }

        /// <summary>
        /// Clears all the backorders
        /// </summary>
        public void ClearBackOrder()
        {
            m_BackOrder = 0;
        }

        /// <summary>
        /// The length of the covered queue
        /// </summary>
        /// <returns></returns>
        public int Current
        {
            get
            {
                return list.Count;
            }
        }

        public CProcess this[int index]
        {
            get
            {
                return list[index].p;
            }
        }
    }    
}
