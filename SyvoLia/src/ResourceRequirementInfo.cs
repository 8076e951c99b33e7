/*
 * Holds one need for resources from one pool: the pool's GUID, the required and desired counts,
 * and a pool process that the constructor does not set.
 */
using System;

using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
	public class ResourceRequirementInfo {

		public ResourceRequirementInfo(ResourcePoolData pool, int count, int desired) {
			ResourcePoolGuid = pool.GUID;
			RequiredCount = count;
			DesiredCount = desired;
		}

		public Guid ResourcePoolGuid = Guid.Empty;
		public int RequiredCount = 1;
		public int DesiredCount;
		public ResourcePoolProcess ResourcePoolProc;
	}
}
