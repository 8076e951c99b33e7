/*
 * Names the sources an availability figure can be drawn from.
 */
namespace SimCore
{
	public enum AvailabilitySourceEnum 
	{
		Tonnes,
		Time,
		AddonEquipmentTonnes,
		None,
		TonnageBasedFailures,
		Ready,
		ProgramAvailableInClock,
		Clock,
		All,
		TimeBasedFailures,
		Available,
		/// <summary>
		/// An alias that shares the value of Tonnes, so the two compare equal.
		/// </summary>
		Tonnage = Tonnes
	};
}
