/*
 * Makes the unmanned performers follow a configured shift. If the settings name a shift that can
 * be found, a shared performer resource is created and a callback is registered with the shift
 * process, bringing the resource up at shift start and taking it down on other non-break events.
 */
using System;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public class ShiftProcessForNonVehicleActivties
    {
        public ShiftProcessForNonVehicleActivties()
        {
            // An empty id means no shift is configured, so no resource or callback is created.
            if (!Simulator.Instance.Settings.ShiftForNonVehicleActivties.Equals(Guid.Empty))
            {
                Shift shift = Simulator.Instance.Shifts.FindShift(Simulator.Instance.Settings.ShiftForNonVehicleActivties);
                if (shift != null)
                {
                    Simulator.Instance.UnmannedPerformers = new Resource(-1);
                    Simulator.Instance.ShiftProcess.AddShift(shift, new ShiftCallbackDelegate(ShiftScheduleEvent), Guid.Empty);
                }
            }
        }

        private void ShiftScheduleEvent(ShiftTimeTypeEnum timeType)
        {
            switch (timeType)
            {
                case ShiftTimeTypeEnum.ShiftStart:
                    Simulator.Instance.UnmannedPerformers.BringUp();
                    break;
                case ShiftTimeTypeEnum.BreakStart:
                case ShiftTimeTypeEnum.BreakEnd:
                case ShiftTimeTypeEnum.BreakReplacement:
                    break;
                // Every event type not listed above takes the resource down.
                default:
                    Simulator.Instance.UnmannedPerformers.TakeDown();
                    break;
            }
        }
    }
}
