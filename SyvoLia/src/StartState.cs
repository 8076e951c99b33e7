using System.Collections.Generic;
using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	/// <summary>
	/// Position to resume a simulation from. All-zero fields count as no start point.
	/// </summary>
	[System.Serializable]
	public class StartState : IOwnedDataSerializable {
		public int ActivityCycleIndex;
		public int Round;
		public int ActivityIndex;
		public short ActivityProgress;
		public double LastDrilledLength;
		/// <summary>
		/// Whether a face with an activity in progress is worked before faces without progress.
		/// </summary>
		public bool ContinueWithActivityInProgress;
		/// <summary>
		/// Rock lying at the location when the run starts.
		/// </summary>
		public List<RockInfo> RockAtStart;
		/// <summary>
		/// Time left of the activity in progress, in seconds.
		/// </summary>
		public double TimeLeftForActivity;
		/// <summary>
		/// The activity cycle status saved with ActivityCycleStatus.SaveState, loaded again when the face is created.
		/// </summary>
		public byte[] ActivityStatusData;

		public bool IsEmpty {
			get {
				return this.ActivityCycleIndex == 0 && this.Round == 0 && this.ActivityIndex == 0 && this.ActivityProgress == 0 && this.LastDrilledLength == 0;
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
			// The write order must match Deserialize. An unknown version leaves every
			// field unchanged.
			writer.WriteOptimized((short)2);

			writer.WriteOptimized(this.ActivityCycleIndex);
			writer.WriteOptimized(this.Round);
			writer.WriteOptimized(this.ActivityIndex);
			writer.WriteOptimized(this.ActivityProgress);
			writer.Write(this.LastDrilledLength);
			writer.Write(this.ContinueWithActivityInProgress);
			writer.WriteObject(this.RockAtStart);
		}

		void Deserialize(SerializationReader reader, object context) {
			short version = reader.ReadOptimizedInt16();
			switch (version) {
				case 1:
				case 2:
					this.ActivityCycleIndex = reader.ReadOptimizedInt32();
					this.Round = reader.ReadOptimizedInt32();
					this.ActivityIndex = reader.ReadOptimizedInt32();
					this.ActivityProgress = reader.ReadOptimizedInt16();
					this.LastDrilledLength = reader.ReadDouble();
					if (version == 2) {
						this.ContinueWithActivityInProgress = reader.ReadBoolean();
						this.RockAtStart = (List<RockInfo>)reader.ReadObject();
					}
					break;
			}
		}
		#endregion
	}
}
