/*
 * Models a primary production location in the layout editor that may be paired with one secondary
 * location through SlaveLocationID, and that owns a list of production modules, each holding
 * activity cycles. ActiveProductionModules is a bit mask tested against each module's
 * ProductionType, so only modules whose bit is set are converted by CreateSimLocation and checked
 * by Verify. The chosen start point, made of a cycle instance ID, an activity index and a round,
 * is kept in three fields that reset one another and is handed to the simulation location. CleanUp
 * and UpdateActivityCyclesFromGlobalList keep the pairing and the cycle contents in step with the
 * rest of the layout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using SimBasics;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicMasterLocation : BaseGraphicLocation, ISerializable
    {
        public int ActiveProductionModules; //bit-mask that defines which production module that is active for this location. Enumerated types are found in ProductionTypeEnum
        public List<IProduction> ProductionModules = new List<IProduction>();
        /// <summary>
        /// -1 means no secondary location; GraphicSlaveLocation.MasterLocationID holds the reverse
        /// link, and CleanUp on either side sets the other side's ID back to -1.
        /// </summary>
        public int SlaveLocationID = -1;

        /// <summary>
        /// Holds the UniqueInstanceID of the start cycle, not a list index; -1 means none chosen.
        /// Field initializers give the three start fields -1, -1 and 0 under every constructor.
        /// </summary>
        private int startActivityCycle = -1;
        private int startActivityInStartCycle = -1;
        private Int16 startRoundForStartActivity;

        /// <summary>
        /// Waste is explicitly disallowed, canRecieveRock is cleared, and the start delay list gets
        /// a single constant distribution entry.
        /// </summary>
        public GraphicMasterLocation()
            : base(LocationTypeEnum.Production)
        {
            AllowNoRock();
            this.GraphicResource = "SimDataStorage.Resources.cross_square.DXF";
            LocationSpecificType = LocationEnum.Master;
            this.AllowedRockTypeToRecieve[(int)RockTypeEnum.Waste] = false;
            canRecieveRock = false;
            this.StartDelay = new SyvoLia.Baseclasses.DistributionInfoList(false);
            StartDelay.Add(new GraphicDistributionInfo(SyvoLia.Baseclasses.DistributionInfo.DistributionEnum.Constant));
        }

        //Special constructor for serialization...
        protected GraphicMasterLocation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.BackfillRecipient; //We need this when reading productionmodule-dll's otherwise we could be in the wrong object...
            int version = info.GetInt32("gmlVer");
            switch (version)
            {
                // Versions 1 and 2 share the same keys; version 2 appends the start point fields,
                // which a version 1 stream leaves at their initial -1, -1 and 0.
                case 1:
                case 2:
                    this.AllowedRockTypeToRecieve[(int)RockTypeEnum.Waste] = false;
                    canRecieveRock = false;
                    ActiveProductionModules = info.GetInt32("gmlAPM");
                    ProductionModules = (List<IProduction>)info.GetValue("gmlPM", typeof(List<IProduction>));
                    SlaveLocationID = info.GetInt32("gmlSL");
                    LocationSpecificType = LocationEnum.Master;
                    if (version == 2)
                    {
                        startActivityCycle = info.GetInt32("gmlSAC");
                        startActivityInStartCycle = info.GetInt32("gmlSA");
                        startRoundForStartActivity = info.GetInt16("gmlSR");
                    }
                    break;
                default:
                    throw new Exception("Not supported version for graphic master location class!");
            }
        }
        //Function for serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Always writes version 2, so every save includes the start point keys that only the
            // version 2 branch reads.
            info.AddValue("gmlVer", 2);
            info.AddValue("gmlAPM", ActiveProductionModules);
            info.AddValue("gmlPM", ProductionModules);
            info.AddValue("gmlSL", SlaveLocationID);
            info.AddValue("gmlSAC", startActivityCycle);
            info.AddValue("gmlSA", startActivityInStartCycle);
            info.AddValue("gmlSR", startRoundForStartActivity);
        }

        /// <summary>
        /// Production types are visited VCR then Backfill, and for each active type only the first
        /// module of that type is converted. StartActivityCycleIndex becomes the position of the
        /// start cycle among the cycles of the converted modules taken in that order.
        /// </summary>
        public override SyvoLia.Baseclasses.BaseLocation CreateSimLocation()
        {
            SyvoLia.Baseclasses.MasterLocation simLocation = new SyvoLia.Baseclasses.MasterLocation();
            simLocation.SlaveLocationID = SlaveLocationID;

            SetSimLocationProperties(simLocation);

            simLocation.ProductionModules = new List<SyvoLia.Baseclasses.IProductionModule>();

            ProductionTypeEnum[] prodTypes = new ProductionTypeEnum[2] { ProductionTypeEnum.VCR, ProductionTypeEnum.Backfill };
            simLocation.StartActivityCycleIndex = 0;
            int i, t, z;
            bool found = false;
            for(i=0;i<prodTypes.Length;i++)
            {
                if( (ActiveProductionModules & (int)prodTypes[i])!=0 )
                    for(t=0;t<this.ProductionModules.Count;t++)
                        if (this.ProductionModules[t].ProductionType == prodTypes[i])
                        {
                            if (!found)
                            {
                                // Counts the cycles before the start cycle; a module without it
                                // adds all its cycles. E.g. a VCR module with 3 cycles and the
                                // start being the second Backfill cycle gives 3 + 1 = 4.
                                z = 0;
                                while (z < ProductionModules[t].Cycles.Count && ProductionModules[t].Cycles[z].Cycle.UniqueInstanceID != startActivityCycle)
                                {
                                    simLocation.StartActivityCycleIndex++;
                                    z++;
                                }
                                if (z < ProductionModules[t].Cycles.Count)
                                    found = true;
                            }
                            simLocation.ProductionModules.Add(this.ProductionModules[t].CreateSimProduction());
                            break;
                        }
            }
            // A start cycle not found in any converted module falls back to index 0, while the
            // activity index and round are still copied unchanged.
            if (!found)
                simLocation.StartActivityCycleIndex = 0;

            simLocation.StartActivityInStartCycle = startActivityInStartCycle;
            simLocation.StartRoundForStartActivity = startRoundForStartActivity;

            this.SimLocation = simLocation;
            return simLocation;
        }

        /// <summary>
        /// Returns null, so callers get no property form for this location type.
        /// </summary>
        public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
        {
            return null;
        }

        /// <summary>
        /// Extra checks run only when the base check passes. Without a secondary location, every
        /// activity in the cycles of every active module must be flagged PerformAtMaster; then each
        /// active module verifies itself, and its message is prefixed with this location's
        /// description.
        /// </summary>
        public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool retVal = base.Verify(ref checkedCycles, ref LocationRequirements, out error);

            if (retVal)
            {
                string tmpErr = "";
                if (this.SlaveLocationID < 0)
                {
                    for (int i = 0; i < this.ProductionModules.Count; i++)
                        if ((this.ActiveProductionModules & (int)ProductionModules[i].ProductionType) != 0 && ProductionModules[i].Cycles != null)
                        {
                            // Once error is non-empty no further cycles are scanned, though the
                            // remaining activities of the current cycle can still add messages.
                            for (int ac = 0; error == "" && ac < ProductionModules[i].Cycles.Count; ac++)
                                for (int a = 0; a < ProductionModules[i].Cycles[ac].Cycle.Count; a++)
                                {
                                    //In this case all activities must be performed here.
                                    if (!ProductionModules[i].Cycles[ac].Cycle[a].PerformAtMaster)
                                        error = error + string.Format("{0}-{1} has an activity that is configured to be performed at the secondary location, but no secondary location is assigned!\n", description, ProductionModules[i].Cycles[ac].Cycle.Name);
                                }
                        }
                }

                for (int i = 0; i < this.ProductionModules.Count; i++)
                    if ((this.ActiveProductionModules & (int)ProductionModules[i].ProductionType) != 0 && !ProductionModules[i].Verify(ref checkedCycles, ref LocationRequirements, out tmpErr))
                        error = error + string.Format("{0}:{1}", this.description, tmpErr);
            }
            if (error.Length == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Clears the paired secondary location's MasterLocationID so the secondary no longer
        /// refers to this location after cleanup.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            if (SlaveLocationID >= 0)
            {
                GraphicSlaveLocation gsl = (GraphicSlaveLocation)DataStorage.Instance.Layout.FindLocation(SlaveLocationID);
                if (gsl != null)
                {
                    gsl.MasterLocationID = -1;
                }
            }
        }

        /// <summary>
        /// Refreshes every local cycle whose GUID matches a global cycle: the local list is
        /// replaced by the global cycle's Clone, which carries the local UniqueInstanceID, and then
        /// each activity of the global cycle is swapped for the first unused local activity with
        /// the same ActivityTypeID and ID. Local activity objects thus survive in the global order,
        /// activities new in the global cycle come from the clone, and local-only activities are
        /// dropped.
        /// </summary>
        public void UpdateActivityCyclesFromGlobalList(ActivityCycleList globalCycles)
        {
            int i, j, x, a, b;
            ActivityList newCycle = null;
            bool[] existInNewCycle = null;            
            GraphicActivity ga = null;

            for (i = 0; i < globalCycles.Count; i++)
            {
                for (j = 0; j < this.ProductionModules.Count; j++)
                    for (x = 0; x < this.ProductionModules[j].Cycles.Count; x++)
                    {
                        if (ProductionModules[j].Cycles[x].Cycle.GUID.Equals(globalCycles[i].GUID))
                        {
                            newCycle = globalCycles[i].Clone(ProductionModules[j].Cycles[x].Cycle.UniqueInstanceID);
                            // existInNewCycle marks local activities already placed, so repeated
                            // type and ID pairs map one to one. E.g. local [drill 1, blast 2] with
                            // global [blast 2, drill 1, load 3] becomes [local blast 2, local
                            // drill 1, cloned load 3].
                            existInNewCycle = new bool[this.ProductionModules[j].Cycles[x].Cycle.Count];

                            for (a = 0; a < globalCycles[i].Count; a++)
                            {
                                for (b = 0; b < ProductionModules[j].Cycles[x].Cycle.Count; b++)
                                {
                                    ga = (GraphicActivity)ProductionModules[j].Cycles[x].Cycle[b];
                                    if (!existInNewCycle[b] && ga.ActivityTypeID == ((GraphicActivity)globalCycles[i][a]).ActivityTypeID && ga.ID == ((GraphicActivity)globalCycles[i][a]).ID)
                                    {
                                        existInNewCycle[b] = true;
                                        newCycle[a] = ProductionModules[j].Cycles[x].Cycle[b];
                                        break;
                                    }
                                }
                            }
                            ProductionModules[j].Cycles[x].Cycle = newCycle;
                        }
                    }
            }
        }

        /// <summary>
        /// Searches modules in list order, active or not, and returns the first cycle with the
        /// given UniqueInstanceID, or null.
        /// </summary>
        public ActivityList FindActivityCycle(int uniqueInstanceID)
        {
            if (this.ProductionModules != null)
            {
                for (int i = 0; i < ProductionModules.Count; i++)
                {
                    int j = 0;
                    while (j < this.ProductionModules[i].Cycles.Count && this.ProductionModules[i].Cycles[j].Cycle.UniqueInstanceID != uniqueInstanceID)
                        j++;
                    if (j < ProductionModules[i].Cycles.Count)
                        return ProductionModules[i].Cycles[j].Cycle;
                }
            }
            return null;
        }

        /// <summary>
        /// Flattens the cycles of all modules in module order, inactive ones included; modules
        /// whose Cycles is null are skipped, and null is returned only when ProductionModules is
        /// null.
        /// </summary>
        public override List<ActivityList> ActivityCycles
        {
            get 
            {
                if (this.ProductionModules != null)
                {
                    List<ActivityList> allCycles = new List<ActivityList>();
                    for (int i = 0; i < ProductionModules.Count; i++)
                        if (ProductionModules[i].Cycles != null)
                        {
                            for (int j = 0; j < ProductionModules[i].Cycles.Count; j++)
                                allCycles.Add(ProductionModules[i].Cycles[j].Cycle);
                        }
                    return allCycles; 
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the first cycle of the first module that has any, ignoring the active mask, or
        /// null when no module has cycles.
        /// </summary>
        public ActivityList FirstActivityCycle
        {
            get 
            {
                if (this.ProductionModules != null)
                {
                    for (int i = 0; i < ProductionModules.Count; i++)
                        if (ProductionModules[i].Cycles.Count > 0)
                            return ProductionModules[i].Cycles[0].Cycle;
                }
                return null;
            }
        }

        /// <summary>
        /// Reading checks the stored ID: if it no longer names a cycle of this location, all three
        /// start fields reset to -1, -1 and 0 and -1 is returned. Setting a different cycle resets
        /// the activity index and round, so set the cycle, then the activity, then the round, or
        /// the earlier values are lost.
        /// </summary>
        public int StartActivityCycle
        {
            get { if (startActivityCycle < 0) return startActivityCycle; ActivityList al = FindActivityCycle(startActivityCycle); if (al != null) return al.UniqueInstanceID; else{startActivityCycle = -1; startActivityInStartCycle = -1; startRoundForStartActivity = 0; return startActivityCycle; } }
            set { if (startActivityCycle != value) { startActivityCycle = value; startActivityInStartCycle = -1; startRoundForStartActivity = 0; } }
        }
        /// <summary>
        /// Changing the activity index resets the round to 0.
        /// </summary>
        public int StartActivityInStartCycle
        {
            get { return startActivityInStartCycle; }
            set { if (value != startActivityInStartCycle) { startActivityInStartCycle = value; startRoundForStartActivity = 0; } }
        }
        public Int16 StartRoundForStartActivity
        {
            get { return startRoundForStartActivity; }
            set { startRoundForStartActivity = value; }
        }
    }
}
