/*
 * Holds one decision about which faces at an intersection are blocked and which stay open. It is
 * stamped with the simulation time it was made and a new unique ID, and that ID keys its recheck
 * timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public class BlockInfo
    {
        public enum BlockStatusEnum
        {
            Active,
            RecheckNeededWhenLook4Work
        };

        public Guid ID;

        public List<MineLocation> BlockedLocations;

        public List<MineLocation> NonBlockedLocations;

        public double BlockTime;

        /// <summary>
        /// The constructor always overwrites this; a value of zero or less means no recheck timer
        /// is armed for the block.
        /// </summary>
        public double TimeToWaitUntilRecheck = -1.0d;

        /// <summary>
        /// When set, a firing recheck timer leaves the block alone.
        /// </summary>
        public bool WorkHasCommenced;

        public BlockStatusEnum BlockStatus;

        public BlockInfo(List<MineLocation> blockedLocations, List<MineLocation> nonBlockedLocations, double timeToWaitUntilRecheck)
        {
            this.BlockedLocations = blockedLocations;

            this.NonBlockedLocations = nonBlockedLocations;

            this.BlockTime = Simulator.Instance.CurrentSimulationTime;

            this.ID = Guid.NewGuid();

            this.TimeToWaitUntilRecheck = timeToWaitUntilRecheck;
        }


        public bool IsBlocked(MineLocation loc)
        {
            // Matching follows the list's Contains, that is MineLocation equality.
            return this.BlockedLocations.Contains(loc);
        }
    }
}
