namespace PelviNor
{
    
    
    /// <summary>
    /// Interface to implement in import steps for a multistep import wizard
    /// </summary>
    public interface IimportStep
    {
        /// <summary>
        /// block GUI and load data     
        /// </summary>
        /// <param name="importData">shared data that should be filled during the import wizard</param>
        void Initialize(ImportData importData);
        
        /// <summary>
        /// load external data, deactivates the GUI
        /// </summary>
        void LoadData();
        /// <summary>
        /// if data is less than 50% enough the step should trigger the backup-step!
        /// </summary>
        /// <param name="error">Error message explaining what kind of error has occured and how the user can go on.</param>
        /// <returns>returns 1 for STEP DONE, 2 for BACKUP, 0 for CALCULATING or BLOCK THE DATA</returns>
        int VerifyData(out string error);
        /// <summary>
        /// saves data found in the class ImportData
        /// </summary>
        void SaveData();
    }
}
