/*
 * Reads, writes and describes statistic values, each addressed by a list of CommonInfo nodes and
 * an index into that list.
 */
using System.Collections.Generic;
using SimBasics;

namespace SimDataStorage
{
    public interface ISimStat
    {
        object GetValue(List<CommonInfo> treeInfo, int atIndex);
        CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType);
        void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value);
    }
}
