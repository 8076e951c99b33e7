/*
 * Adds small members to shared library types: id accessors, lookups by id, and FindExisting
 * methods that take another list and return the ids of its entries that this list also holds. Most
 * lookups use List<T>.Find, so a missing id gives null rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    public partial class AttributeDefinition
    {
        public Guid Guid
        {
            get { return GUID; }
        }
    }

    public partial class FaceProfileList
    {
        /// <summary>
        /// False while a loader rewrites the active flags one by one.
        /// </summary>
        public static bool EventsEnabled = true;

        public FaceProfileList()
        {
        }

        public FaceProfileList(IEnumerable<FaceProfile> profiles) : base(profiles)
        {
        }

        public void SetActiveStateForAll(bool active)
        {
            // Sets every profile's Active flag to the same value, one profile at a time; an empty
            // list is left unchanged.
            ForEach(p => p.Active = active);
        }
    }

    public partial class RockProfileList
    {
        public List<Guid> FindExisting(RockProfileList other)
        {
            // Collects this list's ids first, then keeps each id of other found among them, in
            // other's order. An id that other lists twice is returned twice.
            List<Guid> mine = this.Cast<RockProfile>().Select(r => r.GUID).ToList();
            return other.Cast<RockProfile>().Select(r => r.GUID).Where(mine.Contains).ToList();
        }
    }

    public partial class RockSubTypeList
    {
        public List<Guid> FindExisting(RockSubTypeList other)
        {
            // Keeps each id of other for which this list's own lookup by id finds an entry.
            return other.Select(r => r.GUID).Where(g => Find(g) != null).ToList();
        }
    }

    public partial class DrillPattern
    {
        /// <summary>
        /// Each new pattern gets its own id, and DrillPatternList.FindDrillPattern matches on it.
        /// </summary>
        public Guid GUID = Guid.NewGuid();
        public int DBID;
    }

    public partial class MineralInfo
    {
        public Guid GUID = Guid.NewGuid();
    }

    public partial class MineralList
    {
        public MineralInfo Find(Guid guid)
        {
            // Returns the first mineral with an equal GUID, or null. GetMineralAmounts skips any
            // grade whose mineral this returns null for.
            return Find(m => m.GUID.Equals(guid));
        }
    }

    public partial class Activity
    {
        public int DBID;
    }

    public partial class ActivityCycle
    {
        public ActivityCycle() : this(Guid.Empty)
        {
        }

        public void AddRange(IEnumerable<Activity> activities)
        {
            // Adds the activities one by one through AddActivity, in the order given, so whatever
            // AddActivity does runs for each of them.
            foreach (Activity a in activities)
                AddActivity(a);
        }
    }

    public partial class Shift
    {
        public string Name = "";
        /// <summary>
        /// Time the workers work beyond the shift.
        /// </summary>
        public int ExtraWorkerTime;
    }

    public partial class DebugInfo
    {
        public bool RunAllSimulationsRemote;
    }

    public partial class OperatorCost
    {
        public OperatorCost(Guid guid) : this(guid, -1)
        {
        }
    }

    public partial class OutputData
    {
        public LoadingTransportStatCollectorInfo LoadingTransportStatInfo;
    }

    public partial class LocationData
    {
        public bool Disabled, DisabledDueToSectionDisabled;
        public int UserPriority;
        public LocationEnum LocationSpecificType;
    }

    public partial class MasterLocationData
    {
        public ActivityCycleList ActivityCycles;
    }

    public partial class BackfillPlantLocationData
    {
        public enum AutoFillModeEnum { None, NoConcurrency, Concurrency }
    }

    public partial class ConveyorLocationData
    {
        public enum ModeEnum { Capacity, Speed, NONE, CONVEYORSTARTLOCATION, CONVEYORENDLOCATION }
    }

    /// <summary>
    /// An object that hands out its status data for the lists of the user interface.
    /// </summary>
    public interface IStatusDataObject
    {
        T GetStatusData<T>();
    }
}
