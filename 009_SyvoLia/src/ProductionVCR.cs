using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace SimDataStorage
{
    /// <summary>
    /// The blasting-mining module: an ordered list of activity cycles with no extra settings.
    /// </summary>
    [Serializable]
    public class ProductionVCR : IProduction, ISerializable
    {
        List<GrActivityCycleInformation> cycles = new List<GrActivityCycleInformation>();

        //Special constructor for serialization...
        protected ProductionVCR(SerializationInfo info, StreamingContext context)
        {
            int version = 0;
            // A missing version key leaves version at 0, which is rejected below.
            try { version = info.GetInt32("pvcrVer"); }
            catch { }
            switch (version)
            {
                case 1:
                    cycles = (List<GrActivityCycleInformation>)info.GetValue("pvcrC", typeof(List<GrActivityCycleInformation>));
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
        /// Compares cycles pairwise in order, so the same cycles in another order are unequal.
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

        public SyvoLia.IProductionModule CreateSimProduction()
        {
            SyvoLia.ProductionModuleVCR simProduction = new SyvoLia.ProductionModuleVCR();
            for (int i = 0; i < this.Cycles.Count; i++)
            {
                simProduction.Cycles.Add(this.Cycles[i].CreateSimCycleInformation());
            }
            return simProduction;
        }

        public bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            string tmpErr;
            error = "";

            for (int p = 0; p < this.cycles.Count; p++)
            {
                if (!this.cycles[p].Verify(ref checkedCycles, this.ProductionType, out tmpErr))
                    error = error + string.Format("For VCR: At cycle {0}: {1}", p + 1, tmpErr);
            }

            if (error.Length != 0)
                return false;
            return true;
        }

        public ProductionTypeEnum ProductionType{get{return ProductionTypeEnum.VCR;}}
        public List<GrActivityCycleInformation> Cycles { get { return this.cycles; } }
    }
}
