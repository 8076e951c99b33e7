using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SimBasics;

namespace SimDataStorage
{
    /// <summary>
    /// The backfill module. BackfillMethod and TotalAmountInKilos are not serialized, so after
    /// loading they take their defaults: Continuous and 0.
    /// </summary>
    [Serializable]
    public class ProductionBackfill : IProduction, ISerializable
    {
        List<GrActivityCycleInformation> cycles = new List<GrActivityCycleInformation>();

        public SyvoLia.BackfillMethodEnum BackfillMethod = SyvoLia.BackfillMethodEnum.Continuous;
        public double TotalAmountInKilos;

        //Special constructor for serialization...
        protected ProductionBackfill(SerializationInfo info, StreamingContext context)
        {
            int version = 0;
            // Uses the same keys as ProductionVCR, so a stream stores either module in the same
            // form.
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
        public ProductionBackfill() { }

        public bool IsEqual(ProductionBackfill vcr2)
        {
            if (cycles.Count == vcr2.cycles.Count)
            {
                for (int i = 0; i < cycles.Count; i++)
                    if (!cycles[i].IsEqual(vcr2.cycles[i]))
                        return false;
                return true;
            }
            return false;
        }

        public SyvoLia.IProductionModule CreateSimProduction()
        {
            SyvoLia.ProductionModuleBackfill simProduction = new SyvoLia.ProductionModuleBackfill();
            for (int i = 0; i < this.Cycles.Count; i++)
            {
                simProduction.Cycles.Add(this.Cycles[i].CreateSimCycleInformation());
            }
            simProduction.BackfillMethod = BackfillMethod;            
            return simProduction;
        }

        public bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            string tmpErr;
            error = "";

            bool atLeastOneBackfill = false;
            for (int p = 0; p < this.cycles.Count; p++)
            {
                // At least one cycle across the module must contain a backfill activity.
                if( !atLeastOneBackfill && this.cycles[p].Cycle.FindActivity(SyvoLia.Activity.ActivityTypeEnum.Backfill) != null)
                    atLeastOneBackfill = true;
                if (!this.cycles[p].Verify(ref checkedCycles, this.ProductionType, out tmpErr))
                    error = error + string.Format("For backfill: At cycle {0}: {1}", p + 1, tmpErr);
            }
            if (!atLeastOneBackfill)
                error = error + "No backfill activity exist in any activity cycle for the backfill method!\n";
            else
            {
                LocationRequirementInfo plantLRI = null;
                // Any backfill module needs a backfill plant; the requirement is added once and
                // shared by all backfill modules.
                plantLRI = LocationRequirements.Find(lri => lri.LocationType == LocationEnum.BackfillPlant);
                if( plantLRI == null )
                    LocationRequirements.Add(new LocationRequirementInfo(LocationEnum.BackfillPlant, 100));
            }
            if (error.Length != 0)
                return false;
            return true;
        }

        public ProductionTypeEnum ProductionType { get { return ProductionTypeEnum.Backfill; } }
        public List<GrActivityCycleInformation> Cycles { get { return this.cycles; } }
    }
}
