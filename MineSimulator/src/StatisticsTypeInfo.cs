/*
 * Pairs a StatisticsTypeEnum value with readable text. ToString maps each of the five kinds to a
 * label, so instances can be shown directly wherever objects are turned into text.
 */
namespace MineSimulator
{
    public class StatisticsTypeInfo
    {
        public enum StatisticsTypeEnum
        {
            ReceivedProduced,
            TimeFull, 
            VehiclePassages,
            ProducedAmount, 
            BlastedAmount
        };

        /// <summary>
        /// Public and changeable; ToString always reflects its current value.
        /// </summary>
        public StatisticsTypeEnum StatisticsType;

        public StatisticsTypeInfo(StatisticsTypeEnum statType)
        {
            StatisticsType = statType;
        }

        public override string ToString()
        {
            switch (StatisticsType)
            {
                case StatisticsTypeEnum.ReceivedProduced:
                    return "Received & produced amounts";
                case StatisticsTypeEnum.TimeFull:
                    return "Time full";
                case StatisticsTypeEnum.VehiclePassages:
                    return "Vehicle passages";
                case StatisticsTypeEnum.BlastedAmount:
                    return "Blasted amount";
                case StatisticsTypeEnum.ProducedAmount:
                    return "Produced amount";
            }
            // Reached only for values outside the five named members, such as a cast integer,
            // which then display as null.
            return null;
        }
    }
}
