using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.ActivityProperties
{
	/// <summary>
	/// The interval of an activity repeated every given number of rounds: the meter interval panel
	/// with rounds as its unit.
	/// </summary>
    public class ActivityRoundInterval : ActivityMeterInterval
    {
        public ActivityRoundInterval(Activity ga, DirtyDelegate dirtyCallback) : base(ga, dirtyCallback)
        {
            Controls["labelIntervalCaption2"].Text = "round";
        }
    }
}
