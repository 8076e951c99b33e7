/*
 * Holds a vehicle's chosen destination for loading and transport, with the transport alternative,
 * the method and the loader checkpoint, all set together by SetTransportDestination.
 */
using System;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class LoadingTransportStatusForVehicle
    {
        public MineLocation DestinationLocationForLoadingAndTransport;
        public int TransportAlternative;
        public TransportMethodEnum TransportMethod;
        public BaseLocation LoaderCheckpoint;
        public Int64 NominalCapacity;

        /// <summary>
        /// Overwrites all four fields together; NominalCapacity is left as it was.
        /// </summary>
        public void SetTransportDestination(MineLocation loc, int transportAlterivativ, TransportMethodEnum method, BaseLocation loaderCheckpoint)
        {
            DestinationLocationForLoadingAndTransport = loc;
            TransportAlternative = transportAlterivativ;
            TransportMethod = method;
            LoaderCheckpoint = loaderCheckpoint;
        }
    }
}
