/*
 * Models a workshop location that only goes through startup. It waits until the layout allows it
 * and its dependent objects are done, releases itself, runs its start delay, marks itself free and
 * terminates its process. Travel times to it are summed per simulation period in
 * StatisticsTravelTimeToLoc, with one entry per period.
 */
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	public class WorkshopLocation : MineLocation
	{
		public List<ValueInfo> StatisticsTravelTimeToLoc;

		public WorkshopLocation(LocationData locationData)
			: base(LocationTypeEnum.WorkShop, locationData, false)
		{
		}

		public override void Body()
		{
			InitLocation();

			InternalMode = InternalModeEnum.NotAvail;

			AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
			while (!AvailableInLayout)
				olLogic.Wait(this);

			if (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Location))
				olLogic.Wait(this);
			State = LocationStateEnum.Released;

			CheckAndPerformStartDelay();

			InternalMode = InternalModeEnum.Free;
			State = LocationStateEnum.Released;

			terminate();
		}

		/// <summary>
		/// Adds time to the current period's entry and creates the list on first use. Example: 12
		/// and then 8 in one period give 20.
		/// </summary>
		public void AddTravelTime(double time)
		{
			ValueInfo value = null;

			if (StatisticsTravelTimeToLoc == null)
			{
				StatisticsTravelTimeToLoc = new List<ValueInfo>();
			}
			else
				value = this.StatisticsTravelTimeToLoc.Find(v => v.Period == Simulator.Instance.CurrentPeriod);

			if (value == null)
			{
				value = new ValueInfo(Simulator.Instance.CurrentPeriod, time);
				this.StatisticsTravelTimeToLoc.Add(value);
			}
			else
				value.Value += time;

		}
	}
}
