namespace SyvoLia.Baseclasses {
	public class AreaInfo {
		public int MineArea;
		public int Info;
		public int Current;

		public AreaInfo(int area, int info) {
			MineArea = area;
			Info = info;
		}
	}
}
