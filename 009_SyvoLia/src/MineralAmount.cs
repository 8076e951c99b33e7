using System;

namespace SyvoLia {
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
