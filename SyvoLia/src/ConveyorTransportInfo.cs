using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
  public class ConveyorTransportInfo
  {
    /// <summary>
    /// The rock being transported. 
    /// </summary>
    public RockInfo Rock;
    /// <summary>
    /// Time until rock is at the next step (drop or pick up).
    /// </summary>
    public double TimeUntilEndLocation;
    public ConveyorTransportInfo(RockInfo ri, int lengthInMeters, double speed)
    {
      this.Rock = ri;
      // This is integer meters divided by a double speed, so 100 m at 2 m/s gives 50.
      TimeUntilEndLocation = lengthInMeters / speed;
    }
  }
}
