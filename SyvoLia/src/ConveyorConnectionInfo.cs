using System;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Class to define conveyor connection between conveyors.
  /// This includes reference to Start Location and the length.
  /// </summary>
  public class ConveyorConnectionInfo
  {
    ConveyorStartLocation startLocation;
    private Guid StartLocationID = Guid.Empty;
    /// <summary>
    /// Defaults to 1 meter, but the constructor overwrites it.
    /// </summary>
    public int LengthInMetersToEndLocation = 1;
    public ConveyorConnectionInfo(Guid locID, int lengthInMeters)
    {
      StartLocationID = locID;
      this.LengthInMetersToEndLocation = lengthInMeters;
    }
    public ConveyorStartLocation StartLocation
    {
      // Looked up in the layout on first use and cached. A null result is not cached, so the
      // lookup is retried later, and the cast throws if the location is not a conveyor start.
      get
      {
        if (startLocation != null)
        {
          return startLocation;
        }
        MineLayout ml = Simulator.Instance.Layout;
        startLocation = (ConveyorStartLocation)ml.FindLocation(StartLocationID);
        return startLocation;
      }
    }
  }
}
