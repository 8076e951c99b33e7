using System;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public struct ValueInfo {
		public int Period;
		public double Value;

		public ValueInfo(int period, double val) {
			Period = period;
			Value = val;
		}
	}
}
