/*
 * Carries a destination together with its transport alternative, the slave vehicles it needs and
 * whether it is possible.
 */
namespace SyvoLia.Baseclasses
{
    public class FoundDestinationInfo
    {
        public MineLocation Destination;
        public int TransportAlternative;
        public int SlaveVehiclesNeeded = 0;
        public bool DestinationPossible = true;

        public FoundDestinationInfo(MineLocation loc, bool destPossible)
        {
            Destination = loc;
            // This constructor takes no alternative, so it is set to -1.
            TransportAlternative = -1;
            DestinationPossible = destPossible;
        }

        public FoundDestinationInfo(MineLocation loc, int alternative, int slaveVehiclesNeeded)
        {
            Destination = loc;
            TransportAlternative = alternative;
            // DestinationPossible keeps its default of true here.
            SlaveVehiclesNeeded = slaveVehiclesNeeded;
        }
    }


}
