/*
 * Bundles what a grid fill needs: model data, a scale factor, an add-row flag and either a list of
 * distributions or one distribution with a row format, depending on the constructor used.
 * DistributionCount and the indexer give callers one way to loop over either source. When both are
 * set, the list wins. With neither set the count is 0 and the indexer returns null.
 */
using System;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    public class GridFillInfo
    {
        #region Public Properies
        public bool AddRow;
        public string RowFormat;
        /// <summary>
        /// The default of 1 is overwritten by both constructors.
        /// </summary>
        public double Factor = 1;
        /// <summary>
        /// Static, so one value is shared by every instance; nothing in this class assigns it.
        /// </summary>
        public static DistributionInfo.DistributionEnum DefaultDistribution;
        #endregion Public Properies

        #region Constructor(s)

        public GridFillInfo(ModelDataHolder modelData, DistributionInfoList dil, double factor, bool addNewRow)
        {
            ModelData = modelData;
            DistributionList = dil;
            Factor = factor;
            AddRow = addNewRow;
        }

        public GridFillInfo(ModelDataHolder modelData, DistributionInfo di, double factor, bool addNewRow, string rowFormat)
        {
            ModelData = modelData;
            DistributionData = di;
            Factor = factor;
            AddRow = addNewRow;
            RowFormat = rowFormat;
        }
        #endregion Constructor(s)

        #region Public Fields
        public DistributionInfoList DistributionList;
        public DistributionInfo DistributionData;
        public ModelDataHolder ModelData;
        public object UserData;
        #endregion Public Fields

        #region Public methods
        public bool HasAnyDistributionData
        {
            get
            {
                return DistributionList != null || DistributionData != null;
            }
        }

        public int DistributionCount
        {
            get
            {
                if (DistributionList != null)
                {
                    // An empty list still counts as one entry so a loop makes one pass, and the
                    // indexer returns null for it; for example, Count 0 gives DistributionCount 1
                    // and this[0] null.
                    return (DistributionList.Count == 0 ? 1 : DistributionList.Count);
                }
                else if (DistributionData != null)
                {
                    return 1;
                }
                return 0;
            }
        }

        public DistributionInfo this[int index]
        {
            get
            {
                if (DistributionList != null)
                {
                    // For a non-empty list the index goes straight to the list, with no range
                    // check here.
                    return (DistributionList.Count == 0) ? null : DistributionList[index];
                }
                else if (DistributionData != null)
                {
                    // A single distribution is returned for any index.
                    return DistributionData;
                }
                return null;
            }
        }
        #endregion Public methods
    }
}
