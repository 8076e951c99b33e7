using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// One preventive maintenance: when it falls due and how long it takes.
    /// </summary>
    [Serializable]
    public class PreventiveMaintenanceBase
    {
        public enum PMTypeEnum { None, Calendar, Hour, Repetetive, Time = Hour };

        public PMTypeEnum Type;
        public DayOfWeek StartDay = DayOfWeek.Monday;
        /// <summary>Weeks for calendar PMs, operating hours for hour PMs.</summary>
        public int PeriodLength = 1;
        /// <summary>Hour of the day a calendar PM starts.</summary>
        public double StartTime;
        public int StartWeek;
        public int TimeToPerformInSeconds = 100;
    }

    /// <summary>
    /// Four preventive maintenances run by one PreventiveMaintenanceScheduleProcess; an unused one is of type None.
    /// </summary>
    [Serializable]
    public partial class PreventiveMaintenanceSchedule
    {
        public List<PreventiveMaintenanceBase> PMList = new List<PreventiveMaintenanceBase> { new PreventiveMaintenanceBase(), new PreventiveMaintenanceBase(), new PreventiveMaintenanceBase(), new PreventiveMaintenanceBase() };

        public PreventiveMaintenanceBase GetPM(int index, bool createIfNotExist)
        {
            if (index < 0 || index >= PMList.Count)
                throw new Exception("Getting a preventive maintenances must be on index 0 to 3!");
            if (PMList[index] == null && createIfNotExist)
                PMList[index] = new PreventiveMaintenanceBase();
            return PMList[index];
        }
    }

    /// <summary>
    /// Up to four PM schedules that take over from one another as operating seconds pass.
    /// A limit above 0 ends its schedule, 0 marks an unused slot and -1 means no limit.
    /// </summary>
    [Serializable]
    public partial class PMScheduleMulti
    {
        public bool Enable;
        public bool EnableDifferentPMs;
        public double[] PMUpperLimitSeconds = new double[4];
        private PreventiveMaintenanceSchedule[] schedules = { new PreventiveMaintenanceSchedule(), new PreventiveMaintenanceSchedule(), new PreventiveMaintenanceSchedule(), new PreventiveMaintenanceSchedule() };

        public void SetPMData(PreventiveMaintenanceSchedule pm, int upperLimitSeconds, int pmIndex)
        {
            if (pmIndex < 0 || pmIndex >= schedules.Length)
                throw new Exception(string.Format("Index for PM schedules must be between 0 and {0}!", schedules.Length - 1));
            schedules[pmIndex] = pm;
            PMUpperLimitSeconds[pmIndex] = pm == null ? 0 : (upperLimitSeconds < 0 ? -1 : upperLimitSeconds);
            if (pm != null) pm.PMUpperLimit = PMUpperLimitSeconds[pmIndex];
        }

        public int Count
        {
            get { return schedules.Length; }
        }

        public PreventiveMaintenanceSchedule this[int index]
        {
            get { return schedules[index]; }
        }
    }
}
