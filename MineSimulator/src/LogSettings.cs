/*
 * Serializable logging settings: a base folder and a list of log configurations, each with an
 * interval, flags, a file name and an ordered list of fields. LogHandler opens one file per
 * enabled configuration and writes the fields in list order.
 */
using System;
using System.Collections.Generic;

namespace MineSimulator
{
    /// <summary>
    /// The vehicle log configurations of the program, kept in the user settings between runs.
    /// </summary>
    [Serializable]
    public class LogSettings
    {
        public bool Enable = true;
        /// <summary>
        /// Folder that every log file is written to; by default the user's Documents folder.
        /// </summary>
        public string BasePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public List<LogConfiguration> Configurations = new List<LogConfiguration>();
    }

    [Serializable]
    public class LogConfiguration
    {
        /// <summary>
        /// Milliseconds between writes, also used as the first due time.
        /// </summary>
        public int TimeBetweenLogging = 900;
        public bool TimeIsSimulationTime;
        public bool PrintCaptions = true;
        public bool Enable = true;
        public List<LogField> LogFields = new List<LogField>();
        public string Name;
        public Guid ID;
        public string Filename = "SyvoLiaLog";

        public LogConfiguration(Guid id)
        {
            // An empty Guid is replaced by a new one, so every configuration gets a non-empty ID.
            if (id == Guid.Empty)
            {
                ID = Guid.NewGuid();
            }
            else
            {
                ID = id;
            }
        }

        override public string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A data field that can be defined to a log handler to collect data
    /// </summary>
    [Serializable]
    public class LogField
    {
        /// <summary>
        /// LogHandler writes the four vehicle values once per vehicle, reads SimDate from the
        /// simulator and Date from the system clock.
        /// </summary>
        public enum LogFieldTypeEnum
        {
            Date = 0x0,
            SimDate = 0x1,
            VehiclePos = 0x2,
            VehicleName = 0x3,
            VehicleStatePrimary = 0x4,
            VehicleStateSecondary = 0x5
        }

        public LogFieldTypeEnum FieldType;

        public enum FormatTypeEnum { Normal = 0x0, LongDate = 0x1 }

        public FormatTypeEnum Format;

        public LogField(LogFieldTypeEnum type)
        {
            FieldType = type;
        }

        override public string ToString()
        {
            // Display name from the main form's resources, keyed by the enum name, e.g.
            // LogField_VehiclePos_Name.
            return MainForm.rm.GetString(String.Format("LogField_{0}_Name", FieldType));
        }
    }
}
