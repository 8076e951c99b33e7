/*
 * Steps through the production cycles of a ProductionVCR in order, keeping one status object per
 * cycle, the index of the current cycle and the round within it. NextCycle moves to the next cycle
 * and resets the round, ActivityCycleDone counts rounds and reports when the cycle ends, and the
 * properties read from the current cycle. CurrentCycle starts at -1, so NextCycle or
 * SetStartValues must run before any property or ActivityCycleDone; otherwise the list index
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
using Troschuetz.Random;
namespace SyvoLia.Baseclasses
{
    public class ProductionModuleVCR : IProductionModule
    {
        #region variables

        public ProductionVCR ProductionData;
        private List<ActivityCycleInformationStatus> cycles = new List<ActivityCycleInformationStatus>();
        private int CurrentCycle = -1;
        private int CurrentRound;
        private int totalCycleRounds;

        #endregion variables

        #region constructor

        public ProductionModuleVCR(ProductionVCR vcrData)
        {
            ProductionData = vcrData;
            for (int counter = 0; counter < vcrData.Cycles.Count; counter++)
            {
                this.cycles.Add(new ActivityCycleInformationStatus(vcrData.Cycles[counter]));
            }
        }

        #endregion constructor

        #region public methods
        public bool ActivityCycleDone(ActivityCycle cycle)
        {
            // The round is incremented before the comparison. A positive TotalCycleRounds replaces
            // the cycle's own length; otherwise the length of the percentage array applies, or a
            // single round when the array is null. Example: length 3 and round 1 gives round 2,
            // not done, then round 3, done.
            this.CurrentRound++;
            if (this.totalCycleRounds > 0)
            {
                return CurrentRound == this.totalCycleRounds;
            }
            else
            {
                return ((Cycles[this.CurrentCycle].ActivityCycleData.Cycle.AmountPerTurnInPercent == null) ||
                (CurrentRound == Cycles[this.CurrentCycle].ActivityCycleData.Cycle.AmountPerTurnInPercent.Length));
            }
        }

        public ActivityCycleInformationStatus NextCycle()
        {
            CurrentRound = 0;
            // The index is incremented first, so the first call returns cycle 0; a call past the
            // last cycle throws.
            return cycles[++this.CurrentCycle];
        }

        /// <summary>
        /// Sets the start parameters of the module, to start at the preferred position
        /// instead of the beginning.
        /// </summary>
        public ActivityCycleInformationStatus SetStartValues(int startCycleIndex, int startActivityIndex, int startRound)
        {
            // An out-of-range start cycle keeps the current index. The round is taken as given, so
            // ActivityCycleDone counts on from it.
            if (startCycleIndex < cycles.Count) CurrentCycle = startCycleIndex;
            if (startActivityIndex >= cycles[CurrentCycle].ActivityCycleData.Cycle.Count - 1) startActivityIndex = 0;
            CurrentRound = startRound;
            return cycles[CurrentCycle];
        }


        #endregion public methods

        #region public Properties
        public ProductionTypeEnum Type
        {
            get
            {
                return ProductionTypeEnum.Production;
            }
        }

        public List<ActivityCycleInformationStatus> Cycles { get { return this.cycles; } }

        public long TotalProductionKilos
        {
            get
            {
                return Cycles[CurrentCycle].ActivityCycleData.TotalProductionKilos;
            }
        }

        public double TotalDrillMeters
        {
            get
            {
                return Cycles[CurrentCycle].ActivityCycleData.TotalDrillMeters;
            }
        }

        public RockProfile RockToProduce
        {
            get
            {
                return Cycles[CurrentCycle].RockToProduce;
            }
        }

        public int TotalCycleRounds { get { return this.totalCycleRounds; } set { this.totalCycleRounds = value; } }
        #endregion public Properties
    }
}
