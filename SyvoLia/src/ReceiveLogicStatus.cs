/*
 * Tracks which receive configuration a mine location is using and switches between them on a
 * timer. In Random mode the constructor starts with the first Unload configuration. Starting a
 * configuration draws an active time from its distribution and registers a wait object with the
 * simulator's GlobalWaitProcess. When that fires, TimeFinished picks a configuration of another
 * type by probability, starts it and reports the old and new ones through
 * ConfigurationChangedCallback.
 */
using System;
using System.Linq;

using SyvoLia.Baseclasses;

using SimCore;

namespace SyvoLia.Baseclasses
{
    public class ReceiveLogicStatus {
        public delegate void ReceiveConfigurationChangedDelegate(ReceiveConfiguration oldConfig, ReceiveConfiguration newConfig);
        public ReceiveConfigurationChangedDelegate ConfigurationChangedCallback;

        private MineLocation TheLocation;

        public ReceiveLogicStatus(MineLocation loc, ReceiveConfigurationChangedDelegate callback) {
            TheLocation = loc;
            ConfigurationChangedCallback = callback;

            switch (loc.LocationData.ReceiveSettings.ReceiveMode) {
                case ReceiveModeEnum.Random:
                    // First throws InvalidOperationException when the location has no Unload
                    // configuration.
                    ReceiveConfiguration configuration;

                    //Get the load/Unload configuration
                    configuration = loc.LocationData.ReceiveSettings.ReceiveConfigurations
                        .Where(o => o.ConfigurationType == ReceiveConfiguration.ConfigurationTypeEnum.Unload).First();
                    StartReceiveConfiguration(configuration);
                    break;
            }
        }

        private bool waitTimerStarted;

        /// <summary>
        /// Gets the active configuration
        /// </summary>
        public ReceiveConfiguration ActiveConfiguration { get; private set; }

        /// <summary>
        /// Starts a receive configuration
        /// </summary>
        /// <param name="rc"></param>
        public void StartReceiveConfiguration(ReceiveConfiguration rc) {
            // Removes the previous configuration's pending timer, using the same ID and 0 it was
            // added with, so at most one timer is pending per status.
            if (waitTimerStarted) {
                waitTimerStarted = false;
                Simulator.Instance.GlobalWaitProcess.RemoveWaitObject(ActiveConfiguration.ID, 0);
            }

            ActiveConfiguration = rc;

            // No timer is started with only one configuration, no ActiveTime, no distribution, or
            // a drawn value of zero or less. The configuration then stays active until
            // StartReceiveConfiguration is called again.
            if (ActiveConfiguration.ActiveTime != null && TheLocation.LocationData.ReceiveSettings.ReceiveConfigurations.Count > 1) {
                DistributionInfo diOne = ActiveConfiguration.ActiveTime.GetDistribution(Guid.Empty);
                if (diOne != null) {
                    double val = DistributionStatus.GetNextValue(diOne);
                    if (val > 0) {
                        waitTimerStarted = true;
                        Simulator.Instance.GlobalWaitProcess.AddWaitObject(ActiveConfiguration.ID, 0, TimeFinished, ActiveConfiguration, val);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the flag first, so StartReceiveConfiguration does not try to remove the wait
        /// object that has just fired.
        /// </summary>
        private void TimeFinished(object configuration) {
            waitTimerStarted = false;

            ReceiveConfiguration newConfi = GetNextReceiveConfiguration(ActiveConfiguration);
            ReceiveConfiguration oldConfi = ActiveConfiguration;
            StartReceiveConfiguration(newConfi);

            if (ConfigurationChangedCallback != null)
                ConfigurationChangedCallback(oldConfi, newConfi);
        }

        /// <summary>
        /// Chooses among configurations whose ConfigurationType differs from current: a single
        /// candidate is taken directly, several are chosen by weight. Example: probabilities 30 and
        /// 70 sum to 100; a draw of 45 passes 30 and falls within 100, giving the second. With no
        /// candidate, null is returned.
        /// </summary>
        private ReceiveConfiguration GetNextReceiveConfiguration(ReceiveConfiguration current) {
            ReceiveConfiguration newConfi = null;

            var configurations = TheLocation.LocationData.ReceiveSettings.ReceiveConfigurations.Where(o => o.ConfigurationType != current.ConfigurationType).ToList();
            if (configurations.Count == 1)
                newConfi = configurations[0];
            else {
                int sum = configurations.Sum(o => o.Probability);

                double val = DistributionStatus.Distribution.Uniform(0, sum);

                int probSum = 0;

                for (int i = 0; i < configurations.Count; ++i) {
                    probSum += configurations[i].Probability;
                    if (val <= probSum) {
                        newConfi = configurations[i];
                        break;
                    }
                }
            }

            return newConfi;
        }
    }
}
