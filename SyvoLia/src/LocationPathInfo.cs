/*
 * Pairs a mine location with a distance. Sorter orders by ascending distance and fits List.Sort
 * with a Comparison.
 */
using System;
namespace SyvoLia.Baseclasses {
	public class LocationPathInfo {
		public MineLocation TheLocation;
		public double Distance;

		public LocationPathInfo(MineLocation loc, double dist) {
			TheLocation = loc;
			Distance = dist;
		}

		public static int Sorter(LocationPathInfo l1, LocationPathInfo l2) {
			return l1.Distance.CompareTo(l2.Distance);
		}
	}
}
