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

    public partial class ProductionLocationData : ILTobject
    {
        public Activity LoadingAndTransportActivity { get; set; } = new Activity(ActivityTypeEnum.ActivityNormal, Guid.Empty);
    }
}
