/*
 * Pairs a period number with a double value, and is marked serializable with an empty constructor.
 */
using System;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class ValueInfo {
		public int Period;
		public double Value;

		public ValueInfo() { }

		public ValueInfo(int period, double val) {
			Period = period;
			Value = val;
		}
	}
}
