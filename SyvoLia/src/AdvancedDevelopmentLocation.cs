using System;
using System.Runtime.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Development location that uses advanced bolting activity.
  /// In this location activities must keep track of holes, even though
  /// the location doesn't really know if there are multiple activities
  /// requested (activity itself must know it).
  /// For example, bolting activity must keep track of bolts and holes!
  /// This location only knows the activity that is chosen at the
  /// beginning of the cycle (The activity that needs equipment).
  /// </summary>
  [Serializable]
  public class AdvancedDevelopmentLocation : DevelopmentLocation, ISerializable
  {
    /// <summary>
    /// Face drilling accepts only Small or Big. Normal is for the activity types that do not
    /// distinguish holes by bit size.
    /// </summary>
    public enum HoleTypeEnum
    {
      Normal = 0,
      Small = 1,
      Big = 2,
    }

    /// <summary>
    /// Takes the advanced section type so that the casts of ThisSection in this class hold.
    /// </summary>
    public AdvancedDevelopmentLocation(AdvancedDevelopmentSection sec)
      : base(sec, sec.StartInfo)
    {
    }

    #region ISerializable Members

    /// <summary>
    /// Saves this location to the given serialization info.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("ADLVersion", 1);
    }

    /// <summary>
    /// special constructor for deserialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected AdvancedDevelopmentLocation(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Unlike the section, an unknown version makes the load fail here.
      int version = info.GetInt32("ADLVersion");
      switch (version)
      {
        case 1:
          break;
        default:
          throw new Exception("Not supported version for the advanced development location class!");
      }
    }

    #endregion

    /// <summary>
    /// Requests an activity to begin
    /// </summary>
    /// <param name="preparation">Is this a preparation?</param>
    /// <param name="performerID">The performer of this activity, therefore the holder of the resource unit</param>
    public override void BeginActivity(bool preparation, Guid performerID, ActivityStatus actStat)
    {
      ((AdvancedDevelopmentSection)ThisSection).StatisticOnlyVehicleAtThisSection = performerID;
      // The performer is recorded before the base call. Every entry point (both BeginActivity
      // overloads and PerformActivity) does the same, so a second vehicle is noticed whichever
      // path it takes.
      base.BeginActivity(preparation, performerID, actStat);
    }

    /// <summary>
    /// Requests an activity to begin
    /// </summary>
    /// <param name="preparation">Is this a preparation?</param>
    /// <param name="performerID">The performer of this activity, therefore the holder of the resource unit</param>
    public void BeginActivity(bool preparation, Guid performerID, bool interuptable)
    {
      ((AdvancedDevelopmentSection)ThisSection).StatisticOnlyVehicleAtThisSection = performerID;
      base.BeginActivity(preparation, performerID, interuptable, currentActivityStatus);
    }

    /// <summary>
    /// The activity (already put to operation with the BeginActivity) stops
    /// for the time being, but continues in the future. For cyclic activities,
    /// this method can be ignored, but it is important for the prep&amp;followup-activities.
    /// 
    /// In additio to <see cref="DevelopmentLocation.PerformActivity"/> -method, this 
    /// method sets the StatisticOnlyVehicleAtThisSection for statistics file.
    /// </summary>
    /// <param name="p">The process, who requests this</param>
    /// <param name="time">The amount that must be used. Usually not needed in LHD.</param>
    /// <param name="performerID">The performer of this activity, therefore the holder of the resource unit</param>
    public override bool PerformActivity(CProcess p, double time, double totalTimeUntilCompleted, Guid performerID, bool canFinish)
    {
      ((AdvancedDevelopmentSection)ThisSection).StatisticOnlyVehicleAtThisSection = performerID;
      return base.PerformActivity(p, time, totalTimeUntilCompleted, performerID, canFinish);
    }

    #region Methods meant for advanced bolting activity 

    /// <summary>
    /// Adds a reservation (and tries to put to drilling activity if possible) for the given
    /// hole. If there isn't enough of bolts to do the installation, the hole won't
    /// be put to the activity.
    /// </summary>
    /// <param name="holeNumber"></param>
    public void ReserveHole(int holeNumber, int phase, double holeLength)
    {
      // Each hole method below forwards to the activity chosen for the current cycle step and
      // casts it by its type. Any other activity type throws, so these methods may only be called
      // while one of the five advanced activities is current.
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).ReserveHole(holeNumber, phase);
          break;
        case ActivityTypeEnum.Cablebolting:
          ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).ReserveHole(holeNumber, phase);
          break;
        case ActivityTypeEnum.Drilling:
          ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).ReserveHole(holeNumber, phase);
          break;
        case ActivityTypeEnum.LongHoleDrilling:
          ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).ReserveHole(holeNumber, phase);
          break;
        case ActivityTypeEnum.Grouting:
          ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).ReserveHole(holeNumber, phase);
          break;
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }

    /// <summary>
    /// Updates the reserved hole. If the given length is more than the length
    /// of the hole (set when reserving), an error is thrown.
    /// </summary>
    /// <param name="holeNumber"></param>
    /// <param name="lengthDone">The actual distance drilled from the start of the hole.</param>
    public void UpdateHole(int holeNumber, int phase, double lengthDone)
    {
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).UpdateHole(holeNumber, phase, lengthDone);
          break;
        case ActivityTypeEnum.Cablebolting:
          ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).UpdateHole(holeNumber, phase, lengthDone);
          break;
        case ActivityTypeEnum.Drilling:
          ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).UpdateHole(holeNumber, phase, lengthDone);
          break;
        case ActivityTypeEnum.LongHoleDrilling:
          ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).UpdateHole(holeNumber, phase, lengthDone);
          break;
        case ActivityTypeEnum.Grouting:
          ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).UpdateHole(holeNumber, phase, lengthDone);
          break;
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }

    /// <summary>
    /// The hole done. This releases the bolts so that they can
    /// be used for the next installation.
    /// The reservation isn't removed or put to hole done!
    /// </summary>
    /// <param name="holeNumber"></param>
    public void HoleDone(int holeNumber)
    {
      // The hole counter is raised only after the activity accepted the hole. An unsupported type
      // throws before any count is made.
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).HoleDone(holeNumber);
          break;
        case ActivityTypeEnum.Cablebolting:
          ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).HoleDone(holeNumber);
          break;
        case ActivityTypeEnum.Drilling:
          ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).HoleDone(holeNumber);
          break;
        case ActivityTypeEnum.LongHoleDrilling:
          ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).HoleDone(holeNumber);
          break;
        case ActivityTypeEnum.Grouting:
          ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).HoleDone(holeNumber);
          break;
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }

      ((AdvancedDevelopmentSection)this.ThisSection).statisticTotalHolesDone++;
    }

    /// <summary>
    /// Returns the length of the given hole.
    /// This must be called after reserving the hole, since the length is 
    /// only assigned when the hole is reserved.
    /// </summary>
    /// <returns></returns>
    public double GetHoleLength(int holeNumber)
    {
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          return ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).GetHoleLength(holeNumber);
        case ActivityTypeEnum.Cablebolting:
          return ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).GetHoleLength(holeNumber);
        case ActivityTypeEnum.Drilling:
          // Face drilling is capped by what remains of the section. Example: a hole of 4.0 with
          // 98.5 done out of 100 returns 1.5.
          double length = ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).GetHoleLength(holeNumber);
          //if the distance left (section distance minus done) is less than the length,
          //return the distance left.
          if (length > this.mThisSection.ProductionDistance - this.mThisSection.ProductionLengthDone)
            length = this.mThisSection.ProductionDistance - this.mThisSection.ProductionLengthDone;
          return length;
        case ActivityTypeEnum.LongHoleDrilling:
          return ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).GetHoleLength(holeNumber);
        case ActivityTypeEnum.Grouting:
          return ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).GetHoleLength(holeNumber);
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }



    /// <summary>
    /// Removes the reservation for the given hole.
    /// </summary>
    public void ReleaseHole(int holeNumber)
    {
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).ReleaseHole(holeNumber);
          break;
        case ActivityTypeEnum.Cablebolting:
          ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).ReleaseHole(holeNumber);
          break;
        case ActivityTypeEnum.Drilling:
          ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).ReleaseHole(holeNumber);
          break;
        case ActivityTypeEnum.LongHoleDrilling:
          ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).ReleaseHole(holeNumber);
          break;
        case ActivityTypeEnum.Grouting:
          ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).ReleaseHole(holeNumber);
          break;
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }

    public double GetHoleLengthDone(int holeNumber)
    {
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          // Bolting does not track partial hole length, so 0 is reported.
          return 0;
        case ActivityTypeEnum.Cablebolting:
          return ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).GetHoleLengthDone(holeNumber);
        case ActivityTypeEnum.Drilling:
          return ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).GetHoleLengthDone(holeNumber);
        case ActivityTypeEnum.LongHoleDrilling:
          return ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).GetHoleLengthDone(holeNumber);
        case ActivityTypeEnum.Grouting:
          return ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).GetHoleLengthDone(holeNumber);
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }


    public int GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum holeType)
    {
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          return ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).DrillbitID;
        case ActivityTypeEnum.Cablebolting:
          return ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).DrillbitID;
        case ActivityTypeEnum.Drilling:
          // For face drilling the bit depends on the hole size. A Normal hole gets -1, meaning no
          // bit.
          if (holeType == AdvancedDevelopmentLocation.HoleTypeEnum.Small)
            return ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).SmallDrillbitID;
          if (holeType == AdvancedDevelopmentLocation.HoleTypeEnum.Big)
            return ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).BigDrillbitID;
          return -1;
        case ActivityTypeEnum.LongHoleDrilling:
          return ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).DrillbitID;
        case ActivityTypeEnum.Grouting:
          return ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).DrillbitID;
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }


    /// <summary>
    /// Returns the next hole that is available. If there isn't any available -1 must be returned.
    /// </summary>
    /// <returns>The number of the next available hole or -1 if no hole available.</returns>
    public int GetNextHoleNumber(HoleTypeEnum holeType, int[] allowedPhases, int maxPatterns, out int phase, out HoleTypeEnum type)
    {
      // The out values get defaults first, because only face drilling sets the hole type and
      // several branches leave the phase to the callee.
      phase = 0;
      type = HoleTypeEnum.Normal;

      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          return ((AdvancedBoltActivity)this.currentActivityStatus.TheActivity).GetNextHoleNumber(out phase);
        case ActivityTypeEnum.Cablebolting:
          return ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).GetNextHoleNumber(allowedPhases, maxPatterns, out phase);
        case ActivityTypeEnum.Drilling:
          bool isBigBitHole = false;
          int holenum = 0;

          if (holeType == HoleTypeEnum.Small)
            holenum = ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).GetNextHoleNumber(false, out phase, out isBigBitHole);
          else if (holeType == HoleTypeEnum.Big)
            holenum = ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).GetNextHoleNumber(true, out phase, out isBigBitHole);
          else throw new Exception("Normal hole type isn't supported for face drilling!");

          // The reported type follows what the drill activity actually returned, which may differ
          // from the size that was asked for.
          if (isBigBitHole)
            type = HoleTypeEnum.Big;
          else
            type = HoleTypeEnum.Small;
          return holenum;
        case ActivityTypeEnum.LongHoleDrilling:
          return ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).GetNextHoleNumber(maxPatterns,out phase);
        case ActivityTypeEnum.Grouting:
          return ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).GetNextHoleNumber(out phase);
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }

    public void SetHoleLengthDone(int holeNumber, double length)
    {
      // Rounded to two decimals so that lengths built up from many floating-point steps compare
      // cleanly with stored hole lengths.
      length = Math.Round(length, 2);
      switch (this.currentActivityStatus.TheActivity.Type)
      {
        case ActivityTypeEnum.Bolting:
          // Bolting holes are finished only through HoleDone.
          throw new Exception("Cannot set the hole length done for bolting!\nThe hole should be marked done instead!");
        case ActivityTypeEnum.Cablebolting:
          ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).SetHoleLengthDone(holeNumber, length);
          break;
        case ActivityTypeEnum.Drilling:
          ((AdvancedDrillActivity)this.currentActivityStatus.TheActivity).SetHoleLengthDone(holeNumber, length);
          break;
        case ActivityTypeEnum.LongHoleDrilling:
          ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).SetHoleLengthDone(holeNumber, length);
          break;
        case ActivityTypeEnum.Grouting:
          ((AdvancedGroutingActivity)this.currentActivityStatus.TheActivity).SetHoleLengthDone(holeNumber, length);
          break;
        default:
          throw new Exception("The activity isn't supported at an advanced development location to work with!");
      }
    }

    /// <summary>
    /// Adds the given amount to the material statistics list for the given id
    /// </summary>
    /// <param name="materialID"></param>
    /// <param name="amount"></param>
    public void AddMaterialUsed(int materialID, double amount, MaterialInfo.MaterialType type)
    {
      MaterialStatisticsList materialStats = ((AdvancedDevelopmentSection)this.ThisSection).StatisticMaterial;
      // Material statistics are found by id and created on first use with the given type. The type
      // passed on later calls for the same id is ignored.
      MaterialStatistics material = materialStats.FindMaterialStatistics(materialID);
      if (material == null)
      {
        material = new MaterialStatistics(materialID, type);
        materialStats.Add(material);
      }
      material.AmountUsed += amount;
    }

    public void AddProducedAmount(long amountInKilos, RockTypeEnum rockType)
    {
        // rockType is used as an index into the per-rock-type kilo array, so its value must lie
        // within that array.
        this.ThisSection.StatisticCurrentProducedKilos[(int)rockType] += amountInKilos;
    }

    internal DrillPattern GetDrillPattern()
    {
        switch (this.currentActivityStatus.TheActivity.Type)
        {
            case ActivityTypeEnum.Bolting:
                // Only cable bolting and long-hole drilling have a drill pattern. Bolting,
                // drilling and grouting return null.
                return null;
            case ActivityTypeEnum.Cablebolting:
                return ((AdvancedCableBoltActivity)this.currentActivityStatus.TheActivity).DrillPattern;
            case ActivityTypeEnum.Drilling:
                return null;
            case ActivityTypeEnum.LongHoleDrilling:
                return ((AdvancedLongHoleActivity)this.currentActivityStatus.TheActivity).DrillPattern;
            case ActivityTypeEnum.Grouting:
                return null;
            default:
                throw new Exception("The activity isn't supported at an advanced development location to work with!");
        }
    }
    #endregion

    /// <summary>
    /// Resets this location for a new round of simulation.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
    }

    public double CurrentDRM
    {
      get { return ((AdvancedDevelopmentSection)this.ThisSection).StatisticCurrentDRM; }
      set 
      {
        // Rounding happens here, so every advance stored through the location carries two
        // decimals.
        value = Math.Round(value, 2);
        ((AdvancedDevelopmentSection)this.ThisSection).StatisticCurrentDRM = value; 
      }
    }

    internal override ActivityStatus CurrentActivityStatus
    {
      get
      {
        return base.CurrentActivityStatus;
      }
      set
      {
        // The base status is set first, because the cases below read the new activity back through
        // CurrentActivityStatus.
        base.CurrentActivityStatus = value;

        if (value == null) return;
        // Update defaults
        double current_length = ThisSection.ProductionLengthDone;
        double advance = 0.0;

        ActivityStatus status;

        // With easy settings off, the advance for this step comes from the preceding drilling when
        // the cycle has one. Otherwise it comes from the activity's own length setting, or from
        // its fallback when that length is 0.
        switch (value.TheActivity.Type)
        {
          case ActivityTypeEnum.Bolting:
            // bolter changes when preceded by drill
            if (!((AdvancedBoltActivity)CurrentActivityStatus.TheActivity).UseEasySettings)
            {
              status = this.ActivityCycleStatus.FindActivity(ActivityTypeEnum.Drilling);

              if (status != null)
                advance = status.CurrentDrillLengthWithoutVehicle;
              else
              {
                // No bolting after drilling -> use independent settings.
                if (((AdvancedBoltActivity)CurrentActivityStatus.TheActivity).DefaultAdvanceDistance > 0.0)
                  advance = ((AdvancedBoltActivity)CurrentActivityStatus.TheActivity).DefaultAdvanceDistance;
                else
                  advance = ((AdvancedBoltActivity)CurrentActivityStatus.TheActivity).RoundLength;

                // The fallback advance is stored on the status only when there is no drilling.
                // After drilling, the status keeps its own information.
                value.Information = advance;
              }

              // The cycle status and the section always get the same default advance.
              this.ActivityCycleStatus.DefaultAdvanceLength = ThisSection.DefaultAdvanceLength = advance;
            }
            break;
            // cablebolter changes when preceded by drill
          case ActivityTypeEnum.Cablebolting:
            if (!((AdvancedCableBoltActivity)CurrentActivityStatus.TheActivity).UseEasySettings)
            {
              status = this.ActivityCycleStatus.FindActivity(ActivityTypeEnum.Drilling);

              if (status != null)
                advance = status.CurrentDrillLengthWithoutVehicle;
              else
              {
                if (((AdvancedCableBoltActivity)currentActivityStatus.TheActivity).LengthPerDrillsite > 0.0)
                  advance = ((AdvancedCableBoltActivity)currentActivityStatus.TheActivity).LengthPerDrillsite;
                else
                  advance = ((AdvancedCableBoltActivity)currentActivityStatus.TheActivity).RepeatPatternDistance;

                value.Information = advance;
              }
              this.ActivityCycleStatus.DefaultAdvanceLength = ThisSection.DefaultAdvanceLength = advance;
            }
            break;
          // Long hole drilling changes when preceded by transfer 
          case ActivityTypeEnum.LongHoleDrilling:
            if (!((AdvancedLongHoleActivity)CurrentActivityStatus.TheActivity).UseEasySettings)
            {
              if (((AdvancedLongHoleActivity)currentActivityStatus.TheActivity).LengthPerDrillsite > 0.0)
                advance = ((AdvancedLongHoleActivity)currentActivityStatus.TheActivity).LengthPerDrillsite;
              else
                advance = ((AdvancedLongHoleActivity)currentActivityStatus.TheActivity).Burden;

              this.ActivityCycleStatus.DefaultAdvanceLength = ThisSection.DefaultAdvanceLength = advance;
              value.Information = advance;
            }
            break;
            // Grouting changes when preceded by drill
          case ActivityTypeEnum.Grouting:
            if (!((AdvancedGroutingActivity)CurrentActivityStatus.TheActivity).UseEasySettings)
            {
              status = this.ActivityCycleStatus.FindActivity(ActivityTypeEnum.Drilling);

              if (status != null) 
                advance = status.CurrentDrillLengthWithoutVehicle;
              else
              {

                if (((AdvancedGroutingActivity)currentActivityStatus.TheActivity).LengthPerSetup > 0.0)
                  advance = ((AdvancedGroutingActivity)currentActivityStatus.TheActivity).LengthPerSetup;
                else
                  advance = ((AdvancedGroutingActivity)currentActivityStatus.TheActivity).HoleLength;

                // Unlike bolting and cable bolting, grouting sets the default advance only when
                // there is no drilling. After drilling, the defaults are left as they were.
                this.ActivityCycleStatus.DefaultAdvanceLength = ThisSection.DefaultAdvanceLength = advance;
                value.Information = advance;
              }
            }
            break;
          case ActivityTypeEnum.Drilling:
            //advance remains zero
            break;
          // This is not a primary development activity.
          case ActivityTypeEnum.FaceScaling:
            //advance remains zero
            break;
        }

        //If the advance distance is zero (default == 0) AND the execution is vehicle-specific,
        //the activity advance length MUST be set before the execution (BeginActivity) of the activity.
        // 
        //This means that for example with normal bolting, the bolting mustn't be activity0. 
        //Then the distance in the bolt activity is changed between calls BEFORE the section is started!
        if (advance > 0.0)
        {
          // The advance is clipped to the section end. Example: 96 done, an advance of 5 and a
          // distance of 100 give 4, so the target total becomes 100.
          if (current_length + advance > ThisSection.ProductionDistance)
            advance = ThisSection.ProductionDistance - current_length;

          switch (value.TheActivity.Type)
          {
            // The drilling activity doesn't have the total distance.
            case ActivityTypeEnum.Drilling:
              break;
            case ActivityTypeEnum.Bolting:
              ((AdvancedBoltActivity)currentActivityStatus.TheActivity).TotalLength = current_length + advance;
              break;
            case ActivityTypeEnum.Cablebolting:
              ((AdvancedCableBoltActivity)currentActivityStatus.TheActivity).TotalLength = current_length + advance;
              break;
            case ActivityTypeEnum.LongHoleDrilling:
              ((AdvancedLongHoleActivity)currentActivityStatus.TheActivity).TotalLength = current_length + advance;
              break;
            case ActivityTypeEnum.Grouting:
              ((AdvancedGroutingActivity)currentActivityStatus.TheActivity).TotalRounds += 1;
              break;
            default:
              throw new Exception("The activity isn't supported at an advanced development location to work with!");

          }
        }
      }
    }
  }
}
