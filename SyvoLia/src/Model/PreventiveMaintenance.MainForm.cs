using System;

namespace SyvoLia.Baseclasses
{
    public partial class PreventiveMaintenanceSchedule
    {
        /// <summary>
        /// Operating seconds up to which this schedule is used in a PMScheduleMulti; -1 means no limit.
        /// </summary>
        public double PMUpperLimit;

        public int NumberOfBasePM
        {
            get { return PMList.Count; }
        }

        public void SetPM(PreventiveMaintenanceBase pm, int index)
        {
            if (index < 0 || index >= PMList.Count)
                throw new Exception("Setting a preventive maintenance must be on index 0 to 3!");
            PMList[index] = pm;
        }
    }

    public partial class PMScheduleMulti
    {
        /// <summary>
        /// Sets the limit of a schedule in hours (stored in seconds; below 0 means no limit, for this
        /// and every later schedule). Later limits below the new one move up by the same amount; a
        /// limit not above the one before throws.
        /// </summary>
        public void SetUpperLimit(int pmIndex, double hour)
        {
            if (pmIndex < 0 || pmIndex >= schedules.Length)
                throw new Exception(string.Format("The upper limit index is out of range! It must be between 0 and {0}!", schedules.Length - 1));
            if (pmIndex > 0 && hour > 0 && PMUpperLimitSeconds[pmIndex - 1] > 0 && PMUpperLimitSeconds[pmIndex - 1] >= hour * 3600)
                throw new Exception("The precieding upper limit must be below the value for this index!");
            if (hour < 0)
            {
                hour = -1;
                for (int p = pmIndex + 1; p < schedules.Length; p++)
                    PMUpperLimitSeconds[p] = hour;
            }
            else
            {
                hour *= 3600;
                if (pmIndex < schedules.Length - 1 && PMUpperLimitSeconds[pmIndex + 1] >= 0 && PMUpperLimitSeconds[pmIndex + 1] < hour)
                {
                    double diff = hour - PMUpperLimitSeconds[pmIndex];
                    for (int p = pmIndex + 1; p < schedules.Length && PMUpperLimitSeconds[p] >= 0; p++)
                        if (PMUpperLimitSeconds[p] > 0)
                            PMUpperLimitSeconds[p] += diff;
                }
            }
            PMUpperLimitSeconds[pmIndex] = hour;
            for (int p = 0; p < schedules.Length; p++)
                if (schedules[p] != null)
                    schedules[p].PMUpperLimit = PMUpperLimitSeconds[p];
        }

        /// <summary>
        /// Limits must rise with the index up to the first one without limit; with different PMs on,
        /// at least one limit must be set.
        /// </summary>
        public bool Verify(out string errors)
        {
            errors = "";
            double last = 0;
            for (int i = 0; i < PMUpperLimitSeconds.Length && PMUpperLimitSeconds[i] >= 0; i++)
            {
                if (PMUpperLimitSeconds[i] > 0 && last > PMUpperLimitSeconds[i])
                    errors += string.Format("Upper limit at index {0} must be infinite or greater than the last upper limit assigned!\n", i);
                else if (PMUpperLimitSeconds[i] > 0)
                    last = PMUpperLimitSeconds[i];
            }
            if (last == 0 && Enable && EnableDifferentPMs)
                errors += "PM is enabled but no upper limits is specified!\n";
            return errors == "";
        }
    }
}
