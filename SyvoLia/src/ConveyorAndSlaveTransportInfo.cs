/*
 * Holds small data types for conveyors, truck work locations and activity wait times. ConveyorInfo
 * keeps a start location id and looks the location up in the simulator layout when it is first
 * needed. SlaveTransportWorkLocList keeps a count of live trucks per mine area, which
 * UpdateAvailableSlaves rebuilds from the simulator's vehicle list.
 */
using System;
using System.Collections;


using SimCore;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
  public class ConveyorInfo
  {
    ConveyorStartLocation startLocation;
    public int LengthInMetersToEndLocation = 1;
    Guid StartLocationID = Guid.Empty;
    public ConveyorInfo(Guid locID, int lengthInMeters)
    {
      StartLocationID = locID;
      LengthInMetersToEndLocation = lengthInMeters;
    }
    /// <summary>
    /// The first read looks the id up in the current simulator layout and caches the result. A null
    /// result is not cached, so later reads look again. A location of another type makes the cast
    /// throw.
    /// </summary>
    public ConveyorStartLocation StartLocation 
    {
      get
      {
        if (startLocation != null)
          return startLocation;
        MineLayout layout = Simulator.Instance.Layout;
        startLocation = (ConveyorStartLocation) layout.FindLocation(StartLocationID);
        return startLocation;
      }
    }
  }
  public struct SlaveTransportWorkLocInfo
  {
    public MineLocation TheLocation;
    public int WantedSlaves;
    public SlaveTransportWorkLocInfo(MineLocation loc, int slaves)
    {
      TheLocation = loc;
      WantedSlaves = slaves;
    }
  }
  public class SlaveTransportWorkLocList : List<SlaveTransportWorkLocInfo>
  {
    public enum SlaveDistributionMode
    {
      Normal,
      Equal
    }
    /// <summary>
    /// Rebuilds SlavesPerArea from scratch and skips terminated trucks. A truck adds one to every
    /// area it may work in: truck A with areas 1 and 2, plus truck B with area 2, gives area 1 a
    /// count of 1 and area 2 a count of 2. Trucks with no area list are counted separately and are
    /// not stored in the table.
    /// </summary>
    public void UpdateAvailableSlaves()
    {
      SlavesPerArea.Clear();
      List<MineVehicle> vehicles = Simulator.Instance.Vehicles.FindVehicles(MineVehicle.VehicleTypeEnum.Truck).ConvertAll(p => p.TheVehicle);
      int noAreaSetSlaves = 0;
      for (int i = 0; i < vehicles.Count; i++)
      {
        if (vehicles[i].Terminated)
          continue;
        if (vehicles[i].AllowedMineAreas == null)
        {
          noAreaSetSlaves++;
        }
        else
        {
          for (int j = 0; j < vehicles[i].AllowedMineAreas.Length; j++)
          {
            if (SlavesPerArea.Contains(vehicles[i].AllowedMineAreas[j]))
            {
              // Hashtable values are boxed, so the count is unboxed before one is added.
              SlavesPerArea[vehicles[i].AllowedMineAreas[j]] = (int) SlavesPerArea[vehicles[i].AllowedMineAreas[j]] + 1;
            }
            else
            {
              SlavesPerArea.Add(vehicles[i].AllowedMineAreas[j], 1);
            }
          }
        }
      }
      if (noAreaSetSlaves > 0)
      {
        IDictionaryEnumerator enumerator = SlavesPerArea.GetEnumerator();
        while (enumerator.MoveNext())
        {
          DictionaryEntry entry = (DictionaryEntry) enumerator.Current;
        }
      }
    }
    Hashtable SlavesPerArea = new Hashtable();
    public SlaveTransportWorkLocList()
    {
    }
    public void AddLocation(MineLocation loc)
    {
      
    }
  }
  public struct ActivityWaitStatusEntity
  {
    public string Name;
    public double WaitTime;
    public ActivityWaitStatusEntity(String name, double waitTime)
    {
      Name = name;
      WaitTime = waitTime;
    }
  }
}
