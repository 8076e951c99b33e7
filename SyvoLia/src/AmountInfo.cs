/*
 * Holds a period number with an amount array, kept as the same array reference.
 */
using System;
namespace SyvoLia.Baseclasses {
	[Serializable]
	public class AmountInfo {
		public int Period;
		public long[] Amount;

		public AmountInfo(int period, long[] amountInKilos) {
			Period = period;
			Amount = amountInKilos;
		}
	}
}
