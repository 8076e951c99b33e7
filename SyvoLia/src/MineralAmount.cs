/*
 * Holds an amount of one mineral, identified by its Guid, and can be serialized.
 */
using System;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class MineralAmount {
		public Guid MineralID;
		public double Amount;

		public MineralAmount(Guid mineralID, double amount) {
			MineralID = mineralID;
			Amount = amount;
		}
	}
}
