/*
 * A list of RockProfileInfo with its own binary serialization: a version, the count under "rplC",
 * then each item under "rpl" plus its index. It adds a lookup by RockProfile reference and a sum
 * of the positive relative amounts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class RockProfileInfoList : List<RockProfileInfo>, ISerializable {

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("rplVersion", 1);

			info.AddValue("rplC", this.Count);
			for (int i = 0; i < Count; i++) {
				info.AddValue(string.Format("rpl{0}", i), this[i]);
			}
		}

		/// <summary>
		/// A missing version reads as 0, which has the same layout as version 1.
		/// </summary>
		protected RockProfileInfoList(SerializationInfo info, StreamingContext context) {
			int version = 0;
			try {
				version = info.GetInt32("rplVersion");
			}
			catch { }

			switch (version) {
				case 0:
				case 1:
					int count = info.GetInt32("rplC");
					RockProfileInfo rpi = null;
					for (int i = 0; i < count; i++) {
						rpi = (RockProfileInfo)info.GetValue(string.Format("rpl{0}",i), typeof(RockProfileInfo));
						Add(rpi);
					}
					break;
				default:
					throw new Exception("Not supported version for the rock profile info list class!");
			}
		}
		#endregion

		public RockProfileInfoList() {
		}

		/// <summary>
		/// A read-only indexer that hides the base one only when the static type is
		/// RockProfileInfoList.
		/// </summary>
		public new RockProfileInfo this[int index] {
			get {
				return (RockProfileInfo)base[index];
			}
		}

		/// <summary>
		/// The object casts force reference comparison, bypassing any overloaded ==. Returns null
		/// when no entry holds that instance.
		/// </summary>
		public RockProfileInfo FindRock(RockProfile rock) {
			int i = 0;
			for (i = 0; i < this.Count; i++) {
				if ((object)this[i].Rock == (object)rock) {
					break;
				}
			}
			if (i < this.Count) {
				return this[i];
			}
			else {
				return null;
			}
		}

		public int TotalRelativeAmount {
			get {
				int sum = 0;
				for (int i = 0; i < this.Count; i++) {
					if (this[i].RelativeAmount > 0) {
						sum += this[i].RelativeAmount;
					}
				}
				return sum;
			}
		}
	}
}
