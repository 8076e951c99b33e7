using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SimDataStorage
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
	}
}
