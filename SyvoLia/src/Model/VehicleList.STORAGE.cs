using System;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    public partial class VehicleList
    {
        /// <summary>
        /// True when drill rigs, bolters, cable bolters and longhole rigs are made in their advanced variants.
        /// </summary>
        public static bool UseAdvancedVehicles;

        /// <summary>
        /// Availability, preventive maintenance and micro availability of the vehicles simulated.
        /// </summary>
        public bool AvailabilityEnabled = true, PMEnabled = true, MicroAvailabilityEnabled;
        /// <summary>
        /// True to collect the work time of the vehicles per location.
        /// </summary>
        public bool CollectLocationWorkStatistics;
        /// <summary>
        /// True to save the results of the vehicles with them.
        /// </summary>
        public bool SaveOutputData;
        /// <summary>
        /// Hours of a shift.
        /// </summary>
        public double HoursPerShift = 8;
        /// <summary>
        /// Shifts a week.
        /// </summary>
        public int ShiftsPerWeek = 15;

        /// <summary>
        /// The first vehicle of the given type id, null if there is none.
        /// </summary>
        public MineVehicle FindVehicleWithTypeGuid(Guid typeID)
        {
            foreach (MineVehicle veh in this)
                if (veh.TypeGUID == typeID)
                    return veh;
            return null;
        }
        /// <summary>
        /// Vehicles keep materials by id and look them up in the simulator, so none is re-pointed here.
        /// </summary>
        public void MaterialListChanged(MaterialList list)
        {
        }

        /// <summary>
        /// Vehicles keep face profiles by id and look them up in the simulator, so none is re-pointed here.
        /// </summary>
        public void UpdateFaceProfiles(FaceProfileList defined, FaceProfileList active)
        {
        }

        /// <summary>
        /// Gives each vehicle the speeds of the library vehicle of its type (a loader's or truck's speed table and loaded
        /// speeds, and a loader's, truck's or train's acceleration too); its costs stay its own. Returns how many were updated.
        /// </summary>
        public int UpdateVehiclesFromOtherVehicles(VehicleList list)
        {
            int count = 0;
            foreach (MineVehicle veh in this)
            {
                MineVehicle other = list.FindVehicleWithTypeGuid(veh.TypeGUID);
                if (other != null && other != veh)
                {
                    veh.SpeedFlatAndDown = other.SpeedFlatAndDown;
                    veh.SpeedUp = other.SpeedUp;
                    if (veh is LoaderVehicle loader && other is LoaderVehicle loaderFrom)
                    {
                        loader.SetSpeeds(loaderFrom.GetSpeeds());
                        loader.UseEasySpeed = loaderFrom.UseEasySpeed;
                        loader.SpeedFlatAndDownLoaded = loaderFrom.SpeedFlatAndDownLoaded;
                        loader.SpeedUpLoaded = loaderFrom.SpeedUpLoaded;
                    }
                    if (veh is TruckVehicle truck && other is TruckVehicle truckFrom)
                    {
                        truck.SetSpeeds(truckFrom.GetSpeeds());
                        truck.UseEasySpeed = truckFrom.UseEasySpeed;
                        truck.SpeedFlatAndDownLoaded = truckFrom.SpeedFlatAndDownLoaded;
                        truck.SpeedUpLoaded = truckFrom.SpeedUpLoaded;
                    }
                    if (veh is LoaderVehicle || veh is TruckVehicle || veh is TrainVehicle)
                    {
                        veh.Acceleration = other.Acceleration;
                        veh.Deceleration = other.Deceleration;
                    }
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Stores every vehicle's cost under the new currency at factor times its old value; that cost becomes the default.
        /// </summary>
        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            foreach (MineVehicle veh in this)
            {
                VehicleCost oldCost = (VehicleCost)(veh.Costs.FindCost(oldCurrency, true) ?? veh.Costs.FindCost(null, false));
                if (oldCost == null)
                    continue;
                VehicleCost newCost = new VehicleCost(-1);
                newCost.InvestmentCost = (long)(oldCost.InvestmentCost * factor);
                newCost.MaintenanceCost = oldCost.MaintenanceCost * factor;
                foreach (VehicleCost.CostGroupEnum g in Enum.GetValues(typeof(VehicleCost.CostGroupEnum)))
                    foreach (VehicleCost.CostTypeEnum t in Enum.GetValues(typeof(VehicleCost.CostTypeEnum)))
                        newCost.SetHourCost(g, t, oldCost.GetHourCost(g, t) * factor);
                veh.Costs.SetCost(oldCurrency, oldCost);
                veh.Costs.SetCost(newCurrency, newCost);
                veh.Costs.SetCost(null, newCost);
            }
        }

        /// <summary>
        /// Investment and operator cost of each vehicle over the part of start-end it was in use.
        /// </summary>
        public void CalculateOutputCosts(DateTime start, DateTime end, double simulatedYears, SimulationResultsInfo info,
            OperatorCostList operatorCosts, ShiftList shifts, ShiftExceptionsList exceptions)
        {
            foreach (MineVehicle veh in this)
            {
                veh.OutputCost = new VehicleOutputCostInfo();
                DateTime from = veh.UseStartDate && veh.StartDate > start ? veh.StartDate : start;
                DateTime to = veh.UseEndDate && veh.EndDate < end ? veh.EndDate : end;
                VehicleCost cost = (VehicleCost)veh.Costs.FindCost(null, false);
                if (to <= from)
                    continue;
                // A vehicle of resource pools has its operators in the pools.
                if (veh.ResourcePools == null || veh.ResourcePools.Count == 0)
                    veh.OutputCost.OperatorCost = CalculateOperatorCost(veh, from, to, info, operatorCosts, shifts, exceptions);
                if (cost == null)
                    continue;
                double years = simulatedYears - ((from - start).TotalDays + (end - to).TotalDays) / 365.0;
                veh.OutputCost.InvestmentCost = Math.Min(years, cost.WriteoffPeriod) * cost.AnnualWriteoff;
            }
        }

        /// <summary>
        /// The operator cost of the vehicle from one date to the other, as 001's GraphicVehicle works it out: with easy shifts
        /// its easy operator cost an hour over the fleet's shift hours a week; otherwise each hour its shift schedule works
        /// (from a start to the next time of the day; a shift exception's other schedule, or none), at the hour cost of the
        /// line of its operator cost (Monday to Friday, Saturday, Sunday: three lines each) that holds the hour; both at the
        /// general availability.
        /// </summary>
        private static double CalculateOperatorCost(MineVehicle veh, DateTime from, DateTime to, SimulationResultsInfo info,
            OperatorCostList operatorCosts, ShiftList shifts, ShiftExceptionsList exceptions)
        {
            if (info.UseEasyShiftScheduling)
                return veh.OperatorCostEasy * (to - from).TotalDays / 7 * info.ShiftsPerWeek * info.HoursPerShift * info.GeneralAvailability / 100;
            double cost = 0;
            OperatorCost opCost = operatorCosts.FindOperatorCost(veh.OperatorCostGUID);
            Shift shift = shifts.FindShift(veh.ShiftScheduleGUID);
            for (DateTime day = from.Date; opCost != null && shift != null && day < to; day = day.AddDays(1))
            {
                Shift today = shift.ShiftType == ShiftTypeEnum.Rolling && shift.ShiftScheduleIDs != null && shift.ShiftScheduleIDs.Count > 0
                    ? shifts.FindShift(shift.ShiftScheduleIDs[(int)(day - info.StartDate.Date).TotalDays / 7 % shift.ShiftScheduleIDs.Count]) : shift;
                ShiftExceptionItem exception = exceptions.FindExceptions(shift.ShiftExceptionGUID)?.GetShiftException(day);
                if (exception != null)
                    today = exception.Type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule ? shifts.FindShift(exception.ShiftScheduleID) : null;
                // Monday is the schedule's day 0.
                int weekday = ((int)day.DayOfWeek + 6) % 7, firstLine = Math.Max(0, weekday - 4) * 3;
                for (int i = 0; today != null && i < today.GetTimesDuringDay(weekday); i++)
                {
                    ShiftTimeInfo time = today.GetTimeInfo(weekday, i), next = today.GetTimeInfo(weekday, i + 1);
                    if (time.TimeType != ShiftTimeTypeEnum.Start)
                        continue;
                    double workStart = Math.Max(time.ShiftTimeInSeconds, (from - day).TotalSeconds);
                    double workEnd = Math.Min(next == null ? 86400 : next.ShiftTimeInSeconds, (to - day).TotalSeconds);
                    // A day's last line may end at 00:00, the day's end.
                    for (int line = firstLine; line < firstLine + 3; line++)
                        cost += Math.Max(0, Math.Min(workEnd, (line % 3 == 2 && opCost.CostData[line, 1] == 0 ? 24 : opCost.CostData[line, 1]) * 3600)
                            - Math.Max(workStart, opCost.CostData[line, 0] * 3600)) / 3600 * opCost.CostData[line, 2];
                }
            }
            return cost * info.GeneralAvailability / 100;
        }

        /// <summary>
        /// Work hours of each vehicle (its Work state time over the report periods), its utilization (the share of
        /// its state time in Work) and their hourly costs.
        /// </summary>
        public void CalculateStatistics()
        {
            foreach (MineVehicle veh in this)
            {
                VehicleCost cost = (VehicleCost)veh.Costs.FindCost(null, false);
                veh.OutputCost.TotalWorkHours = veh.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.GetTimeForType((int)ObjectStateEnum.Work)) / 3600.0;
                double stateHours = veh.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times.Sum()) / 3600.0;
                veh.StatisticsUtilization = stateHours > 0 ? veh.OutputCost.TotalWorkHours / stateHours : 0;
                // Each report period's total cost, as 001's GraphicVehicle works it out: its share of the investment and
                // of the operator cost (by its length) and the cost of its work hours.
                veh.OutputCost.PeriodicTotalCost = new double[veh.StatisticsTimePerTimeTypePerPeriod.Select(p => p.Period + 1).DefaultIfEmpty(0).Max()];
                foreach (TimeStatisticsInfo p in veh.StatisticsTimePerTimeTypePerPeriod)
                    veh.OutputCost.PeriodicTotalCost[p.Period] += (stateHours > 0 ? p.Times.Sum() / 3600.0 / stateHours * (veh.OutputCost.InvestmentCost + veh.OutputCost.OperatorCost) : 0)
                        + (cost == null ? 0 : p.GetTimeForType((int)ObjectStateEnum.Work) / 3600.0 * cost.SumDieselHourCosts);
                if (cost == null)
                    continue;
                // One entry per diesel cost type (equipment, electric, fuel, tires, other, ...), as the cost screens list them.
                veh.OutputCost.HourCostForWorkHours = new double[VehicleCost.DieselHourCostCount];
                for (int i = 0; i < VehicleCost.DieselHourCostCount; i++)
                    veh.OutputCost.HourCostForWorkHours[i] = veh.OutputCost.TotalWorkHours * cost.GetHourCost(VehicleCost.CostGroupEnum.DieselHours, (VehicleCost.CostTypeEnum)i);
                veh.OutputCost.HourCostForDieselHours = new[] { veh.DieselTime / 3600.0 * cost.SumDieselHourCosts };
            }
        }
    }

    /// <summary>
    /// The run settings the output costs of a saved simulation are worked out from.
    /// </summary>
    public class SimulationResultsInfo
    {
        public DateTime StartDate, EndDate;
        public bool UseEasyShiftScheduling;
        public ReportLengthEnum ReportLength;
        public int ShiftsPerWeek;
        public double HoursPerShift;
        public int GeneralAvailability;

        public SimulationResultsInfo(DateTime startDate, DateTime endDate, bool useEasyShiftScheduling, ReportLengthEnum reportLength,
            int shiftsPerWeek, double hoursPerShift, int generalAvailability)
        {
            StartDate = startDate;
            EndDate = endDate;
            UseEasyShiftScheduling = useEasyShiftScheduling;
            ReportLength = reportLength;
            ShiftsPerWeek = shiftsPerWeek;
            HoursPerShift = hoursPerShift;
            GeneralAvailability = generalAvailability;
        }
    }
}
