/*
 * Holds one rock profile with its relative share, an amount and a capacity cap. Serialization
 * writes only the rock and the relative amount, so after reading, Amount is 0 and MaximumCapacity
 * is -1 from its initializer.
 */
using System;
using System.Runtime.Serialization;


namespace SyvoLia.Baseclasses {
	[Serializable]
	public class RockProfileInfo : ISerializable {
		public RockProfile Rock;
		public int RelativeAmount;
		public double Amount;
		/// <summary>
		/// RockAmountSettings.SetMaxCapacity stores any negative capacity here as -1.
		/// </summary>
		public long MaximumCapacity = -1;

		public RockProfileInfo() {
		}

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("rpVersion", 1);
			info.AddValue("Rock", this.Rock);
			info.AddValue("RelativeAmount", this.RelativeAmount);
		}

		protected RockProfileInfo(SerializationInfo info, StreamingContext context) {
			// A record without the version key makes GetInt32 throw; the empty catch leaves
			// version at 0. Version 0 has the same layout as version 1 and is read the same way.
			int version = 0;
			try {
				version = info.GetInt32("rpVersion");
			}
			catch { }

			switch (version) {
				case 0:
				case 1:
					this.Rock = (RockProfile)info.GetValue("Rock", typeof(RockProfile));
					this.RelativeAmount = info.GetInt32("RelativeAmount");
					break;
				default:
					throw new Exception("Not supported version for the rock profile info class!");
			}
		}
		#endregion

		public RockProfileInfo(RockProfile rp) {
			Rock = rp;
		}

		#region Overrides

		public override string ToString() {
			return Rock.Name;
		}
		#endregion

		#region Propeties
		public string Name {
			get {
				return Rock.Name;
			}
			set {
				Rock.Name = value;
			}
		}

		public int ID {
			get {
				return Rock.ID;
			}
		}
		#endregion

		/// <summary>
		/// Equal when rock type and subtype match, but the hash uses RelativeAmount and ID, so
		/// equal items can hash differently.
		/// </summary>
		public override bool Equals(object obj) {
			RockProfileInfo rp = (RockProfileInfo)obj;

			if ((Rock.Rocktype == rp.Rock.Rocktype) &&
				(Rock.SubType == rp.Rock.SubType)) {
				return true;
			}

			return false;
		}

		public override int GetHashCode() {
			return this.RelativeAmount ^ Rock.ID;
		}
	}
}
