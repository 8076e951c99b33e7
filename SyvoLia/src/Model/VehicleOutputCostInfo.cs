/*
 * Holds one vehicle's cost result and adds it up on demand. Three hour-cost arrays are each summed
 * by their own property. Two totals add the investment, operator and maintenance-labour costs to
 * either the work-hour sum or the percussion plus diesel sums. TotalWorkHours and
 * PeriodicTotalCost are only stored; no total here reads them.
 */
using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Cost result for a single vehicle. A null hour-cost array counts as zero.
    /// </summary>
    [Serializable]
    public class VehicleOutputCostInfo
    {
        public double InvestmentCost;
        public double OperatorCost;
        public double MaintenanceLabourCost;

        /// <summary>
        /// Each array can have any length. Each one is summed in full by its matching Total
        /// property.
        /// </summary>
        public double[] HourCostForWorkHours;
        public double[] HourCostForPercussionHours;
        public double[] HourCostForDieselHours;

        public double TotalWorkHours;

        public double[] PeriodicTotalCost;

        #region Properties

        public double TotalWorkHourCost
        {
            get
            {
                double total = 0;

                // A null array gives 0 instead of throwing.
                if (HourCostForWorkHours != null)
                {
                    for (int i = 0; i < HourCostForWorkHours.Length; i++)
                        total += HourCostForWorkHours[i];
                }

                return total;
            }
        }

        public double TotalPercussionHourCost
        {
            get
            {
                double total = 0;

                if (HourCostForPercussionHours != null)
                {
                    for (int i = 0; i < HourCostForPercussionHours.Length; i++)
                        total += HourCostForPercussionHours[i];
                }

                return total;
            }
        }

        public double TotalDieselHourCost
        {
            get
            {
                double total = 0;

                if (HourCostForDieselHours != null)
                {
                    for (int i = 0; i < HourCostForDieselHours.Length; i++)
                        total += HourCostForDieselHours[i];
                }

                return total;
            }
        }

        /// <summary>
        /// Total that uses the work-hour costs.
        /// </summary>
        public double TotalCostWithWorkHour
        {
            get
            {
                // For example, 100 + 50 + 20 plus work-hour costs [10, 5] gives 185.
                return InvestmentCost + OperatorCost + MaintenanceLabourCost + TotalWorkHourCost;
            }
        }

        /// <summary>
        /// Alternative total that uses percussion and diesel hour costs in place of work hours.
        /// </summary>
        public double TotalCost2
        {
            get 
            {
                // Work-hour costs are left out here, so this differs from TotalCostWithWorkHour
                // whenever the hour-cost arrays hold different sums.
                return InvestmentCost + OperatorCost + MaintenanceLabourCost + TotalPercussionHourCost + TotalDieselHourCost;
            }
        }
        #endregion

        public VehicleOutputCostInfo()
        { 
        }
    }
}
