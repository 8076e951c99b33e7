namespace MineSimulator
{
    /// <summary>
    /// The report print dialog; PrintInformation keeps its choices for a print run.
    /// </summary>
    public static class PrintReportDialog
    {
        public class ReportInfo
        {
        }
    }
}
