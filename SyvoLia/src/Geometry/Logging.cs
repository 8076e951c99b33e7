/*
 * Static flags gate two outputs: WriteLine prints to the console, and WriteLog appends each
 * message as a line to log.txt beside the running assembly, clearing that file on first use.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is responsible for logging and debugging.
	/// </summary>
	public class Logging
	{
		private static bool console_enabled, file_enabled;
		static public string myLog = null;

		public static void EnableConsole(bool enable) {
			console_enabled = enable;
		}

		public static void EnableFile(bool enable) {
			file_enabled = enable;
		}

		public static void WriteLine(string message) {
			if(console_enabled)
				Console.WriteLine(message);
		}

		public static void WriteLog(string message, 
			EventLogEntryType type) 
		{
			if(file_enabled) {
				StreamWriter oStreamWriter = null;
				try {
					// With no path set yet, builds it and deletes any existing file, so the log
					// starts empty.
					if(myLog == null) {
						string exeFilePath = 
							Assembly.GetExecutingAssembly().Location;
						myLog = Path.GetDirectoryName(exeFilePath);
						myLog += "\\log.txt";
						File.Delete(myLog);
					}
					if(myLog != null) {
						oStreamWriter = new StreamWriter(myLog, true);
						oStreamWriter.WriteLine(message);
						oStreamWriter.Close();
					}
				} catch(Exception) {
					if(oStreamWriter != null) oStreamWriter.Close();
					// Resetting the path after any failure makes the next call rebuild it and
					// delete the file again.
					myLog = null;
				}
			}
		}
	}
}
