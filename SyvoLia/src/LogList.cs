using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// One message a simulation logged; bound as a row of the log window (Time, Type, Message).
    /// </summary>
    public class LogEntry
    {
        internal double SimTime;

        public DateTime Time { get; internal set; }
        public MessageTypeEnum Type { get; private set; }
        public string Message { get; private set; }

        public LogEntry(double simTime, MessageTypeEnum type, string message)
        {
            SimTime = simTime;
            Type = type;
            Message = message;
        }
    }

    /// <summary>
    /// The log of one simulation; entries are dated from OriginDate plus their simulation minutes.
    /// </summary>
    public class LogList : List<LogEntry>
    {
        public DateTime OriginDate;

        public void AddEntry(LogEntry entry)
        {
            entry.Time = OriginDate.AddMinutes(entry.SimTime);
            Add(entry);
        }
    }
}
