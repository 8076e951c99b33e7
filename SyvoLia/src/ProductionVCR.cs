/*
 * Implements the VCR production module as a list of activity cycle settings that is saved with a
 * version key and compared entry by entry. CreateSimProduction wraps this object in a
 * ProductionModuleVCR for the simulation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ProductionVCR : IProduction, ISerializable
    {
        List<ActivityCycleInformation> cycles = new List<ActivityCycleInformation>();

        //Special constructor for serialization...
        protected ProductionVCR(SerializationInfo info, StreamingContext context)
        {
            // A missing pvcrVer key leaves version at 0, which falls to the default case and
            // throws, so only version 1 streams load.
            int version = 0;
            try { version = info.GetInt32("pvcrVer"); }
            catch { }
            switch (version)
            {
                case 1:
                    cycles = (List<ActivityCycleInformation>)info.GetValue("pvcrC", typeof(List<ActivityCycleInformation>));
                    break;
                default:
                    throw new Exception("Not supported version for graphic VCR production module class!");
            }
        }

        //Function for serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pvcrVer", 1);
            info.AddValue("pvcrC", cycles);
        }

        public ProductionVCR(){}

        /// <summary>
        /// Equal only with the same count and with cycles that are pairwise equal in the same
        /// order.
        /// </summary>
        public bool IsEqual(ProductionVCR vcr2)
        {
            if (cycles.Count == vcr2.cycles.Count)
            {
                for(int i=0;i<cycles.Count;i++)
                    if( !cycles[i].IsEqual(vcr2.cycles[i]) )
                        return false;
                return true;
            }
            return false;
        }

        public IProductionModule CreateSimProduction()
        {
            return new ProductionModuleVCR(this);
        }


        public ProductionTypeEnum ProductionType{get{return ProductionTypeEnum.VCR;}}
        /// <summary>
        /// Returns the list itself, so callers that add or remove cycles change this module
        /// directly.
        /// </summary>
        public List<ActivityCycleInformation> Cycles { get { return this.cycles; } }
    }
}
