namespace SimCore
{
    /// <summary>
    /// A Counter with a capacity and a wait queue.
    /// </summary>
    public class CCounter
    {
        /// <summary>
        /// m_Current counts holders; a capacity of zero or less disables waiting.
        /// </summary>
        private int m_Current = 0;
        private int m_Capacity = -1;
        private COrderList m_Queue = new COrderList();

        /// <summary>
        /// Instanciates a new counter - by passing a negative number as capacity there will be no use of the queue (always
        /// Inc and dec immediately)
        /// </summary>
        /// <param name="capacity"></param>
        public CCounter(int capacity)
        {
            m_Capacity = capacity;
        }

        /// <summary>
        /// Increment the Counter - supply the process that call for the counter - later used with dec where the first waiting
        /// process waiting will be released.
        /// </summary>
        /// <param name="p">The process that wants to communicate with this counter - makes this thread free for next request</param>
        public int Inc(CProcess p)
        {
            // When full, or when others already wait, the caller queues to keep arrival order.
            if (m_Capacity > 0 && (m_Current >= m_Capacity || m_Queue.Current > 0))
            {
                m_Queue.Wait(p);
                // Offsets the increment below, because the releasing Dec passed its slot on
                // without decrementing.
                m_Current--;
            }
            return ++m_Current;
        }

        /// <summary>
        /// Decrement the Counter - first entered process in queue is restarted
        /// </summary>
        /// <param name="p">Is not used - kept for interoparability with the C# .net code structure, where it is easier
        /// if you always have a reference to the calling process.</param>
        public int Dec(CProcess p)
        {
            // actually we don't have to check for currentstock <= capacity, because if the queue is empty then the 
            // items in storage is less than the capacity - but check causes no harm
            if (m_Queue.Current > 0 && m_Current <= m_Capacity)
                m_Queue.Order();
            else
                m_Current--;

            return m_Current;
        }

        /// <summary>
        /// Gets or sets the capacity of the counter before the wait queue is active - if capacity is zero or negative - no wait queue is used
        /// </summary>
        public int Capacity
        {
            get
            {
                return m_Capacity;
            }
            set
            {
                m_Capacity = value;
            }
        }
    }
}
