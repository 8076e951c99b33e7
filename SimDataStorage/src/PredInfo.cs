/*
 * Groups a predecessor ID with the master section that refers to it and a list, empty at first,
 * for the sections matched to that ID.
 */
using System;
using System.Collections.Generic;
using SyvoLia;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public class PredInfo
    {
        public Guid PredecessorID;
        public List<MineSection> Predecessors;
        public MineSection Master;
        public PredInfo(Guid predID, MineSection master)
        {
            this.PredecessorID = predID;
            this.Predecessors = new List<MineSection>();
            this.Master = master;
        }
    }
}
