namespace SimDataStorage
{
    /// <summary>
    /// Receives the progress of a long load or save: the number of steps first, then each step.
    /// </summary>
    public interface IProgress
    {
        int TotalSteps { set; }
        void ReportProgress(int step, string text);
    }
}
