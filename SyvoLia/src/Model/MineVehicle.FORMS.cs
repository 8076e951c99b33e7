using System;

namespace SyvoLia.Baseclasses
{
    public partial class MineVehicle
    {
        /// <summary>
        /// Length of the time statistics arrays (one value per ObjectStateEnum state).
        /// </summary>
        public static readonly int NumberOfTimeStatisticTypes = Enum.GetValues(typeof(ObjectStateEnum)).Length;

        /// <summary>
        /// Index of the report period that holds the vehicle's start date (start true) or end date,
        /// counting from the simulation start; -1 before it.
        /// </summary>
        public int GetReportPeriodIndex(DateTime simStart, ReportLengthEnum reportLength, bool start)
        {
            DateTime date = start ? StartDate : EndDate;
            if (date < simStart)
                return -1;
            int index = 0;
            for (DateTime next = DateUtil.AdvanceDateOnePeriod(simStart, reportLength); next <= date; next = DateUtil.AdvanceDateOnePeriod(next, reportLength))
                index++;
            return index;
        }

        /// <summary>
        /// Gives the vehicle type a new identity (its 3D model and matching go by TypeGUID).
        /// </summary>
        public void GenerateNewGUID()
        {
            TypeGUID = Guid.NewGuid();
        }
    }
}
