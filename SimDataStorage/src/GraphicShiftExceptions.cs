using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage {
	/// <summary>
	/// This class manages a set of shift exceptions. A graphical exception contains a number of ShiftItems 
	/// when it's returned from the DataStorage class.
	/// </summary>
	[Serializable]
	public class GraphicShiftExceptions : ShiftScheduleExceptions, ISerializable {
		private string m_Name = "Shift exception";
		
		/// <summary>
		/// Subscribing to the static event keeps this instance referenced by the event. Only this
		/// constructor subscribes, so instances made by deserialization, clones included, get no
		/// list change notifications.
		/// </summary>
		public GraphicShiftExceptions(Guid g) : base(g) {
            DataStorage.ShiftScheduleListChangedEvent += new SimDataStorage.DataStorage.ShiftScheduleListChangedDelegate(DataStorage_ShiftScheduleListChangedEvent);
		}

		#region Serializing methods
		protected GraphicShiftExceptions(SerializationInfo info, StreamingContext context) : base(info, context) { 
			// GetInt32 throws when the key is absent, so streams without "gseVersion" are read as
			// version 0.
			int version = 0;
			try {
				version = info.GetInt32("gseVersion");
			}
			catch {}

			// Version 0 stored the name under "m_Name" and version 1 under "gseName". Any other
			// version is rejected.
			switch (version) {
				case 0:
					Name = info.GetString("m_Name");
					break;

				case 1:
					Name = info.GetString("gseName");
					break;

				default:
					throw new Exception("This serialization version isn't supported for graphic shift exception class!");
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
			// Must stay in step with case 1 of the deserializing constructor.
			info.AddValue("gseVersion", 1);
			info.AddValue("gseName", m_Name);
		}
		#endregion
		
		#region Cloning method
		/// <summary>
		/// Deep copy by a binary round trip. Returns null on failure, and the message is only
		/// written to the console.
		/// </summary>
		public GraphicShiftExceptions Clone() {
			GraphicShiftExceptions newExceptions = null;
			MemoryStream serialStream = null;
            BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
                binFormatter.Serialize(serialStream, this);
                serialStream.Position = 0;
                newExceptions = (GraphicShiftExceptions)binFormatter.Deserialize(serialStream);
                serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				System.Console.WriteLine(e.Message);
			}

			return newExceptions;
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// This method is used to remove all references to a specific shift in the shift exception class. This is 
		/// required when a shift is deleted.
		/// </summary>
		/// <param name="shift">The shift to remove from the shift exception class.</param>
		public void RemoveShift(GraphicShiftSchedule shift) {

			// An ID of -1 marks an item without a shift. A null shift argument throws
			// NullReferenceException.
			for (int i=0; i<Count; i++) {
				if (this[i].ShiftScheduleID == shift.ID) {
					this[i].ShiftScheduleID = -1;
					this[i].ShiftSchedule = null;
					this[i].Type = ShiftExceptionItem.ExceptionTypeEnum.NoShift;
				}
			}
		}		
		#endregion

		#region Properties
		/// <summary>
		/// The name of a shift exception.
		/// </summary>
		public string Name {
			get {return m_Name;}
			set { 
				if (!(CHelper.Instance.CheckString(value)))
					throw new Exception("Name of shift exception isn't correct. Enter a valid name!");

				m_Name = value;
			}
		}
		#endregion
		
		#region Event handling
		/// <summary>
		/// Event handling method for the shift schedule list changed event.
		/// </summary>
		/// <param name="list">The new shift schedule list.</param>
		private void DataStorage_ShiftScheduleListChangedEvent(GraphicShiftScheduleList list) {
			ShiftExceptionItem item = null;
			for (int i=0; i<Count; i++) {
				item = this[i];

				if (item.ShiftScheduleID >= 0) {
					int n=0;
					while ((n<list.Count) && (list[n].ID!=item.ShiftScheduleID))
						n++;

					// Only the ID is reset here. ShiftSchedule and Type keep their values, unlike
					// in RemoveShift.
					if (n>=list.Count) {
                        item.ShiftScheduleID = -1;
					}
				}
			}
		}
		#endregion
	}
}
