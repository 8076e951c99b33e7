/*
 * Writes periodic tab-separated text logs of simulation and vehicle data for each enabled log
 * configuration. StartLogging opens one StreamWriter per enabled configuration and wraps it in a
 * LogTimeInfo. It keeps these in TimeInfo ordered by due time and hands the simulator
 * CollectAndPrintData with (first time, index) pairs, so each callback names its log by position.
 * A second path runs LogProcess with a LogWaiterThread: the two threads pass control back and
 * forth through the mre and mreTime events, and simulation fields are read inside a simulator
 * pause event. CollectData builds the text from the current lti, and StopLogging closes the
 * writers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using SyvoLia;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SyvoLia.Core;

namespace MineSimulator
{
    /// <summary>
    /// One instance per logging session; its fields are shared between the caller, the logging
    /// loop, the waiter thread and the simulator's callbacks.
    /// </summary>
    public class LogHandler
    {
        /// <summary>
        /// Pending logs ordered by ascending NextTime through AddNextTime; LogProcess takes the
        /// first entry as the next one due.
        /// </summary>
        List<LogTimeInfo> TimeInfo = new List<LogTimeInfo>();

        /// <summary>
        /// Runs LogWaiterThread; created in LogProcess and interrupted by the state handler when
        /// the simulation pauses.
        /// </summary>
        Thread LogWaiter;

        /// <summary>
        /// Reset to false by StartLogging; both loops run until it is true.
        /// </summary>
        bool QuitLogging;

        LogSettings LogSetting;

        /// <summary>
        /// Releases LogProcess: set by the waiter after a sleep, by SimulationPaused once data is
        /// collected, and by the first Running state.
        /// </summary>
        ManualResetEvent mre = new ManualResetEvent(false);

        /// <summary>
        /// Releases LogWaiterThread: set by LogProcess before it blocks and by the state handler on
        /// Running.
        /// </summary>
        ManualResetEvent mreTime = new ManualResetEvent(false);

        /// <summary>
        /// The log being handled; CollectData reads its Config and DoSeveralRounds, so it must be
        /// set before each CollectData call.
        /// </summary>
        LogTimeInfo lti;

        /// <summary>
        /// Fetched from the simulator in CollectData only when the configuration has a vehicle
        /// field; otherwise it keeps the list from an earlier call, or null.
        /// </summary>
        VehicleListProcess SimVehicles;

        /// <summary>
        /// True once LogProcess has passed its first wait, so later Running states no longer set
        /// mre.
        /// </summary>
        bool Started = false;

        bool Paused = false;

        /// <summary>
        /// Time of the last written log in milliseconds; the waiter sleeps lti.NextTime minus this
        /// value.
        /// </summary>
        int currentTime;

        protected ModelDataHolder ModelData;

        /// <summary>
        /// Hands the text built by SimulationPaused, on the simulator's side, to LogProcess.
        /// </summary>
        string CollectedData = "";

        VectorTransforms vs = new VectorTransforms();

        /// <summary>
        /// A class to handle data logging
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="configs"></param>
        public LogHandler(ModelDataHolder modelData, LogSettings configs)
        {
            ModelData = modelData;

            // With null settings or an empty list, LogSetting stays null, and StartLogging opens
            // nothing and returns true.
            if (configs != null && configs.Configurations.Count > 0)
            {
                LogSetting = configs;
            }
        }

        /// <summary>
        /// Returns false with one message line per configuration whose file could not be opened;
        /// logs that did open still run. Returns true when nothing is enabled.
        /// </summary>
        public bool StartLogging(out string error)
        {
            error = "";

            // Dropping earlier entries makes the indices registered below start at 0.
            TimeInfo.Clear();

            QuitLogging = false;
            bool foundEnabled = false;
            StreamWriter sw = null;
            string Index = null;

            string filename;

            if (LogSetting != null && LogSetting.Configurations != null)
            {
                // This pass only decides whether any log is enabled; the loop below checks each
                // configuration again.
                for (int j = 0; j < LogSetting.Configurations.Count; j++)
                {
                    if (LogSetting.Configurations[j].Enable)
                    {
                        foundEnabled = true;
                        break;
                    }
                }

                if (foundEnabled)
                {
                    bool LogSimulationdata;
                    bool Several;
                    int i, k;
                    
                    //Different logs
                    for (k = 0; k < LogSetting.Configurations.Count; k++)
                    {
                        if (LogSetting.Configurations[k].Enable)
                        {
                            LogSimulationdata = false;
                            Several = false;

                            //Different lines in the log
                            for (i = 0; i < LogSetting.Configurations[k].LogFields.Count; i++)
                            {
                                // Any simulation field sets ShallAskSimulation; only vehicle
                                // fields set DoSeveralRounds, which makes CollectData write one
                                // line per vehicle. A configuration with only Date fields sets
                                // neither.
                                switch (LogSetting.Configurations[k].LogFields[i].FieldType)
                                {
                                    case LogField.LogFieldTypeEnum.SimDate:
                                        LogSimulationdata = true;
                                        break;
                                    case LogField.LogFieldTypeEnum.VehiclePos:
                                    case LogField.LogFieldTypeEnum.VehicleName:
                                    case LogField.LogFieldTypeEnum.VehicleStatePrimary:
                                    case LogField.LogFieldTypeEnum.VehicleStateSecondary:
                                        LogSimulationdata = true;
                                        Several = true;
                                        break;
                                }
                            }

                            // Only the file name and extension are kept, and the file is placed
                            // under BasePath. With a Filename of "out\run.txt", the file is
                            // BasePath\run.txt. The default "SyvoLiaLog" has no extension.
                            Index = Path.GetExtension(LogSetting.Configurations[k].Filename);

                            filename = Path.GetFileNameWithoutExtension(LogSetting.Configurations[k].Filename);

                            filename = string.Format("{0}\\{1}{2}", LogSetting.BasePath, filename, Index);
                            
                            try
                            {
                                // A StreamWriter built from a path creates the file or overwrites
                                // an existing one.
                                sw = new StreamWriter(filename);

                                // The first due time is one interval, e.g. 900 with the default
                                // TimeBetweenLogging.
                                LogTimeInfo LogTime = new LogTimeInfo(LogSetting.Configurations[k].TimeBetweenLogging, LogSetting.Configurations[k]);

                                LogTime.sw = sw;

                                LogTime.ShallAskSimulation = LogSimulationdata;

                                LogTime.DoSeveralRounds = Several;

                                // Insertion by time means TimeInfo order can differ from
                                // configuration order, e.g. intervals 900 and 300 give TimeInfo
                                // [300, 900].
                                AddNextTime(LogTime);
                            }
                            catch(Exception ex)
                            {
                                error += string.Format("Log {0} cannot be started. Reason:{1}\n", LogSetting.Configurations[k].Name, ex.Message);
                            }
                        }
                    }

                    if(TimeInfo.Count > 0)
                    {
                        List<LogInfo> Times = new List<LogInfo>();

                        for (i = 0; i < TimeInfo.Count; i++)
                        {
                            // The index i is the entry's position in TimeInfo; the simulator
                            // passes it back to CollectAndPrintData, which looks the entry up by
                            // that position.
                            Times.Add(new LogInfo(TimeInfo[i].NextTime, i));
                        }

                        Simulator.Instance.SetLogging(CollectAndPrintData, Times);
                    }
                }
            }

            if (error != "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Closing each writer flushes its buffered lines; the entries stay in TimeInfo until the
        /// next StartLogging.
        /// </summary>
        public void StopLogging()
        {
            for (int i = 0; i < TimeInfo.Count; i++)
            {
                if (TimeInfo[i].sw != null)
                {
                    TimeInfo[i].sw.Close();
                }
            }
        }

        /// <summary>
        /// Loop that takes the earliest log, waits for its time with the waiter thread's help,
        /// writes one block, moves its NextTime on by one interval and puts it back in order.
        /// </summary>
        private void LogProcess()
        {
            string CollectedData = null;

            // Subscribing before the wait lets the first Running state set mre and start the loop.
            Simulator.SimulationStateChangedEvent += new Simulator.SimulationStateChangedDelegate(Simulator_SimulationStateChangedEvent);

            mre.WaitOne();
            Started = true;

            //create the waiting thread
            LogWaiter = new Thread(new ThreadStart(LogWaiterThread));

            LogWaiter.Start();

            while (!QuitLogging)
            {
                lti = TimeInfo[0];

                // The entry is out of the list during the pass and goes back through AddNextTime
                // at the end, so the list keeps its size.
                TimeInfo.RemoveAt(0);

                // A log due later than the last written one wakes the waiter to sleep the gap and
                // blocks until it sets mre; logs due at the same time are written back to back
                // without waiting.
                if (lti.NextTime != currentTime)
                {
                    try
                    {
                        mreTime.Set();

                        mre.Reset();
                        mre.WaitOne();
                    }
                    // ReSharper disable EmptyGeneralCatchClause
                    catch
                    // ReSharper restore EmptyGeneralCatchClause
                    {
                    }
                }

                // While the simulation isn't running nothing is written and NextTime stays, so the
                // same log comes first again on the next pass.
                if (Simulator.Instance.State == SimulationStateEnum.Running && !QuitLogging)
                {
                    currentTime = lti.NextTime;

                    CollectedData = "";

                    if (lti.ShallAskSimulation)
                    {
                        // The simulator is asked to pause and call SimulationPaused, which fills
                        // this.CollectedData and sets mre; blocking here keeps the read below
                        // after that write.
                        Simulator.Instance.SimulatorPauseAndContinue.AddPauseEvent(-1, SimulationPaused);

                        mre.Reset();
                        mre.WaitOne();

                        CollectedData = this.CollectedData;
                    }
                    else
                    {
                        CollectedData = this.CollectData();
                    }

                    lti.sw.WriteLine(CollectedData);

                    // E.g. NextTime 900 with interval 900 becomes 1800.
                    lti.NextTime += lti.Config.TimeBetweenLogging;
                }

                AddNextTime(lti);
            }

            if (lti != null)
            {
                TimeInfo.Add(lti);
            }
       }

        /// <summary>
        /// Sleeps the gap to the next due log, sets mre to release LogProcess, then waits on
        /// mreTime for the next round; a pause interrupts the sleep and lands in the catch.
        /// </summary>
        private void LogWaiterThread()
        {
            DateTime Start = DateTime.Now;

            while (!QuitLogging)
            {
                try
                {
                    Start = DateTime.Now;

                    // Thread.Sleep throws ThreadInterruptedException when the thread is
                    // interrupted and ArgumentOutOfRangeException for a value below -1; both end
                    // in the catch below.
                    Thread.Sleep(lti.NextTime - currentTime);

                    // Paused at the end of the sleep: LogProcess is not released, and after
                    // Running sets mreTime the loop sleeps the same gap again.
                    if (Paused)
                    {
                        mreTime.Reset();
                        mreTime.WaitOne();
                    }
                    else
                    {
                        if (!QuitLogging)
                        {
                            mre.Set();

                            mreTime.Reset();

                            mreTime.WaitOne();
                        }
                    }
                }
                catch(Exception)
                {
                    // Elapsed time only counts when the simulator reports Paused; otherwise the
                    // loop goes straight back to sleeping.
                    if (Simulator.Instance.State == SimulationStateEnum.Paused)
                    {
                        DateTime End = DateTime.Now;

                        if (!QuitLogging)
                        {
                            TimeSpan ts = End - Start;

                            // Interrupted more than 100 ms before a full interval, currentTime
                            // moves forward by the time slept, assuming the sleep was one full
                            // interval. E.g. interval 900, NextTime 1800, interrupted after 300
                            // ms: currentTime = 1800 - (900 - 300) = 1200, so the next sleep is
                            // 600.
                            if (ts.TotalMilliseconds + 100 < lti.Config.TimeBetweenLogging)
                            {
                                //we changed time during sleep time. Calculate new time
                                currentTime = (int)(lti.NextTime - (lti.Config.TimeBetweenLogging - (End - Start).TotalMilliseconds));
                            }
                        }

                        // Blocks until the Running handler sets mreTime.
                        mreTime.Reset();
                        mreTime.WaitOne();
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Running clears Paused, wakes the waiter and, on the first Running only, releases
        /// LogProcess from its initial wait; Paused sets the flag and interrupts the waiter's
        /// sleep.
        /// </summary>
        void Simulator_SimulationStateChangedEvent(SimulationStateEnum newState, Guid simulationID, string message)
        {
            switch (newState)
            {
                case SimulationStateEnum.Running:
                    Paused = false;
                    mreTime.Set();

                    if (!Started)
                    {
                        mre.Set();
                    }
                    break;
                case SimulationStateEnum.Paused:
                    Paused = true;
                    LogWaiter.Interrupt();
                    break;
            }
        } //Simulator_SimulationStateChangedEvent

        /// <summary>
        /// Called by the simulator as the pause event added in LogProcess; it collects data while
        /// the simulation stands still, stores it for LogProcess and releases it. Returns -1.
        /// </summary>
        private double SimulationPaused(double simTime, bool timeLate)
        {
            CollectedData = CollectData();

            mre.Set();

            return -1;
        }

        /// <summary>
        /// Walks past every entry whose NextTime is less than or equal to the new one, so equal
        /// times keep their arrival order. E.g. times [300, 900, 900] and a new 900 give index 3.
        /// </summary>
        private void AddNextTime(LogTimeInfo lti)
        {
            int i = 0;

            while (i < TimeInfo.Count && TimeInfo[i].NextTime <= lti.NextTime)
            {
                i++;
            }

            TimeInfo.Insert(i, lti);
        }

        /// <summary>
        /// Simulator callback; identifier is the TimeInfo position registered in StartLogging. lti
        /// is set first because CollectData reads it, and NextTime is not changed here.
        /// </summary>
        private void CollectAndPrintData(int identifier)
        {
            lti = TimeInfo[identifier];

            string CollectedData = CollectData();

            lti.sw.WriteLine(CollectedData);
        }

        /// <summary>
        /// Builds one line per round, fields joined by tabs in configuration order; with
        /// DoSeveralRounds there is one round per vehicle, indexed by i, otherwise one round. Each
        /// line ends in a newline, so WriteLine leaves an empty line after each block.
        /// </summary>
        private string CollectData()
        {
            string CollectedData = "";
            string line = "";
            int i = 0;
            bool finished = false;
            bool missingData = false;

            // Any one vehicle field is enough to refresh SimVehicles; the break stops the scan
            // there.
            for (int j = 0; j < lti.Config.LogFields.Count; j++)
            {
                if (lti.Config.LogFields[j].FieldType == LogField.LogFieldTypeEnum.VehicleName
                    || lti.Config.LogFields[j].FieldType == LogField.LogFieldTypeEnum.VehiclePos
                    || lti.Config.LogFields[j].FieldType == LogField.LogFieldTypeEnum.VehicleStatePrimary
                    || lti.Config.LogFields[j].FieldType == LogField.LogFieldTypeEnum.VehicleStateSecondary) 
                {
                    SimVehicles = Simulator.Instance.Vehicles;
                    break;
                }
            }

            do
            {
                for (int j = 0; j < lti.Config.LogFields.Count; j++)
                {
                    switch (lti.Config.LogFields[j].FieldType)
                    {
                        case LogField.LogFieldTypeEnum.Date:
                            // DateTime and the simulation time are appended through their
                            // ToString, so the text follows the current culture.
                            line += DateTime.Now;
                            break;
                        case LogField.LogFieldTypeEnum.SimDate:
                            line += Simulator.Instance.CurrentSimulationTime;
                            break;
                        case LogField.LogFieldTypeEnum.VehicleStatePrimary:
                            line += SimVehicles[i].State;
                            break;
                        case LogField.LogFieldTypeEnum.VehicleStateSecondary:
                            line += SimVehicles[i].SubState;
                            break;
                        case LogField.LogFieldTypeEnum.VehicleName:
                            line += SimVehicles[i].TheVehicle.Name;
                            break;
                        case LogField.LogFieldTypeEnum.VehiclePos:
                            {
                                // Only the vehicle's first position event is used. Stopped:
                                // coordinates of location ID2, or of vector ID2 when no such
                                // location exists. Moving: the vehicle computes the point between
                                // ID2 and ID3 at distance Data. Values are converted from meters
                                // and written as three tab-separated numbers.
                                double[] Coord = null;

                                List<SimEvent> Pos = SimVehicles[i].GetPosition();

                                if (Pos != null && Pos.Count > 0)
                                {
                                    if (Pos[0].Event == SimEvent.SimEventEnum.StoppedAt3DLocation)
                                    {
                                        Vertex Pos1 = null;

                                        LocationData Loc = ModelData.Layout.FindLocation(Pos[0].ID2);

                                        if (Loc != null)
                                        {
                                            Pos1 = Loc.GetSpace().GetPosition();
                                        }
                                        else
                                        {
                                            Pos1 = ModelData.Layout.FindVector(Pos[0].ID2);
                                        }

                                        if (Pos1 != null)
                                        {
                                            Coord = new double[3];

                                            for (int k = 0; k < Pos1.Coord.Length; k++)
                                            {
                                                Coord[k] = ModelData.Settings.Convert2SmallDistanceFromMeters(Pos1.Coord[k]);
                                            }

                                            line += string.Format("{0}\t{1}\t{2}", Coord[0], Coord[1], Coord[2]);
                                        }
                                        else
                                        {
                                            // With neither a location nor a vector found, fixed
                                            // text stands in for the three numbers.
                                            line += "0,0,0";
                                        }
                                    }
                                    else if (Pos[0].Event == SimEvent.SimEventEnum.MoveTo3DLocation)
                                    {
                                        try
                                        {
                                            Vertex Pos1 = null;
                                            Vertex Pos2 = null;
                                            LocationData Loc;

                                            // Either sign of Data gives ID2 as the start and ID3
                                            // as the end; Data itself reaches GetPosition as
                                            // del_distance.
                                            if (Pos[0].Data < 0)
                                            {
                                                Loc = ModelData.Layout.FindLocation(Pos[0].ID2);

                                                if (Loc != null)
                                                {
                                                    Pos1 = Loc.GetSpace().GetPosition();
                                                }
                                                else
                                                {
                                                    Pos1 = ModelData.Layout.FindVector(Pos[0].ID2);
                                                }

                                                Loc = ModelData.Layout.FindLocation(Pos[0].ID3);

                                                if (Loc != null)
                                                {
                                                    Pos2 = Loc.GetSpace().GetPosition();
                                                }
                                                else
                                                {
                                                    Pos2 = ModelData.Layout.FindVector(Pos[0].ID3);
                                                }
                                            }
                                            else
                                            {
                                                Loc = ModelData.Layout.FindLocation(Pos[0].ID2);

                                                if (Loc != null)
                                                {
                                                    Pos1 = Loc.GetSpace().GetPosition();
                                                }
                                                else
                                                {
                                                    Pos1 = ModelData.Layout.FindVector(Pos[0].ID2);
                                                }

                                                Loc = ModelData.Layout.FindLocation(Pos[0].ID3);

                                                if (Loc != null)
                                                {
                                                    Pos2 = Loc.GetSpace().GetPosition();
                                                }
                                                else
                                                {
                                                    Pos2 = ModelData.Layout.FindVector(Pos[0].ID3);
                                                }
                                            }

                                            double del_distance = Pos[0].Data;

                                            MineVehicle mv = ModelData.Vehicles.FindVehicle(SimVehicles[i].ID);

                                            double[] Pos3 = mv.GetPosition(Pos1, Pos2, del_distance);

                                            Coord = new double[3];

                                            for (int k = 0; k < Coord.Length; k++)
                                            {
                                                Coord[k] = ModelData.Settings.Convert2SmallDistanceFromMeters(Pos3[k]);
                                            }

                                            line += string.Format("{0}\t{1}\t{2}", Coord[0], Coord[1], Coord[2]);
                                        }
                                        catch (Exception ex)
                                        {
                                            Console.WriteLine(ex.Message);
                                            // On any failure the message goes to the console and
                                            // continue moves to the next field, so this field and
                                            // its tab separator are left out of the line.
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no position events the line is marked missing and is
                                    // dropped at the end of the round.
                                    missingData = true;
                                }
                                break;
                            }
                        default:
                            break;
                    }

                    // Fields other than those handled above add no text but still get their
                    // separator; no separator follows the last field.
                    if (j < lti.Config.LogFields.Count - 1)
                    {
                        line += "\t";
                    }
                }

                i++;

                // The round ends after the last vehicle, or after one round when SimVehicles is
                // null; every line not marked missing is appended with a newline.
                if (SimVehicles == null || i == SimVehicles.Count)
                {
                    finished = true;
                    line += "\n";
                    if (!missingData)
                    {
                        CollectedData += line;
                    }
                }
                else
                {
                    line += "\n";
                    if (!missingData)
                    {
                        CollectedData += line;
                    }
                    line = "";
                    missingData = false;
                }
            } while (lti.DoSeveralRounds && !finished);

            return CollectedData;
        }

        /// <summary>
        /// One pending log: due time in milliseconds, its configuration, its open writer and the
        /// two flags StartLogging derives from its fields.
        /// </summary>
        public class LogTimeInfo
        {
            public int NextTime;
            public LogConfiguration Config;
            public StreamWriter sw;
            public bool ShallAskSimulation;
            public bool DoSeveralRounds;

            public LogTimeInfo(int nextTime, LogConfiguration config)
            {
                NextTime = nextTime;
                Config = config;
            }
        }
    }
}//namespace MineSimulator
