/*
 * Holds a mine area number plus info, current and data values; unset ones stay default.
 */
namespace SyvoLia.Baseclasses {
	public class AreaInfo {
		public int MineArea;
		public int Info;
		public int Current;
		public object Data;

		public AreaInfo(int area, int info) {
			MineArea = area;
			Info = info;
		}

		public AreaInfo(int area) {
			MineArea = area;
		}
	}
}
