using System;

namespace SyvoLia.Baseclasses
{
    public partial class DistributionInfo
    {
        /// <summary>
        /// What the stored values are divided by when an editor shows them; not stored.
        /// </summary>
        [NonSerialized]
        public double PresentationFactor = 1;

        /// <summary>
        /// True when no value is set (no values, or all zero).
        /// </summary>
        public bool IsEmpty
        {
            get { return ValueList == null || Array.TrueForAll(ValueList, v => v == 0); }
        }

        /// <summary>
        /// False, with a message, for negative values or parameters out of order.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            if (ValueList != null && Array.Exists(ValueList, v => v < 0))
                error = "Values may not be negative.";
            else if (DistributionType == DistributionEnum.Triangular && !(ValueList[0] <= ValueList[1] && ValueList[1] <= ValueList[2]))
                error = "Minimum, mode and maximum must be in increasing order.";
            else if (DistributionType == DistributionEnum.Uniform && ValueList[0] > ValueList[1])
                error = "The minimum may not exceed the maximum.";
            return error == "";
        }

        /// <summary>
        /// The values divided by factor, e.g. "Triangular (1, 2, 3)" with the type or "1, 2, 3"
        /// without.
        /// </summary>
        public string ToString(bool withType, double factor)
        {
            string values = ValueList == null ? "" : string.Join(", ", Array.ConvertAll(ValueList, v => (v / factor).ToString("0.##")));
            return withType ? DistributionType + " (" + values + ")" : values;
        }

        /// <summary>
        /// The type and the values as an editor shows them, e.g. "Uniform (5, 7)", for a grid cell that holds the distribution.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, PresentationFactor);
        }

        /// <summary>
        /// Scales all values so the mean becomes newMean; a distribution with mean 0 gets newMean
        /// as every value.
        /// </summary>
        public void AdjustValues(int newMean)
        {
            double mean = DistributionType == DistributionEnum.Exponential || DistributionType == DistributionEnum.LogNormal ? ValueList[0] : GetAverageValue();
            for (int i = 0; i < ValueList.Length; i++)
                ValueList[i] = mean == 0 ? newMean : ValueList[i] * newMean / mean;
            if (DistributionType == DistributionEnum.LogNormal)
                logNormalValues = null;
        }
    }
}
