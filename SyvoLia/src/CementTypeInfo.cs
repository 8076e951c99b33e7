/*
 * Stores a cement type's ID and fill speed; the constructor leaves the other two fields at 0.
 */
using System;
namespace SyvoLia.Baseclasses {
	[Serializable]
	public class CementTypeInfo {
		public int CementID = -1;
		public double FillSpeed = 1.0;
		public int Chans2Use;
		public int LitresPerMeter;

		public CementTypeInfo(int cementID, double fillSpeed) {
			CementID = cementID;
			FillSpeed = fillSpeed;
		}
	}
}
