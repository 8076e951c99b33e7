/*
 * Holds the backfill production module: an ordered list of activity cycles plus a backfill method
 * and a total amount, saved through custom serialization. The serialization constructor reads a
 * version number, reads the two backfill settings for version 2, then falls through to the
 * cycle-list read shared with version 1. GetObjectData always writes version 2.
 * CreateSimProduction passes this object to ProductionModuleBackfill for the simulation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The backfill module. Streams of version 1 hold no BackfillMethod or TotalAmountInKilos, so
    /// after loading such a stream they take their defaults: Continuous and 0.
    /// </summary>
    [Serializable]
    public class ProductionBackfill : IProduction, ISerializable
    {
        List<ActivityCycleInformation> cycles = new List<ActivityCycleInformation>();

        public BackfillMethodEnum BackfillMethod = BackfillMethodEnum.Continuous;
        public double TotalAmountInKilos;

        //Special constructor for serialization...
        protected ProductionBackfill(SerializationInfo info, StreamingContext context)
        {
            // A missing version key leaves 0, which the default case rejects, so streams without a
            // version cannot load.
            int version = 0;
            // Uses the same keys as ProductionVCR; version 2 adds the backfill settings.
            try { version = info.GetInt32("pvcrVer"); }
            catch { }
            switch (version)
            {
                case 2:
                    BackfillMethod = (BackfillMethodEnum)info.GetValue("pbfM", typeof(BackfillMethodEnum));
                    TotalAmountInKilos = info.GetDouble("pbfA");
                    // Falls through so version 2 also reads the cycle list that version 1 holds
                    // alone.
                    goto case 1;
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
            info.AddValue("pvcrVer", 2);
            info.AddValue("pvcrC", cycles);
            info.AddValue("pbfM", BackfillMethod);
            info.AddValue("pbfA", TotalAmountInKilos);
        }
        public ProductionBackfill() { }

        public bool IsEqual(ProductionBackfill vcr2)
        {
            // Compares only the cycle lists, pairwise in order; BackfillMethod and
            // TotalAmountInKilos are not compared.
            if (cycles.Count == vcr2.cycles.Count)
            {
                for (int i = 0; i < cycles.Count; i++)
                    if (!cycles[i].IsEqual(vcr2.cycles[i]))
                        return false;
                return true;
            }
            return false;
        }

        public IProductionModule CreateSimProduction()
        {
            return new ProductionModuleBackfill(this);
        }

        public ProductionTypeEnum ProductionType { get { return ProductionTypeEnum.Backfill; } }
        /// <summary>
        /// Returns the field itself rather than a copy, so changes made through it alter this
        /// module's cycles.
        /// </summary>
        public List<ActivityCycleInformation> Cycles { get { return this.cycles; } }
    }
}
