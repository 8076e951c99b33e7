using System.Collections.Generic;
using System.IO;

namespace Extensions
{
	/// <summary>
	/// Times spent per mine area, written as a text file from the layout editor's debug keys.
	/// </summary>
	public static class MineAreaTimes
	{
		public static readonly Dictionary<string, double> Times = new Dictionary<string, double>();

		/// <summary>
		/// Writes one "area: time" line per area; false when not every line could be written.
		/// </summary>
		public static bool WriteFile(string fileName)
		{
			int written = 0;
			using (StreamWriter writer = new StreamWriter(fileName))
				foreach (KeyValuePair<string, double> time in Times)
				{
					writer.WriteLine("{0}: {1}", time.Key, time.Value);
					written++;
				}
			return written == Times.Count;
		}
	}
}
