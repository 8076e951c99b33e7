/*
 * Describes one candidate destination for rock (known distance, unknown beyond a lower bound, or
 * end of the list) and packs a per-rock-type, per-alternative test state and slave vehicle count
 * into small int arrays. Each array has three entries indexed by the rock type cast to int. Test
 * states take 2 bits per alternative and vehicle counts take 8 bits per alternative.
 */
using System;
using SyvoLia;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class DestinationInfo
    {
        public enum DestinationInfoTypeEnum { KnownDistance, NotKnownDistance, NoMoreDestinations }
        public DestinationInfoTypeEnum DestinationInfoType;

        public enum StateEnum { NotTested, TestedAndOK, TestedAndNotOK, TestedAndNotPossible }
        
        public double Distance;
        public MineLocation Destination;
        public TransportDestinationStatus TransportStatus;

        public RockTypeEnum RockType;
        public int Alternative;
        /// <summary>
        /// Per rock type, one more than the highest alternative passed to SetState.
        /// </summary>
        public int[] maxAlternatives = new int[3];
        private int[] TestedState = new int[3];
        private int[] NeededSlaveVehicles=new int[3];
        /// <summary>
        /// Simulation time at which this object was created.
        /// </summary>
        public double ttt=Simulator.Instance.CurrentSimulationTime;

        public DestinationInfo(MineLocation destination, double dist, RockTypeEnum rockType, int alternative, StateEnum state)
        {
            DestinationInfoType = DestinationInfoTypeEnum.KnownDistance;
            this.Distance = dist;
            this.Destination = destination;
            SetState(rockType, alternative, state);
            RockType = rockType;
            Alternative = alternative;
        }

        public DestinationInfo(MineLocation destination, RockTypeEnum rockType, int alternative, double greaterThanDistance)
        {
            DestinationInfoType = DestinationInfoTypeEnum.NotKnownDistance;
            // Double.MaxValue means no distance can be reached: the distance is stored as 0 and
            // the alternative is marked TestedAndNotPossible.
            this.Distance =greaterThanDistance==Double.MaxValue ? 0 : greaterThanDistance;
            this.Destination = destination;
            if (greaterThanDistance == Double.MaxValue)
                SetState(rockType, alternative, StateEnum.TestedAndNotPossible);
            else
                SetState(rockType, alternative, StateEnum.NotTested);
            RockType = rockType;
            this.Alternative = alternative;
        }

        public DestinationInfo(RockTypeEnum rockType, int alternative)
        {
            DestinationInfoType = DestinationInfoTypeEnum.NoMoreDestinations;
            SetState(rockType, alternative, StateEnum.TestedAndNotOK);
            RockType = rockType;
            Alternative = alternative;
        }
        
        public StateEnum GetState(RockTypeEnum rockType, int alternative)
        {
            // Takes the two bits at position alternative×2. For example, alternative 2 on a stored
            // 36 gives 36 >> 4 = 2, which is TestedAndNotOK.
            byte b = (byte)((TestedState[(int)rockType]) >> (alternative * 2));
            b &= 3;
            switch (b)
            {
                case 0: return StateEnum.NotTested;
                case 1: return StateEnum.TestedAndOK;
                case 2: return StateEnum.TestedAndNotOK;
                case 3: return StateEnum.TestedAndNotPossible;

            }
            throw new Exception("Not a valid state for destination!");
        }

        public void SetState(RockTypeEnum rockType, int alternative, StateEnum state)
        {
            // The enum values 0–3 match the cases that GetState decodes, so the old two bits are
            // masked off and the new value is ORed in.
            int m3 = (int)state;
            m3 = m3 << (alternative * 2);
            int mask = (3) << (alternative * 2);
            TestedState[(int)rockType] &= ~mask;
            TestedState[(int)rockType] |= m3;
            if (alternative + 1 > maxAlternatives[(int)rockType])
                maxAlternatives[(int)rockType] = (alternative + 1);
        }
        
        public int GetSlaveVehiclesNeeded(RockTypeEnum rockType, int alternative)
        {
            // Takes the byte at position alternative×8, so counts range from 0 to 255.
            byte slaves = (byte)((NeededSlaveVehicles[(int)rockType]) >> (alternative * 8));
            slaves &=(255);
            return slaves;
        }

        public void SetSlaveVehiclesNeeded(RockTypeEnum rockType, int alternative, int vehicles)
        {
            // Vehicles must fit in 0–255 to stay within its own byte of the packed int.
            int m3 = vehicles;
            m3 = m3 << (alternative * 8);
            int mask = (255) << (alternative * 8);
            NeededSlaveVehicles[(int)rockType] &= ~mask;
            NeededSlaveVehicles[(int)rockType] |= m3;
        }

        public void ResetVehicleNeeds()
        {
            // Zeroes every alternative for all rock types at once.
            for (int i = 0; i < NeededSlaveVehicles.Length; i++)
                NeededSlaveVehicles[i] = 0;
        }
    }

}
