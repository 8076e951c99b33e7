/*
 * Holds a PM type with its repair time and the time it was reported.
 */
using System;

using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class ToDoInfo {
        public PreventiveMaintenanceBase.PMTypeEnum Type;

        public double RepairTime;

        public double TimeReported;
    }

}
