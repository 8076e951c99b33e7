/*
 * Plain serializable record pairing an area number with availability settings.
 */
namespace SyvoLia.Baseclasses
{
	[System.Serializable]
	public class AreaAvailability
	{
		public int Area;
		public int Availability = 100;
		public int MTBFSeconds = 51600;

		public AreaAvailability()
		{
		}
	}
}
