/*
 * Finds the section joining two locations in either direction. The first match that has a Route is
 * returned at once; otherwise the shortest route-less match by Distance is returned, or null when
 * nothing matches.
 */
using System.Collections.Generic;


namespace SyvoLia.Baseclasses {
	public class SectionList : List<MineSection> {

		public MineSection FindSection(BaseLocation startLoc, BaseLocation endLoc) {
			MineSection ms = null;
			double minDist = double.MaxValue;
			MineSection minSection = null;
			for (int i = 0; i < Count; i++) {
				ms = this[i];
				if ((ms.StartLoc.ID == startLoc.ID && ms.EndLoc.ID == endLoc.ID) || (ms.StartLoc.ID == endLoc.ID && ms.EndLoc.ID == startLoc.ID)) {
					if (ms.Route == null) {
						if (ms.Distance < minDist) {
							minDist = ms.Distance;
							minSection = ms;
						}
					} else
						return ms;
				}
			}
			return minSection;
		}

	}
}
