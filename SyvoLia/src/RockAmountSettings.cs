/*
 * Splits a total amount over rock types in one of two modes. In easy mode the 2×2 RockEasyAmounts
 * holds, for two rock types, a relative number in column 0 and a maximum capacity in column 1.
 * Otherwise each RockProfileInfoList entry holds a relative amount, a capacity and a rock profile.
 * Each getter branches on UseEasyRock, and a negative relative number marks a type as absent.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class RockAmountSettings : ISerializable {

		public bool UseEasyRock = true;
		public RockProfileInfoList RockAmounts = new RockProfileInfoList();
		/// <summary>
		/// Both rows default to relative number 0 and capacity -1.
		/// </summary>
		public int[,] RockEasyAmounts = new int[2, 2] { { 0, -1 }, { 0, -1 } };

		public RockAmountSettings() {
		}

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("rasVersion", 1);

			info.AddValue("rasUseEasy", UseEasyRock);
			info.AddValue("rasRockAm", this.RockAmounts);
			info.AddValue("rasRockEasyAm", this.RockEasyAmounts);
		}

		/// <summary>
		/// A missing "rasVersion" is treated as version 0. That layout used other entry names and a
		/// one-dimensional array of relative numbers, so both capacities are reset to -1.
		/// </summary>
		protected RockAmountSettings(SerializationInfo info, StreamingContext context) {
			int version = 0;
			try {
				version = info.GetInt32("rasVersion");
			}
			catch { }

			switch (version) {
				case 0:
					UseEasyRock = info.GetBoolean("UseEasyRock");
					RockAmounts = (RockProfileInfoList)info.GetValue("RockAmounts", typeof(RockProfileInfoList));
					int[] easyRock = (int[])info.GetValue("RockEasyAmounts", typeof(int[]));
					this.RockEasyAmounts[0, 0] = easyRock[0];
					this.RockEasyAmounts[0, 1] = -1;
					this.RockEasyAmounts[1, 0] = easyRock[1];
					this.RockEasyAmounts[1, 1] = -1;
					break;
				case 1:
					UseEasyRock = info.GetBoolean("rasUseEasy");
					RockAmounts = (RockProfileInfoList)info.GetValue("rasRockAm", typeof(RockProfileInfoList));
					object eeez = info.GetValue("rasRockEasyAm", typeof(object));
					this.RockEasyAmounts = (int[,])eeez;
					break;
				default:
					throw new Exception("Not supported version for the rock amount settings class!");
			}
		}
		#endregion

		public bool Verify(out string error) {
			error = "";
			if (error != "") {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gives the share of totalAmount for the rock index: easy numbers 3 and 1 with a total of
		/// 100 give 75 for index 0. A negative number returns -1. If every number is zero the
		/// result is 0/0, which is NaN.
		/// </summary>
		public double GetAmountOfRockType(int rockIndex, double totalAmount) {
			if (this.UseEasyRock) {
				if (this.RockEasyAmounts[rockIndex, 0] < 0) {
					return -1;
				}
				return totalAmount * this.RockEasyAmounts[rockIndex, 0] / (double)this.TotalRelativeAmount;
			}
			else {
				if (this.RockAmounts[rockIndex].RelativeAmount < 0) {
					return -1;
				}
				return totalAmount * this.RockAmounts[rockIndex].RelativeAmount / (double)this.TotalRelativeAmount;
			}
		}

		public RockInfo GetRockType(int rockIndex) {
			if (UseEasyRock) {
				// In easy mode the index itself is cast to RockTypeEnum and given the value 100.
				return new RockInfo((RockTypeEnum)rockIndex, 100);
			}
			else {
				RockProfile rp = this.RockAmounts[rockIndex].Rock;
				return new RockInfo(rp.Rocktype, rp.FillFactors, rp.SubType, 0) {Fragmentation = rp.Loadability};
			}
		}

		public double GetMaxCapacity(int rockIndex) {
			if (UseEasyRock) {
				return this.RockEasyAmounts[rockIndex,1];
			} else {
				return this.RockAmounts[rockIndex].MaximumCapacity;
			}
		}

		/// <summary>
		/// Any negative capacity is stored as -1.
		/// </summary>
		public void SetMaxCapacity(int rockIndex, int maxCapacityInKilos) {
			if (maxCapacityInKilos < 0) {
				maxCapacityInKilos = -1;
			}
			if (UseEasyRock) {
				this.RockEasyAmounts[rockIndex, 1] = maxCapacityInKilos;
			} else {
				this.RockAmounts[rockIndex].MaximumCapacity = maxCapacityInKilos;
			}
		}

		/// <summary>
		/// The underlying relative number for this rock index
		/// </summary>
		public int GetRelativeNumber(int rockIndex) {
			if (UseEasyRock) {
				return this.RockEasyAmounts[rockIndex, 0];
			}
			else {
				return RockAmounts[rockIndex].RelativeAmount;
			}
		}

		/// <summary>
		/// Compares only the mode and the list counts, not the amounts or capacities.
		/// </summary>
		public bool IsEqual(RockAmountSettings other) {
			if ((this.UseEasyRock == other.UseEasyRock)) {
				if ((this.RockAmounts == null && other.RockAmounts == null) || (this.RockAmounts != null && other.RockAmounts != null && this.RockAmounts.Count == other.RockAmounts.Count)) {
					//Capacity and peripheral use is not important if not counted for
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds only positive relative numbers, so absent (negative) types do not shrink the total.
		/// </summary>
		public int TotalRelativeAmount {
			get {
				if (this.UseEasyRock) {
					int omg = 0;
					if (this.RockEasyAmounts[0, 0] > 0) {
						omg += this.RockEasyAmounts[0, 0];
					}
					if (this.RockEasyAmounts[1, 0] > 0) {
						omg += this.RockEasyAmounts[1, 0];
					}
					return omg;
				} else {
					if (this.RockAmounts != null) {
						return this.RockAmounts.TotalRelativeAmount;
					}
					return 0;
				}
			}
		}
		/// <summary>
		/// Easy mode always reports two types. Otherwise this uses RockAmounts, which must not be
		/// null.
		/// </summary>
		public int NumberOfRockTypes {
			get {
				if (UseEasyRock) {
					return 2;// The number of elements for hard and soft rock
				} else {
					return RockAmounts.Count;
				}
			}
		}
	}
}
