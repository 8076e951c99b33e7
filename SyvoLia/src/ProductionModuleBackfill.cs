/*
 * Wraps each backfill cycle in a status object when built, then steps through them by index.
 * NextCycle moves to the next cycle and clears the round count, ActivityCycleDone counts rounds
 * within the current cycle, and SetStartValues jumps to a chosen cycle and round. The
 * current-cycle properties read whichever index NextCycle or SetStartValues last set, so they
 * throw before either is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Walks backfill cycles the same way the production module does.
    /// </summary>
    public class ProductionModuleBackfill : IProductionModule
    {
        #region enum

        public enum BackfillMethodEnum
        {
            Waste,
        }

        #endregion enum

        #region variables

        public ProductionBackfill ProductionData;
        /// <summary>
        /// Defaults to Waste, the enum's only value.
        /// </summary>
        public BackfillMethodEnum BackfillMethod;

        private List<ActivityCycleInformationStatus> cycles = new List<ActivityCycleInformationStatus>();
        /// <summary>
        /// Starts at -1 so the first NextCycle selects index 0.
        /// </summary>
        private int CurrentCycle = -1;
        private int CurrentRound;
        /// <summary>
        /// Zero, the default, lets each cycle's percentage list decide how many rounds it has.
        /// </summary>
        private int totalCycleRounds;
        #endregion variables

        #region constructor

        public ProductionModuleBackfill(ProductionBackfill backfillData)
        {
            ProductionData = backfillData;
            // Status objects keep the input order, so an index into cycles matches
            // backfillData.Cycles; each one resolves its rock profile on creation.
            for (int counter = 0; counter < backfillData.Cycles.Count; counter++)
            {
                this.cycles.Add(new ActivityCycleInformationStatus(backfillData.Cycles[counter]));
            }
        }

        #endregion constructor

        #region public methods

        /// <summary>
        /// A positive TotalCycleRounds overrides the length of the percentage list.
        /// </summary>
        public bool ActivityCycleDone(ActivityCycle cycle)
        {
            // Rounds count from 1: with a list of 3 percentages, the first two calls return false
            // and the third returns true.
            CurrentRound++;
            if (this.totalCycleRounds > 0)
            {
                // Equality is used, so a call past the limit returns false again.
                return CurrentRound == this.totalCycleRounds;
            }
            else
            {
                // A cycle without a percentage list counts as done after one round.
                return ((Cycles[this.CurrentCycle].ActivityCycleData.Cycle.AmountPerTurnInPercent == null) ||
                (CurrentRound == Cycles[this.CurrentCycle].ActivityCycleData.Cycle.AmountPerTurnInPercent.Length));
            }
        }

        public ActivityCycleInformationStatus NextCycle()
        {
            // Clearing the round here makes ActivityCycleDone count from zero for each new cycle.
            CurrentRound = 0;
            // Throws when called after the last cycle.
            return cycles[++CurrentCycle];
        }

        public ActivityCycleInformationStatus SetStartValues(int startCycleIndex, int startActivityIndex, int startRound)
        {
            // An out-of-range start index keeps the current cycle, which at -1 makes the next line
            // throw.
            if (startCycleIndex < cycles.Count) CurrentCycle = startCycleIndex;
            if (startActivityIndex >= cycles[CurrentCycle].ActivityCycleData.Cycle.Count - 1) startActivityIndex = 0;
            // The given round is used as is, so ActivityCycleDone continues counting from it.
            CurrentRound = startRound;
            return cycles[CurrentCycle];
        }

        #endregion public methods

        #region public Properties

        public ProductionTypeEnum Type
        {
            get
            {
                return ProductionTypeEnum.Backfill;
            }
        }

        public List<ActivityCycleInformationStatus> Cycles { get { return this.cycles; } }

        /// <summary>
        /// Like the other current-cycle properties, it throws while CurrentCycle is still -1.
        /// </summary>
        public long TotalProductionKilos
        {
            get
            {
                return Cycles[CurrentCycle].ActivityCycleData.TotalProductionKilos;
            }
        }

        public RockProfile RockToProduce
        {
            get
            {
                // Can be null when no rock profile matched the cycle's rock name.
                return Cycles[CurrentCycle].RockToProduce;
            }
        }

        public double TotalDrillMeters
        {
            get
            {
                return Cycles[CurrentCycle].ActivityCycleData.TotalDrillMeters;
            }
        }

        public int TotalCycleRounds { get { return this.totalCycleRounds; } set { this.totalCycleRounds = value; } }

        #endregion public Properties
    }
}
