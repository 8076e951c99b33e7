/*
 * Draws the next sample for a configured distribution from one shared Distribution instance held
 * in a static field. Reset must run before any draw: it creates that instance on its first call
 * and reseeds it on later calls. The GetNextValue overloads pick a DistributionInfo, per face
 * profile when the list uses profiles, and dispatch on its type. Lognormal entries turn their
 * stored mean and standard deviation into log-space parameters, which are cached on the
 * DistributionInfo once per simulation run.
 */
using System;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public static class DistributionStatus
    {
        /// <summary>
        /// Null until the first Reset; every non-constant case below dereferences it.
        /// </summary>
        public static Distribution Distribution;

        public static double GetNextValue(DistributionInfoList distributionList, Guid faceProfileID)
        {
            if (distributionList != null)
            {
                // When the list does not use face profiles, Guid.Empty is passed in place of the
                // profile ID.
                DistributionInfo di = distributionList.GetDistribution(distributionList.UseFaceProfiles ? faceProfileID : Guid.Empty);
                if (di != null)
                {
                    return GetNextValue(di);
                }
            }

            // A null list or no matching entry yields 0 rather than an exception.
            return 0;
        }

        public static double GetNextValue(DistributionInfo di)
        {
            double tempVal = 0;
            if (di != null)
            {
                switch (di.DistributionType)
                {
                    case DistributionInfo.DistributionEnum.Constant:
                        // Constant returns the first value without drawing, so the random sequence
                        // does not advance.
                        return (di.ValueList[0]);
                    case DistributionInfo.DistributionEnum.Exponential:
                        tempVal = Distribution.Exponential(di.ValueList[0]);
                        return tempVal; //fall out of switch
                    case DistributionInfo.DistributionEnum.LogNormal:
                        // ValueList holds the mean and standard deviation of the sample itself;
                        // these become mu and sigma of the underlying normal before sampling.
                        double[] ValueList = GetLognormalValues(di);
                        return Distribution.Lognormal2(ValueList[0], ValueList[1]);
                    case DistributionInfo.DistributionEnum.Normal:
                        return (Distribution.Normal(di.ValueList[0], di.ValueList[1]));
                    case DistributionInfo.DistributionEnum.Triangular:
                        // ValueList is ordered min, mode, max, while Triangular takes min, max,
                        // mode, hence indices 2 and 1.
                        tempVal = Distribution.Triangular(di.ValueList[0], di.ValueList[2], di.ValueList[1]);
                        return tempVal; //fall out of switch
                    case DistributionInfo.DistributionEnum.Uniform:
                        return (Distribution.Uniform(di.ValueList[0], di.ValueList[1]));
                    case DistributionInfo.DistributionEnum.UserDefined:
                        // The user-defined distribution gets one uniform draw plus the first
                        // configured value; an unknown ID gives 0.
                        IUserDefinedDistribution userDefinedDistrib = UserDefinedDistributionManager.GetDistribution(di.UserDefinedDistributionID);
                        if (userDefinedDistrib != null)
                            return userDefinedDistrib.NextValue(Distribution.Uniform(0, 1), new double[] { di.ValueList[0] });
                        else
                            return 0;                      
                    default:
                        // Any enum value without a case here throws.
                        throw new Exception(string.Format("Distribution {0} not implemented yet!", di.DistributionType.ToString()));
                }
            }
            else
                return 0;
        }

        private static double[] GetLognormalValues(DistributionInfo di)
        {
            // Recomputes only when the cached run index differs, so later draws in the same run
            // reuse the array, and a ValueList change mid-run is not picked up.
            if (di.LastSimulationRun != Simulator.Instance.SimulationRunIndex)
            {
                if (di.LogNormalValues == null)
                    di.LogNormalValues = new double[2];

                di.LastSimulationRun = Simulator.Instance.SimulationRunIndex;
                // mu = ln(m^2 / sqrt(m^2 + s^2)); e.g. m = 10, s = 5 gives ln(100 / 11.18) ≈ ln
                // 8.944 ≈ 2.191.
                di.LogNormalValues[0] = Math.Log(di.ValueList[0] * di.ValueList[0] / Math.Sqrt(di.ValueList[0] * di.ValueList[0] + di.ValueList[1] * di.ValueList[1]), Math.E);
                // sigma = sqrt(ln((m^2 + s^2) / m^2)); with m = 10, s = 5 that is sqrt(ln 1.25) ≈
                // 0.472.
                di.LogNormalValues[1] = Math.Sqrt(Math.Log((di.ValueList[0] * di.ValueList[0] + di.ValueList[1] * di.ValueList[1]) / (di.ValueList[0] * di.ValueList[0]), Math.E));               
            }


            return di.LogNormalValues;
        }

        public static void Reset(long lcgSeed, long mgSeed)
        {
            // The Distribution constructor takes the seeds in the opposite order to Reset.
            if (Distribution == null)
                Distribution = new Distribution(mgSeed, lcgSeed);
            else
                Distribution.Reset(lcgSeed, mgSeed);
        }
    }
}
