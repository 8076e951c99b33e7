using System;

using System.Collections.Generic;

namespace SimCore
{
    /// <summary>
    /// List containing processes ordered by their virtual time.
    /// </summary>
    public class CReadyQueue : List<CProcess>
    {
        /// <summary>
        /// Creates a new instance of the CReadyQueue.
        /// </summary>
        public CReadyQueue() { }
        ~CReadyQueue()
        {
            Clear();
        }

        /// <summary>
        /// Writes the content of the Readyqueue to the default ouput.
        /// </summary>   
        public void print()
        {
            for (int i = 0; i < Count; i++)
                Console.WriteLine(this[i].Identity().ToString());
        }

        /// <summary>
        /// Returns the item at the index
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public CProcess getItem(Int32 Index)
        {
            return (CProcess)this[Index];
        }

        /// <summary>
        /// The precedence queue - the first entered process is next in the list. (for those with same time)
        /// </summary>
        /// <param name="toInsert"></param>
        public void Insert(CProcess toInsert)
        {
            // First index with a later wake time, or the same time and a larger Priority value;
            // the new process goes before it, so equal entries keep arrival order.
            int i = FindIndex(o => o.wakeupTime == toInsert.wakeupTime && o.Priority > toInsert.Priority || o.wakeupTime > toInsert.wakeupTime); // if the ready process o has the same wakeup time but higher priority OR if it has a wakeup time later than mine
            if (i < 0)
            {
                Add(toInsert);
                return;
            }
            Insert(i, toInsert);
        }

        /// <summary>
        /// Inserts this process directly before the specified process in the queue. NOT recommended for normal usage.
        /// </summary>
        /// <param name="toInsert">The process to insert</param>
        /// <param name="beforeProcess">The process that should be after the inserted process</param>
        /// <returns></returns>
        public bool InsertBefore(CProcess toInsert, CProcess beforeProcess)
        {
            int index = IndexOf(beforeProcess);
            // IndexOf returns -1 when the process is absent.
            if (index < 0)
                return false;
            Insert(index, toInsert);
            return true;
        }

        /// <summary>
        /// Inserts this process directly after the specified process in the queue. NOT recommended for normal usage.
        /// </summary>
        /// <param name="toInsert">The process to insert</param>
        /// <param name="afterProcess">The process that should be before the inserted process</param>
        /// <returns></returns>
        public bool InsertAfter(CProcess toInsert, CProcess afterProcess)
        {
            int index = IndexOf(afterProcess);
            // An absent anchor process is refused with false.
            if (index < 0)
                return false;
            Insert(index + 1, toInsert);
            return true;

        }

        /// <summary>
        /// Removes the first process in the queue (a call to getItem(0)), and returns the process.
        /// </summary>
        /// <returns></returns>
        public CProcess RemoveProcess()
        {
            if (Count == 0)
                return null;
            CProcess p = ((CProcess)this[0]);
            RemoveAt(0);
            return p;
        }

        /// <summary>
        /// Returns the next process in the list - if this process is the last one it will return null!
        /// </summary>
        /// <param name="current"></param>
        /// <returns></returns>
        public CProcess getNext(CProcess current)
        {
            int index = IndexOf(current);
            if (index + 1 == Count)
                return null;
            return (CProcess)this[index + 1];

        }
    }
}
