using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
  public partial class FaceProfile
  {
    [OptionalField]
    private double height;

    /// <summary>
    /// Height in meters; profiles saved without one report area / width.
    /// </summary>
    public double Height
    {
      get { return height > 0 ? height : m_Area / width; }
      set
      {
        if (value <= 0)
          throw new Exception("The height of a face profile must be above 0!");
        height = value;
      }
    }
  }
}
