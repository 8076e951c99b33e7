using System;
using System.Runtime.Serialization;

namespace SimDataStorage
{
    /// <summary>
    /// Where a client's simulation stands, returned to the server when it asks for it.
    /// </summary>
    [DataContract]
    public class StartStateSettings
    {
        [DataMember]
        public double CurrentSimulationTime;
        [DataMember]
        public int CurrentReportPeriod;
        [DataMember]
        public ClientStatusEnum State;
    }
}
