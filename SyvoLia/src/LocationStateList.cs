/*
 * Holds location states in order, with a linear membership test and GetNextState, which returns
 * the most recently added state or NotAvail when the list is empty.
 */
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class LocationStateList : List<LocationStateEnum2>
    {
        public bool Contains(LocationStateEnum2 vs)
        {
            int i = 0;
            while ((i < Count) && (this[i] != vs))
                i++;
            if (i >= Count)
                return false;
            else
                return true;
        }
        public LocationStateEnum2 GetNextState()
        {
            if (Count == 0)
            {
                return LocationStateEnum2.NotAvail;
            }
            else
            {
                // The last element is the one treated as next.
                return this[Count - 1];
            }
        }
    }
}
