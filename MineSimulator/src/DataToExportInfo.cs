/*
 * Holds an export selection: which sub-screen tabs to export and which kinds of data to export for
 * them. DataToExportInfo pairs one tab selection with a list of data kinds, and
 * DataToExportInfoForTabs keeps its tab list free of duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MineSimulator.Forms;
namespace MineSimulator
{
    public class DataToExportInfo
    {
        public DataToExportInfoForTabs DataToExport;
        public List<DataInfoToExport> DataTypesToExport;
    }

    public class DataToExportInfoForTabs
    {
        public List<SubScreenBase.FormTypeEnum> TabsToExport = new List<SubScreenBase.FormTypeEnum>();

        public void AddDataToExport(SubScreenBase.FormTypeEnum formType)
        {
            // The Contains check keeps each form type in the list at most once, so the single
            // Remove in RemoveDataToExport is enough to deselect it.
            if (!TabsToExport.Contains(formType))
                TabsToExport.Add(formType);
        }

        public void RemoveDataToExport(SubScreenBase.FormTypeEnum formType)
        {
            TabsToExport.Remove(formType);
        }
    }

    public class DataInfoToExport
    {
        public enum DataEnum
        {
            SectionData, LocationData, VehicleData, DetailedLoadingAndTransportStatistics, GlobalData
        }
        public DataEnum DataType;

        public DataInfoToExport(DataEnum dataType)
        {
            DataType= dataType;
        }
    }
}
