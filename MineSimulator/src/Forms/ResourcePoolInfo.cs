using System;

using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// List item for a resource pool; a null pool is the None entry.
    /// </summary>
    public class ResourcePoolInfo
    {
        public ResourcePoolData Pool;

        public ResourcePoolInfo(ResourcePoolData pool)
        {
            Pool = pool;
        }

        public Guid GUID
        {
            get { return Pool == null ? Guid.Empty : Pool.GUID; }
        }

        public string Name
        {
            get { return Pool == null ? "None" : Pool.Name; }
            set { Pool.Name = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
