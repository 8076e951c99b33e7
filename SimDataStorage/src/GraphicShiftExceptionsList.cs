using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using SimCore;

namespace SimDataStorage {
	/// <summary>
	/// This class contains the shift exceptions defined in the framework. One can either use this array to 
	/// store/extract the GraphicShiftException, or use the collected methods in class DataStorage.
	/// </summary>
	[Serializable]
	public class GraphicShiftExceptionsList : ArrayList {

		public GraphicShiftExceptionsList() : base() {}

		/// <summary>
		/// A helper method to find the shift exceptions with a given guid.
		/// </summary>
		/// <param name="guid">The Guid of the expected exception.</param>
		/// <returns>The matching shift exceptions. Returns null if no match is found.</returns>
		public GraphicShiftExceptions FindExceptions(Guid guid) {
			// Linear scan. When several entries share the GUID, the first one is returned.
			int n=0;
			while ((n<Count) && (this[n].GUID!=guid))
				n++;

			if (n<Count)
				return this[n];

			return null;
		}

		#region Cloning method
		/// <summary>
		/// This method creates an exact clone of the GraphicShiftExceptions and returns it.
		/// </summary>
		/// <returns>A clone of the list.</returns>
		public GraphicShiftExceptionsList Clone() {
			// Deep copy by a binary round trip, elements included. Returns null on failure, and
			// the message is only written to the console.
			GraphicShiftExceptionsList newList = null;
			MemoryStream serialStream = null;
			BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
				binFormatter.Serialize(serialStream, this);
				serialStream.Position = 0;
				newList = (GraphicShiftExceptionsList)binFormatter.Deserialize(serialStream);
				serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				Console.WriteLine(e.Message);
			}

			return newList;
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// This is to enable access to the elements in the collecion with the correct type.
		/// </summary>
		public new GraphicShiftExceptions this[int index] {
			// The cast throws InvalidCastException if another type was stored through the
			// inherited ArrayList members.
			get {return (GraphicShiftExceptions)base[index];}
		}
		#endregion
	}
}
