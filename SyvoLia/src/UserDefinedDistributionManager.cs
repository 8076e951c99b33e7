using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A distribution that a plug-in defines: its name, the captions of its parameters and how it draws a value.
    /// </summary>
    public interface IUserDefinedDistribution
    {
        Guid ID { get; }
        string Name { get; }
        string[] ValueCaptions { get; }

        /// <summary>
        /// The value for a uniform draw in [0, 1] and the distribution's parameters.
        /// </summary>
        double NextValue(double uniform, double[] values);
    }

    /// <summary>
    /// The user-defined distributions known to the program.
    /// </summary>
    public static class UserDefinedDistributionManager
    {
        public static List<IUserDefinedDistribution> UserDefinedDistributions = new List<IUserDefinedDistribution>();

        public static IUserDefinedDistribution GetDistribution(Guid id)
        {
            return UserDefinedDistributions.Find(d => d.ID.Equals(id));
        }
    }
}
