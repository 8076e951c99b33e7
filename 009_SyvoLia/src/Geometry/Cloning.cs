using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Deep copies of serializable objects.
	/// </summary>
	public static class Cloning
	{
		/// <summary>
		/// A deep copy made by writing the object with the binary formatter and reading it back.
		/// </summary>
		public static object BinaryClone(object source)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return formatter.Deserialize(stream);
			}
		}
	}
}
