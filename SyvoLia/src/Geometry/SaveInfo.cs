/*
 * Plain holder for a save kind and a lower and high index.
 */
namespace PelviNor
{
	public class SaveInfo {
		public enum SaveTypeEnum { All, Sections, Locations, Settings };

		public SaveTypeEnum SaveType;
		public int LowerIndex;
		public int HighIndex;
	}
}
