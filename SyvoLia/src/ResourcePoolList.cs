/*
 * An ArrayList of ResourcePool items with a typed read indexer, which throws on elements of
 * another type. FindPool scans in order and returns the first pool whose ID matches, or null.
 * reset calls reset on every pool.
 */
using System;


namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ResourcePoolList : System.Collections.ArrayList
    {
        public new ResourcePool this[int index]
        {
            get { return (ResourcePool)base[index]; }

        }

        public ResourcePool FindPool(int id)
        {
            int i = 0;
            while (i < Count)
            {
                if (this[i].ID == id)
                    break;

                i++;
            }
            if (i < Count)
                return this[i];

            return null;
        }

        public void reset()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].reset();
            }
        }


    }
}
