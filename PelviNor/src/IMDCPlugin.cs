/*
 * Defines the contract for a file-format plug-in: it turns import data into a list of SectionData
 * and reports its format's name and suffix.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using log4net;

using System.Windows.Forms;

namespace PelviNor
{
    public interface IMDCPlugin
    {
        List<SectionData> OpenData(ImportData importData,
                                   Dictionary<string, Guid> layerDictionary,
                                   CommandHandler handler,
                                   ProgressClass progressWindow);
        string FileFormatName { get; }
        string FileFormatSuffix { get; }
    }
}
