using System.Data.Common;
using System.Collections.Generic;

namespace SimBasics
{
    // The storage interface...
    public interface IDataStorage
    {
        /// <summary>
        /// Returns a list of all simulations. If InOnly is true, only simulations with data that should be loaded (new data) is returned.
        /// </summary>
        /// <returns>A history object containing data</returns>
        HistoryList GetHistory(bool InOnly);

        /// <summary>
        /// Tries to load the simulation data with the given history.
        /// </summary>
        /// <param name="stepCallback"> is the reference to the Form1 SimCore_Step in 
        /// order to show the progress bar and want the save is done.</param>
        /// <param name="error"> An error that may become application breaking.</param>
        /// <returns>A boolean showing if the operation was successful.</returns>
        bool OpenData(History hist, StepDelegate stepCallback, out string error);

        /// <summary>
        /// Tries to save the simulation data with the given history.
        /// </summary>
        /// <param name="hist"> History that explains where the data is saved to (or gotten from)</param>
        /// <param name="stepCallback">That is the reference to the Form1 SimCore_Step in 
		/// order to show the progress bar and want the save is done.</param>
        /// <param name="SaveOutput">Should output data be saved as well?</param>
        /// <param name="error">An error that may become application breaking.</param>
        /// <returns>A boolean showing if the operation was successful.</returns>
        bool SaveData(History hist, StepDelegate stepCallback, bool SaveOutput, bool preserveDates, out string error);

        /// <summary>
        /// Saves the global data.
        /// </summary>
        /// <param name="what"> What global data should be saved?</param>
        /// <param name="error">An error that may become application breaking.</param>
        /// <param name="tran">If the save layer is being used by another object at the same time, like a simulation, the save layer may not override an ongoing transaction with its own.
        /// All save operations in the storage layer need this.</param>
        /// <returns>A boolean showing if the operation was successful.</returns>
        bool SaveGlobal(DataEnum what, out string error, DbTransaction tran);

        /// <summary>
        /// Clears the current vehicle, process and time development data in this data storage type
        /// </summary>
        void ClearAll();

        /// <summary>
        /// Begins a simulation in a specific type of implementation.
        /// strtSimDate: When should the simulation begin?
        /// endDate: When should the simulation end?
        /// stepCallback: A function that accepts a StepDelegate as a parameter
        /// NOTE: That parameter may only be null in the case that we are running a simulation using the Application Layer Interface where there is no GUI.
        /// callback: A function that accepts a SimulationFinishedDelegate as a parameter
        /// error: A parameter that can be used to output an error string
        /// </summary>
        bool Start(System.DateTime startSimDate, System.DateTime endSimulationDate, StepDelegate stepCallback, SimulationFinishedDelegate callback, bool startDirectly, out string Error);

        /// <summary>
        /// Start the simulation. New simulation data will not be recorded, only processed.
        /// </summary>
        /// <returns>True if the simulation could be started, otherwise false.</returns>
        bool Start();

        /// <summary>
        /// Stop the simulation. New simulation data will not be recorded, only processed.
        /// </summary>
        /// <returns>True if the simulation could be stopped, otherwise false.</returns>
        bool Stop(bool abort);

        /// <summary>
        /// lst together with atIndex picks a position in the CommonInfo tree; the GetValue and
        /// SetValue calls below use the same addressing.
        /// </summary>
        CommonInfoList GetStructure(List<CommonInfo> lst, int atIndex, ReportType reportType);
        object GetValue(List<CommonInfo> lst, int atIndex);
        void SetValue(List<CommonInfo> lst, int atIndex, object Value);
        string GUID { get; }

    }


}
