using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SimCore
{
	/// <summary>
	/// This class adds functionality to clone objects.
	/// </summary>
	public class Cloner
	{
		/// <summary>
		/// Makes a deep copy through a binary serialization round trip; returns null on any
		/// failure, only logging the message.
		/// </summary>
		public static object Clone(object obj)
		{
			object objclone=null;
			MemoryStream ms=null;
			// this maybe throws an exception if the object isn't allowed to be serialized..
			BinaryFormatter b=new BinaryFormatter();
			try
			{
				ms=new MemoryStream();
				b.Serialize(ms,obj);
				ms.Position=0;
				objclone=b.Deserialize(ms);
				ms.Close();
			}
			catch(Exception ex)
			{	
				if(ms!=null && ms.CanRead)
					ms.Close();
				System.Console.WriteLine("Cloner:"+ex.Message);
			}
			return objclone;
		}
		public Cloner()
		{
		}
	}
}
