/*
 * Bundles one lock entry that ties a vehicle process to a work location, with its lock type,
 * subtype and whether the lock is permanent.
 */
namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is used to pass more complicated structure to SQL providers...
	/// </summary>
	public class LockInfoLocationVehicle
	{
		public enum LockTypeEnum { Any, LockedWaiting4Resource, LockAndRemoved, Reserved, LockedToSpecificVehicle };
		public enum LockSubTypeEnum { Any, VehicleLength, LoadingAndTransportInIntersection, Priority, MasterLockAnySlave};
		public WorkLocationInfo LocInfo;
		public LockInfoLocationVehicle.LockTypeEnum LockType;
		public MineVehicleProcess TheVehicle;
		public LockSubTypeEnum LockSubType;
		public bool PermanentLock;
		public double TimeAtList = 1;

		public LockInfoLocationVehicle(LockInfoLocationVehicle.LockTypeEnum lockType, MineVehicleProcess veh, WorkLocationInfo locInfo, LockSubTypeEnum lockSubType, bool permanent)
		{
			LockType = lockType;
			LocInfo = locInfo;
			TheVehicle = veh;
			LockSubType = lockSubType;
			// Replaces the field's initial value of 1 with the simulation time at construction, so
			// TimeAtList records when this entry was made.
			TimeAtList = Simulator.Instance.CurrentSimulationTime;
			PermanentLock = permanent;
		}
	}
}
