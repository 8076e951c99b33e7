/*
 * Holds the editable settings of one activity cycle in a production module: drill meters, produced
 * kilos and length, burden, the rock profile to produce and the ActivityList itself. It is saved
 * and loaded through ISerializable with a version key. CreateSimCycleInformation turns it into a
 * SyvoLia.Baseclasses.ActivityCycleInformation for the simulation. Verify appends readable
 * messages to one error string and records each verified cycle in a list shared by the caller, so
 * a cycle met again skips the activity-order check.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using SimBasics;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    [Serializable]
    public class GrActivityCycleInformation : ISerializable
    {
        public double TotalDrillMeters; //N/A for backfill
        public int TotalProductionKilos;
        public double TotalProductionLength;

        public double Burden;
        /// <summary>
        /// Only read from version 0 streams and never written, so it is null after a version 1 load;
        /// IsEqual counts two null lists as equal.
        /// </summary>
        public int[] TempAmountPerTurnInPercent;

        /// <summary>
        /// Guid.Empty until set; CreateSimCycleInformation passes on only a GUID that resolves to a
        /// defined rock profile.
        /// </summary>
        public Guid RockToProduce = Guid.Empty;
        public ActivityList Cycle;

        public object Property1;        
        /// <summary>
        /// Not written by GetObjectData and not set by the serialization constructor, so it is
        /// false after every load.
        /// </summary>
        public bool Dirty;

        public GrActivityCycleInformation(ActivityList list)
        {
            Cycle = list;
        }
        //Special constructor for serialization...
        protected GrActivityCycleInformation(SerializationInfo info, StreamingContext context)
        {
            // A stream without the aciVer key makes GetInt32 throw; the empty catch leaves version
            // at 0 so the older, unprefixed key names are read.
            int version = 0;
            try{version = info.GetInt32("aciVer");}catch{}
            switch (version)
            {
                case 0:
                    TotalDrillMeters = info.GetDouble("TotalDrillMeters");
                    TotalProductionKilos = info.GetInt32("TotalProductionKilos");
                    TotalProductionLength = info.GetDouble("TotalProductionLength");
                    Burden = info.GetDouble("Burden");
                    TempAmountPerTurnInPercent = (int[])info.GetValue("AmountPerTurnInPercent", typeof(int[]));

                    Cycle = (ActivityList)info.GetValue("Cycle", typeof(ActivityList));
                    RockToProduce = (Guid)info.GetValue("RockToProduce", typeof(Guid));

                    Property1 = info.GetValue("Property1", typeof(object));
                    break;
                // Version 1 keys match what GetObjectData writes; adding a field needs a new
                // version number and case, since older streams lack the key and GetValue would
                // throw on it.
                case 1:
                    TotalDrillMeters = info.GetDouble("aciTDM");
                    TotalProductionKilos = info.GetInt32("aciTPK");
                    TotalProductionLength = info.GetDouble("aciTPL");
                    Burden = info.GetDouble("aciB");
                    Cycle = (ActivityList)info.GetValue("aciC", typeof(ActivityList));
                    RockToProduce = (Guid)info.GetValue("aciRTP", typeof(Guid));
                    Property1 = info.GetValue("aciP1", typeof(object));
                    break;
                // Any other version number stops the load with an exception.
                default:
                    throw new Exception("Not supported version for graphic VCR production module class!");
            }
        }

        //Function for serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the version 1 layout; these key names must stay in step with case 1 of the
            // serialization constructor.
            info.AddValue("aciVer", 1);
            info.AddValue("aciTDM", TotalDrillMeters);
            info.AddValue("aciTPK", TotalProductionKilos);
            info.AddValue("aciTPL", TotalProductionLength);
            info.AddValue("aciB", Burden);
            info.AddValue("aciC", Cycle);
            info.AddValue("aciRTP", RockToProduce);
            info.AddValue("aciP1", Property1);
        }

        /// <summary>
        /// Compares the four numeric settings and the per-turn percentage arrays; Cycle,
        /// RockToProduce and Property1 are not compared. Arrays match when they are the same
        /// reference, including both null, or have equal length and equal entries, so one null and
        /// one non-null array makes the result false.
        /// </summary>
        public bool IsEqual(GrActivityCycleInformation aci2)
        {
            if (this.TotalDrillMeters == aci2.TotalDrillMeters &&
                this.TotalProductionKilos == aci2.TotalProductionKilos &&
                this.TotalProductionLength == aci2.TotalProductionLength &&
                this.Burden == aci2.Burden &&
                (this.TempAmountPerTurnInPercent == aci2.TempAmountPerTurnInPercent ||
                this.TempAmountPerTurnInPercent != null &&
                aci2.TempAmountPerTurnInPercent != null &&
                this.TempAmountPerTurnInPercent.Length == aci2.TempAmountPerTurnInPercent.Length))
            {
                    if (this.TempAmountPerTurnInPercent == null)
                        return true;
                    int i = 0;
                    // Advances i while entries agree; stopping before the end means a mismatch,
                    // e.g. {40, 60} against {40, 50} stops at i = 1 and returns false.
                    for (; i<this.TempAmountPerTurnInPercent.Length && this.TempAmountPerTurnInPercent[i] == aci2.TempAmountPerTurnInPercent[i]; i++);
                    if( i < this.TempAmountPerTurnInPercent.Length )
                        return false;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the simulation-side cycle info: the ActivityList is cloned with its own
        /// UniqueInstanceID passed in, and the numeric settings are copied one by one.
        /// </summary>
        public SyvoLia.Baseclasses.ActivityCycleInformation CreateSimCycleInformation()
        {
            SyvoLia.Baseclasses.ActivityCycleInformation aci = new SyvoLia.Baseclasses.ActivityCycleInformation();
            aci.Cycle = Cycle.Clone(Cycle.UniqueInstanceID);
            aci.TotalDrillMeters = TotalDrillMeters;
            aci.TotalProductionKilos = TotalProductionKilos;
            aci.Burden = Burden;
            aci.TotalProductionLength = TotalProductionLength;

            // RockToProduce is copied only when it names a profile in DataStorage's defined rock
            // profiles; otherwise aci keeps whatever its constructor set.
            RockProfile rp = DataStorage.Instance.DefinedRockProfiles.FindProfile(RockToProduce);
            if (rp != null)
                aci.RockToProduce = rp.GUID;
            return aci;
        }
        /// <summary>
        /// Collects every problem into error rather than stopping at the first one, and returns
        /// true only when error stayed empty.
        /// </summary>
        public bool Verify(ref ActivityCycleList checkedCycles, ProductionTypeEnum prodType, out string error)
        {
            error = "";
            int totalAmountOfCycles = 0;
            int i;
            if (Cycle.AmountPerTurnInPercent != null)
            {
                // The per-turn percentages must sum to exactly 100, e.g. {50, 30, 20} passes while
                // {50, 30} sums to 80 and adds an error; a null array skips this check.
                for (i = 0; i < Cycle.AmountPerTurnInPercent.Length; i++)
                    totalAmountOfCycles += Cycle.AmountPerTurnInPercent[i];

                if (totalAmountOfCycles != 100)
                    error = error + "The amount per turn doesn't end up with 100%\n";
            }
            
            // VCR needs both drill meters and tonnage, Backfill only tonnage; only a value of
            // exactly zero is rejected. Any other production type throws instead of adding a
            // message.
            switch (prodType)
            {
                case ProductionTypeEnum.VCR:
                    if (TotalDrillMeters == 0.0 || TotalProductionKilos == 0)
                        error += "Total meters and total tonnage must be above 0!\n";
                    break;
                case ProductionTypeEnum.Backfill:
                    if (TotalProductionKilos == 0)
                        error += "Total tonnage must be above 0!\n";
                    break;
                default: throw new NotImplementedException("A production type is not implemented!");
            }

            ActivityList al = Cycle;
            if (al == null || al.Count == 0)
                error = error + "No activity cycle is set!\n";
            else
            {
                int loadOrd;
                string activityErr;
                // loadOrd receives the position FindActivity reports for the loading and transport
                // destination activity, used below for the order check.
                SyvoLia.Baseclasses.Activity a = al.FindActivity(SyvoLia.Baseclasses.ActivityTypeEnum.LoadingAndTransportDestination, out loadOrd);                    
                // This check runs even for cycles already recorded in checkedCycles.
                if( a != null && !a.Verify(out activityErr) )
                    error = error + "Loading and transport destination is disabled!\n";
                if (checkedCycles.FindCycle(al.GUID) == null)
                {

                    if (a != null)
                    {
                        int ord = 0;
                        // Blasting is looked up first and continuous mining only when no blasting
                        // exists; the found activity must not come after loading, e.g. loading at
                        // 3 with blasting at 1 passes, blasting at 4 fails, and a negative ord
                        // also fails.
                        a = al.FindActivity(SyvoLia.Baseclasses.ActivityTypeEnum.Blasting, out ord);
                        if (a == null)
                            a = al.FindActivity(SyvoLia.Baseclasses.ActivityTypeEnum.ContinuousMining, out ord); 
                        if (ord < 0 || ord > loadOrd)
                            error = error + string.Format("A blasting activity or continuous mining activity must exist prior a loading&transport activity!\n");
                    }
                    // Recorded even when errors were found, so a later call with the same list
                    // does not repeat the order check for this cycle.
                    checkedCycles.Add(al);
                }
            }

            if (error.Length != 0)
                return false;
            return true;
        }
    }
}
