/*
 * Keeps Info entries keyed by a category and Guid pair, found by a linear scan. The counting and
 * value methods create an entry the first time a pair is used. Serialization writes version 1, the
 * entry count, and then each entry's own data.
 */
using System;
using System.Collections.Generic;

using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public partial class InfoList : IOwnedDataSerializableAndRecreatable {
		/// <summary>
		/// Holds at most one entry per pair as long as entries are added only through these
		/// methods.
		/// </summary>
		List<Info> List = new List<Info>();
		public int Period;

		public Info Find(int cat, Guid id) {
			int i = 0;
			for (i = 0; i < List.Count; i++) {
				if (List[i].Category == cat && List[i].ID == id) {
					break;
				}
			}
			if (i < List.Count) {
				return List[i];
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// A new entry starts with a count of 1.
		/// </summary>
		public Info AddCount(int cat, Guid id) {
			Info info = this.Find(cat, id);
			if (info == null) {
				info = new Info(cat, id);
				info.Count++;

				List.Add(info);
			}
			else {
				info.Count++;
			}
			return info;
		}

		/// <summary>
		/// A missing pair returns null and creates nothing. The count can go below zero.
		/// </summary>
		public Info DecCount(int cat, Guid id) {
			Info info = this.Find(cat, id);
			if (info != null) {
				info.Count--;
			}
			return info;
		}

		/// <summary>
		/// An addValue of zero or below changes nothing and returns null, even for an existing
		/// pair.
		/// </summary>
		public Info AddCount(int cat, Guid id, double addValue) {
			if (addValue > 0) {
				Info info = this.Find(cat, id);
				if (info == null) {
					info = new Info(cat, id);
					info.Count += addValue;

					List.Add(info);
				}
				else {
					info.Count += addValue;
				}
				return info;
			}
			return null;
		}

		/// <summary>
		/// Adds to the value of the pair, creating it (count 0) when missing.
		/// </summary>
		public Info AddValue(int cat, Guid id, double addValue) {
			// Unlike AddCount with an amount, any amount is added here, including negative ones.
			Info info = this.Find(cat, id);
			if (info == null) {
				info = new Info(cat, id);
				List.Add(info);
			}
			info.Value += addValue;
			return info;
		}

		public Info IncreaseCount(int cat, Guid id) {
			return this.AddCount(cat, id);
		}

		public void Clear() {
			List.Clear();
		}

		public int Count {
			get {
				return this.List.Count;
			}
		}

		public Info this[int index] {
			get {
				return this.List[index];
			}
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

			writer.WriteOptimized(this.List.Count);
			for (int i = 0; i < this.List.Count; i++) {
				this.List[i].SerializeOwnedData(writer, context);
			}
		}

		/// <summary>
		/// The version is read but not checked. Entries are appended to the current list, not
		/// replacing it.
		/// </summary>
		void Deserialize(SerializationReader reader, object context) {
			short version2 = reader.ReadOptimizedInt16();

			int count = reader.ReadOptimizedInt32();
			Info info = null;
			for (int i = 0; i < count; i++) {
				info = new Info();
				info.DeserializeOwnedData(reader, context);
				List.Add(info);
			}
		}
		#endregion
	}
}
