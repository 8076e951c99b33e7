using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A class with a function for cloning objects. 
	/// This is done by serializing the object to be cloned and then deserializing it into a new instance of the object. Thus a new objects is created with its values set.
	/// </summary>
	public class Cloner
	{	
		/// <summary>
		/// Clones an object by serializing it and deserializing it into a new instance. Thus a new objects is created with its values set.
		/// </summary>
		/// <param name="obj">The object to clone.</param>
		public static object Clone(object obj)
		{
			object cloneobj = null;
			MemoryStream stream = null;
			BinaryFormatter bf = new BinaryFormatter();
			
			try
			{				
				stream = new MemoryStream();
				// The object graph must be serializable; otherwise serialization throws.
				bf.Serialize(stream, obj);
				stream.Position = 0;
				// Rewinding to the start is needed before deserializing.
				cloneobj = bf.Deserialize(stream);
			
				stream.Close();
			}
			catch(Exception ex)
			{
				// On failure the error is only written to the console and null is returned, so
				// callers cannot tell a failed clone from a null input.
				if(stream != null && stream.CanRead)
					stream.Close();
				
				System.Console.WriteLine(ex.Message);
			}
			
			return cloneobj;
		}

		/// <summary>
		/// Serializes an object into bytes with the binary formatter.
		/// </summary>
		public static byte[] Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, obj);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Creates the object held in bytes written by Serialize.
		/// </summary>
		public static object Deserialize(byte[] data)
		{
			using (MemoryStream stream = new MemoryStream(data))
				return new BinaryFormatter { Binder = new SimBasics.OwnTypesDeserializationBinder() }.Deserialize(stream);
		}
	}
}
