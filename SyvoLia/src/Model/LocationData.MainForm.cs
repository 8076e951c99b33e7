using System;
using System.Collections.Generic;
using System.IO;

namespace SyvoLia.Baseclasses
{
    public partial class LocationData : ISequenceStatistics, IStatusDataObject
    {
        /// <summary>
        /// The amounts the location held over the run, when loading/transport statistics were collected.
        /// </summary>
        public LTStatistic LTStatistic;

        /// <summary>
        /// The activities done at the location in time order, filled by a run; null when none were kept.
        /// </summary>
        public SequenceStatistic StatisticsSequence { get; set; }

        public bool DoesSequenceStatisticExist
        {
            get { return StatisticsSequence != null && StatisticsSequence.GetFirst() != null; }
        }

        [NonSerialized]
        private Dictionary<Type, object> statusData;

        /// <summary>
        /// The status data of type T the screens keep for the location, made with the location as argument on first use.
        /// </summary>
        public T GetStatusData<T>()
        {
            if (statusData == null)
                statusData = new Dictionary<Type, object>();
            object data;
            if (!statusData.TryGetValue(typeof(T), out data))
                statusData[typeof(T)] = data = Activator.CreateInstance(typeof(T), this);
            return (T)data;
        }

        /// <summary>
        /// The station file (3D model) shipped in this assembly for the location's class, as a resource named
        /// after the class; null when none is shipped.
        /// </summary>
        public byte[] Get3DObjectResource()
        {
            using (Stream stream = GetType().Assembly.GetManifestResourceStream(GetType().Name))
            {
                if (stream == null)
                    return null;
                MemoryStream bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }

    public partial class MasterLocationData
    {
        public List<IProduction> ProductionModules = new List<IProduction>();
        private Guid startActivityCycle = Guid.Empty;
        private int startActivityInStartCycle = -1;
        private short startRoundForStartActivity;

        /// <summary>
        /// The first cycle with the given ID in any production module, or null.
        /// </summary>
        public ActivityCycle FindActivityCycle(Guid id)
        {
            foreach (IProduction module in ProductionModules)
                foreach (ActivityCycleInformation info in module.Cycles)
                    if (info.Cycle != null && info.Cycle.GUID == id)
                        return info.Cycle;
            return null;
        }

        /// <summary>
        /// The first cycle of the first production module that has one, or null.
        /// </summary>
        public ActivityCycle FirstActivityCycle
        {
            get
            {
                foreach (IProduction module in ProductionModules)
                    if (module.Cycles.Count > 0)
                        return module.Cycles[0].Cycle;
                return null;
            }
        }

        /// <summary>
        /// The cycle the location starts with, Guid.Empty for the first; a cycle no module holds any more
        /// clears the start settings. A new cycle clears the start activity and round.
        /// </summary>
        public Guid StartActivityCycle
        {
            get
            {
                if (startActivityCycle != Guid.Empty && FindActivityCycle(startActivityCycle) == null)
                {
                    startActivityCycle = Guid.Empty;
                    startActivityInStartCycle = -1;
                    startRoundForStartActivity = 0;
                }
                return startActivityCycle;
            }
            set
            {
                if (startActivityCycle != value)
                {
                    startActivityCycle = value;
                    startActivityInStartCycle = -1;
                    startRoundForStartActivity = 0;
                }
            }
        }

        /// <summary>
        /// The index of the start activity in the start cycle, below 0 for the first; a new one resets the round.
        /// </summary>
        public int StartActivityInStartCycle
        {
            get { return startActivityInStartCycle; }
            set
            {
                if (startActivityInStartCycle != value)
                {
                    startActivityInStartCycle = value;
                    startRoundForStartActivity = 0;
                }
            }
        }

        /// <summary>
        /// The round of the start activity, zero-based.
        /// </summary>
        public short StartRoundForStartActivity
        {
            get { return startRoundForStartActivity; }
            set { startRoundForStartActivity = value; }
        }
    }
}
