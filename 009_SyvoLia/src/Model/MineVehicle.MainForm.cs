using System;

namespace SyvoLia.Baseclasses
{
    public partial class MineVehicle
    {
        /// <summary>
        /// Gives the vehicle a new id; its type id is kept.
        /// </summary>
        public void GenerateNewGUID()
        {
            SetID(Guid.NewGuid());
        }
    }
}
