using System;

using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class Info : IOwnedDataSerializableAndRecreatable {
		public int Category;
		public Guid ID;
		public double Count;
		/// <summary>
		/// A summed amount, e.g. time, beside the count.
		/// </summary>
		public double Value;

		public Info() { }

		public Info(int cat, Guid id) {
			Category = cat;
			ID = id;
		}

		#region IOwnedDataSerializable Members

		public void SerializeOwnedData(SerializationWriter writer, object context) {
			this.Serialize(writer, context);
		}

		public void DeserializeOwnedData(SerializationReader reader, object context) {
			this.Deserialize(reader, context);
		}

		void Serialize(SerializationWriter writer, object context) {
			writer.WriteOptimized((short)3);

			writer.WriteOptimized(this.Category);
			writer.Write(this.ID);
			writer.Write(this.Count);
			writer.Write(this.Value);
		}

		void Deserialize(SerializationReader reader, object context) {
			// Version 2 adds Value after Count; version 3 writes ID as a Guid.
			short version = reader.ReadOptimizedInt16();

			this.Category = reader.ReadOptimizedInt32();
			// Before version 3 a built-in activity's id was its category and a user type id an int (mapped as Activity.OldTypeID does).
			int oldID = version < 3 ? reader.ReadOptimizedInt32() : 0;
			this.ID = version < 3 ? (oldID > 0 && oldID != this.Category ? new Guid(oldID, 0, 0, new byte[8]) : Guid.Empty) : reader.ReadGuid();
			this.Count = reader.ReadDouble();
			if (version >= 2)
				this.Value = reader.ReadDouble();
		}
		#endregion
	}
}
