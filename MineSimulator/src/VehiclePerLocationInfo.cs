using System.Drawing;

namespace MineSimulator
{
  /// <summary>
  /// Pairs one vehicle with one location; neither ID is checked, so any int values are kept.
  /// </summary>
  public class VehiclePerLocationInfo
  {
    /// <summary>
    /// Машина
    /// </summary>
    public int VehicleID;

    /// <summary>
    /// Точка декларирования порожняка
    /// </summary>
    public int LocationID;

    /// <summary>
    /// Not set by the constructor, so it stays default(Color), which is Color.Empty, until
    /// assigned.
    /// </summary>
    public Color UsedColor;

    public VehiclePerLocationInfo(int vehID, int locID)
    {
      this.VehicleID = vehID;
      this.LocationID = locID;
    }
  }
}
