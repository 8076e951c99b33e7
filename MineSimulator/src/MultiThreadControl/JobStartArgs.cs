using System;
using SimDataStorage;

namespace MultiThreadControl
{
    /// <summary>
    /// What a job runs (in the shape of DataStorage.OpenData/SaveData) and what travels with it.
    /// </summary>
    public class JobStartArgs
    {
        public delegate bool StartProcessDelegate(IProgress reportProgress, object[] args, out object outArg, out string error);

        public StartProcessDelegate StartProcess;
        public object[] Arguments;
        public object UserData;
        public Guid UserID;

        public JobStartArgs(StartProcessDelegate startProcess, object[] arguments)
        {
            StartProcess = startProcess;
            Arguments = arguments;
        }
    }

    /// <summary>
    /// The outcome of a finished job.
    /// </summary>
    public class JobResults
    {
        public string Name;
        public bool Success;
        public object OutArg;
        public string Error;
        public object UserData;
        public Guid UserID;
    }
}
