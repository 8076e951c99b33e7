using System;

using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class Info : IOwnedDataSerializableAndRecreatable {
		public int Category;
		public int ID;
		public double Count;
		/// <summary>
		/// A summed amount, e.g. time, beside the count.
		/// </summary>
		public double Value;

		public Info() { }

		public Info(int cat, int id) {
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
			writer.WriteOptimized((short)2);

			writer.WriteOptimized(this.Category);
			writer.WriteOptimized(this.ID);
			writer.Write(this.Count);
			writer.Write(this.Value);
		}

		void Deserialize(SerializationReader reader, object context) {
			// Version 2 adds Value after Count.
			short version = reader.ReadOptimizedInt16();

			this.Category = reader.ReadOptimizedInt32();
			this.ID = reader.ReadOptimizedInt32();
			this.Count = reader.ReadDouble();
			if (version >= 2)
				this.Value = reader.ReadDouble();
		}
		#endregion
	}
}
