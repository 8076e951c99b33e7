/*
 * Keeps one LightVehicleDisturbanceStatus per configuration GUID and makes one of them current. It
 * sums randomly drawn disturbance durations into TotalUndoneDisturbanceTime and lets a process
 * work off that time in StartDisturbance. StartToUseConfiguration must be called first, because
 * the other members use CurrentConfiguration without a null check.
 */
namespace SyvoLia.Baseclasses
{
    using System;
    using System.Collections.Generic;
    using SimCore;
    using SyvoLia.Baseclasses;

    public class LightVehicleDisturbanceStatusList : List<LightVehicleDisturbanceStatus>
    {
        public double TotalUndoneDisturbanceTime;
        public LightVehicleDisturbanceStatus CurrentConfiguration;
        private DisturbanceDelegate Callback;

        public LightVehicleDisturbanceStatusList(DisturbanceDelegate callback)
        {
            Callback = callback;
        }

        public void StartToUseConfiguration(LightVehicleDisturbanceConfiguration config)
        {
            if (CurrentConfiguration != null)
            {
                CurrentConfiguration = null;
            }
            // A status is reused when a configuration with the same GUID comes back, so its paused
            // countdowns carry over.
            LightVehicleDisturbanceStatus lvds = this.Find(s => s.TheConfiguration.GUID.Equals(config.GUID));
            if (lvds == null)
            {
                lvds = new LightVehicleDisturbanceStatus(config, DisturbanceEventTriggered);
                this.Add(lvds);
            }
            CurrentConfiguration = lvds;
            CurrentConfiguration.StartToUse();
        }

        public void StopToUseCurrentConfiguration()
        {
            CurrentConfiguration.StopToUse();
        }

        public void StartDisturbance(CProcess p)
        {
            // Stopping the configuration first pauses its countdown, so no new disturbance builds
            // up while the process holds.
            CurrentConfiguration.StopToUse();
            double debug = Simulator.Instance.CurrentSimulationTime;
            if (TotalUndoneDisturbanceTime > 0)
            {
                p.Hold(TotalUndoneDisturbanceTime);
            }
            // Only the time that actually passed is subtracted. For example, 120 undone seconds
            // and a completed hold of 120 leave 0, and rounding to two decimals removes
            // floating-point leftovers.
            TotalUndoneDisturbanceTime -= Simulator.Instance.CurrentSimulationTime - debug;
            TotalUndoneDisturbanceTime = Math.Round(TotalUndoneDisturbanceTime, 2);
            CurrentConfiguration.StartToUse();
        }

        private void DisturbanceEventTriggered(LightVehicleDisturbanceInfo lvdi)
        {
            double averageTime = lvdi.TimePerDisturbance;
            // Each disturbance adds a normally distributed duration with mean TimePerDisturbance
            // and standard deviation a tenth of it.
            TotalUndoneDisturbanceTime += Simulator.GlobalDistribution.Normal(averageTime, averageTime / 10);
            if (Callback != null)
            {
                Callback();
            }
            // Restarting here adds a new countdown, because EventTriggered has just marked the
            // status inactive.
            CurrentConfiguration.StartToUse();
        }

        public delegate void DisturbanceDelegate();
    }
}
