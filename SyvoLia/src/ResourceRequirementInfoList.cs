using System.Collections.Generic;
using System.Linq;


namespace SyvoLia.Baseclasses {
	public class ResourceRequirementInfoList : List<ResourceRequirementInfo> {

		/// <summary>
		/// Reservation runs in two passes. A trial pass (last argument true) checks that enough
		/// units exist, then a second pass reserves for real. A single pool can top up from its
		/// extra pool.
		/// </summary>
		public bool ReserveResources(Baseclasses.Activity act, IResourceUser resourceUser, bool useDirectly) {
			int required = 0; // Total number of required resources
			int reserved = 0; // Number of resources reserved per iteration

			ResourcePoolProcess proc = this[0].ResourcePoolProc;
			if (Count == 1) {
				// Reads the result as the count still missing; zero means the trial succeeded.
				required = this[0].ResourcePoolProc.PoolStatus.ReserveResource(act, resourceUser, this[0].RequiredCount, this[0].DesiredCount, useDirectly, true);
				if (required > 0 && proc.ExtraPoolStatus != null) {
					reserved = proc.ExtraPoolStatus.ReserveResource(act, resourceUser, 0, required, useDirectly, true);
					// This line reduces to required = reserved.
					required -= (required - reserved);
				}
				if (required == 0) {
					required = proc.PoolStatus.ReserveResource(act, resourceUser, this[0].RequiredCount, this[0].DesiredCount, useDirectly, false);
					if (required > 0 && proc.ExtraPoolStatus != null)
						proc.ExtraPoolStatus.ReserveResource(act, resourceUser, 0, required, useDirectly, false);
					return true;
				}
			} else { // The number of resource pools is more than one and we need an algorithm to give each pool their desired count... 
				bool ret = true;
				for (int i = 0; i < Count && ret != false; ++i) {
					reserved = this[i].ResourcePoolProc.PoolStatus.ReserveResource(act, resourceUser, this[i].RequiredCount, this[i].DesiredCount + required, useDirectly, true);
					if (reserved > this[i].DesiredCount)
						ret = false;
					required -= (required - reserved);
				}
				if (required > 0) { // Allocate rest of desired resources without concern to means priority...
					for (int i = 0; i < Count && required > 0; ++i) {
						reserved = this[i].ResourcePoolProc.PoolStatus.ReserveResource(act, resourceUser, 0, required, useDirectly, true);
						required -= (required - reserved);
					}
				}
				if (required > 0) { // Allocate rest of desired resources through the extras(!) without concern to means priority...
					for (int i = 0; i < Count && required > 0; ++i) {
						if (this[i].ResourcePoolProc.ExtraPoolStatus != null) {
							reserved = this[i].ResourcePoolProc.ExtraPoolStatus.ReserveResource(act, resourceUser, 0, required, useDirectly, true);
							required -= (required - reserved);
						}
					}
				}
				if (required > 0)
					ret = false;
				if (ret) {
					required = 0; // Allocate at least the required number of resources
					for (int i = 0; i < Count; ++i) {
						reserved = this[i].ResourcePoolProc.PoolStatus.ReserveResource(act, resourceUser, this[i].RequiredCount, this[i].DesiredCount, useDirectly, false);
						required -= (required - reserved);
					}
					if (required > 0) { // Allocate rest of desired resources without concern to means priority...
						for (int i = 0; i < Count && required > 0; ++i) {
							reserved = this[i].ResourcePoolProc.PoolStatus.ReserveResource(act, resourceUser, 0, required, useDirectly, false);
							required -= (required - reserved);
						}
					}
					if (required > 0) { // Allocate rest of desired resources through the extras(!) without concern to means priority...
						for (int i = 0; i < Count && required > 0; ++i) {
							if (this[i].ResourcePoolProc.ExtraPoolStatus != null) {
								reserved = this[i].ResourcePoolProc.ExtraPoolStatus.ReserveResource(act, resourceUser, 0, required, useDirectly, false);
								required -= (required - reserved);
							}
						}
					}
				} else
					return false;

				return ret;
			}
			return false;
		}

		/// <summary>
		/// Releases all resources, also those on extra pools.
		/// </summary>
		/// <param name="resourceUser"></param>
		/// <param name="useLater"></param>
		public bool ReleaseResources(IResourceUser resourceUser, bool useLater, bool releaseReservedOnly) {
			int index;
			bool restarted = false;
			for (index = 0; index < Count; index += 1) {
				// Every pool releases with the reserved-only setting as given.
				if (this[index].ResourcePoolProc.PoolStatus.ReleaseResource(resourceUser, useLater, releaseReservedOnly)) {
					restarted = true;
					this[index].ResourcePoolProc.ReActivate();
				}
				if (this[index].ResourcePoolProc.ExtraPoolStatus != null) {
					if (this[index].ResourcePoolProc.ExtraPoolStatus.ReleaseResource(resourceUser, useLater, releaseReservedOnly)) {
						restarted = true;
						this[index].ResourcePoolProc.ExtraPoolProcess.ReActivate();
					}
				}
			}
			// Users waiting are notified only when units are truly freed, not just set aside for
			// later resumption.
			if (restarted && !useLater) {
				for (index = 0; index < Count; index += 1) {
					if (this[index].ResourcePoolProc.AnyAvailable)
						this[index].ResourcePoolProc.CheckAttachedUsers();
				}
			}
			// The result is always false. The restart outcome is only used inside this method.
			return false;
		}

		/// <summary>
		/// Books each pool's required count, then covers any shortfall from the extra pools. It
		/// returns false if the shortfall stays, and units already booked are not undone here.
		/// </summary>
		public bool CheckAndBookResources(Baseclasses.Activity act, IResourceUser resourceUser) {
			int required = 0; // Total number of required resources
			int booked = 0; // Number of resources booked per iteration

			ResourcePoolProcess proc = this[0].ResourcePoolProc;
			// This algorithm assumes it understands what extra pools are and the priorities between different 
			// "first processes" (or whatever it would be called).
			// Then it finds required amount from that process, not considering desireds. When this process is done
			// go back to the list of inputs and allocate from the extra pool (if any) attached to the first process.
			// Then allocate from the next process etc. Then start allocating from the extra pools...
			// NOTE: This does not allocate all things to the extra pool, but first from the "process n" then maybe
			// from the extra pool. The order is broken but still allocating as much as possible from each pool.
			// This algorithm might be very inefficient at times (consider a process X, that lends 1 resource to pool B and 10 free
			// resources, and pool B lending 10 resources to process A). To solve the function-call issue we are setting
			// a "lent resource" count that matches the allocated amount. Then subtracting one from the lendcount, or releasing the
			// user through the extrapool if not needed can credit the lent amount of the other process instead of requiring a new
			// search. It's such a bookkeeping mess. Sigh


			bool ret = true;
			for (int i = 0; i < Count && ret != false; ++i) {
				required += this[i].RequiredCount;
				booked = this[i].ResourcePoolProc.PoolStatus.CheckAndBookAvailableResources(act, resourceUser, this[i].RequiredCount);
				required -= booked;
			}
			if (required > 0) { // Allocate rest of required resources through the extras(!) without concern to means priority...
				for (int i = 0; i < Count && required > 0; ++i) {
					if (this[i].ResourcePoolProc.ExtraPoolStatus != null) {
						booked = this[i].ResourcePoolProc.ExtraPoolStatus.CheckAndBookAvailableResources(act, resourceUser, required);
						required -= booked;
					}
				}
			}
			if (required > 0)
				ret = false;

			return ret;
		}

	}
}
