using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// List of destinations, sorted by the distance of the section leading to them.
  /// </summary>
  public class SortedDestinations : List<DestinationInfo>
  {
    /// <summary>
    /// Inserts the destination before the first one with an equal or longer distance.
    /// A destination without a section is added to the end.
    /// </summary>
    /// <param name="dest"></param>
    /// <param name="sec"></param>
    public void InsertSorted(MineLocation dest, MineSection sec)
    {
      // A destination without a section has no distance, so it goes to the end and is never
      // compared with the others.
      if (ReferenceEquals(sec, null))
      {
        this.Add(new DestinationInfo(dest, RockTypeEnum.Unknown, 0, 0));
        return;
      }

      int index = 0;
      // A strict less-than places a new entry before existing entries with an equal distance, so
      // among ties the newest comes first.
      while (index < this.Count && this[index].Distance < sec.Distance)
        index++;

      this.Insert(index, new DestinationInfo(dest, sec.Distance, RockTypeEnum.Unknown, 0, DestinationInfo.StateEnum.NotTested));
    }

    /// <summary>
    /// Returns the index of the given location in this list or -1 if it isn't found.
    /// </summary>
    /// <param name="loc"></param>
    /// <returns></returns>
    public int ContainsDestinationIndex(MineLocation loc)
    {
      try
      {
        int index = 0;
        // Linear scan by destination id. With duplicate ids the first match is returned.
        while (index < this.Count && this[index].Destination.ID != loc.ID)
          index++;

        if (index < this.Count)
          return index;
        return -1;
      }
      catch (Exception)
      {
        Console.WriteLine("jkghkj");
        throw;
      }
    }
  }
}
