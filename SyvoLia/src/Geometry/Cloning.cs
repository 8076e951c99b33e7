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

		private static MemoryStream stream;

		/// <summary>
		/// Opens a stream that AddObject writes to in order; CloseStream hands back its bytes.
		/// </summary>
		public static void OpenStream()
		{
			stream = new MemoryStream();
		}

		/// <summary>
		/// Opens stored bytes that Next reads back in the order they were added.
		/// </summary>
		public static void OpenStream(byte[] data)
		{
			stream = new MemoryStream(data);
		}

		public static void AddObject(object item)
		{
			new BinaryFormatter().Serialize(stream, item);
		}

		public static object Next()
		{
			return new BinaryFormatter().Deserialize(stream);
		}

		public static byte[] CloseStream()
		{
			byte[] data = stream.ToArray();
			stream.Dispose();
			stream = null;
			return data;
		}
	}
}
