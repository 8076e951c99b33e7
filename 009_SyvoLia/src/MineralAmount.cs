using System;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class MineralAmount {
		public int MineralID;
		public double Amount;

		public MineralAmount(int mineralID, double amount) {
			MineralID = mineralID;
			Amount = amount;
		}
	}
}
