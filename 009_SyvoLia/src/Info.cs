using System;

using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class Info : IOwnedDataSerializableAndRecreatable {
		public int Category;
		public int ID;
		public double Count;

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
			writer.WriteOptimized((short)1);

			writer.WriteOptimized(this.Category);
			writer.WriteOptimized(this.ID);
			writer.Write(this.Count);
		}

		void Deserialize(SerializationReader reader, object context) {
			// The version is read but ignored; the layout must stay Category, ID, then a raw
			// double Count.
			short version = reader.ReadOptimizedInt16();

			this.Category = reader.ReadOptimizedInt32();
			this.ID = reader.ReadOptimizedInt32();
			this.Count = reader.ReadDouble();
		}
		#endregion
	}
}
