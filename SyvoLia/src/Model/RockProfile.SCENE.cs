using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
  public partial class RockProfile
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RockProfile" /> class with an affection for each user defined activity.
    /// </summary>
    /// <param name="guid">Guid; a new one when empty</param>
    /// <param name="userActivities">User defined activities; may be null</param>
    public RockProfile(Guid guid, ActivityCycle userActivities)
      : this(-1)
    {
      if (guid != Guid.Empty)
        GUID = guid;
      if (userActivities != null)
      {
        List<AffectionInfo> affections = new List<AffectionInfo>(Affection);
        foreach (Activity act in userActivities.Activities)
          affections.Add(new AffectionInfo(ActivityTypeEnum.User, act.ActivityTypeID, 0));
        Affection = affections.ToArray();
      }
    }
  }
}
