using System;
using System.Collections.Generic;
using SimCore;
using SimBasics;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// A "development" section without recursive sections, but with activities.
  /// An "advanced" development section would be one that has a ThisMine with possible locations
  /// that have activities that require deciding a next section (like from 
  /// headingface -> developsection -> loader -> development section).
  /// The profile depends on the profile of the section - overburden (bottom profile).
  /// If the advanced section has activities to do, these activities must be requested from 
  /// these locations (even when the next section is decided at the end of a previous section).
  ///	
  /// Nov 2011 - added statistics for advanced development section.
  /// </summary>
  /// 
  [Serializable]
  public class AdvancedDevelopmentSection : DevelopmentSectionData, I3DObject, ISerializable
  {
    /// <summary>
    /// Per-material amounts used at this section. Bolts are looked up by material type when a
    /// statistics period closes, so bolting has to report its usage here for the bolt counts per
    /// period to be non-zero.
    /// </summary>
    public MaterialStatisticsList StatisticMaterial = new MaterialStatisticsList();
    /// <summary>
    /// Advance for the period in progress. It is rounded to two decimals when set through the
    /// location and moved into the per-period list by NewStatisticsPeriod.
    /// </summary>
    public double StatisticCurrentDRM = 0.0;
    public int StatisticTotalPatternsDone = 0;

    private List<double> statisticDRMPerPeriod = new List<double>();
    /// <summary>
    /// Internal so the location can increment it once for each finished hole. It is cleared by reset
    /// but not by NewStatisticsPeriod, so it counts holes over a whole simulation round.
    /// </summary>
    internal int statisticTotalHolesDone = 0;
    /// <summary>
    /// Bolts per period, worked out as differences of the cumulative bolt amount. Entry i belongs
    /// to the same period as entry i of the advance list.
    /// </summary>
    private List<int> statisticBoltsPerPeriod = new List<int>();

    /// <summary>
    /// Amount of bolts used up to the previous statistics period.
    /// </summary>
    private int boltsUsed = 0;

    /// <summary>
    /// vehicle ID that did all the activities at this section.
    /// MoreThanOneVehicle - more than one vehicle ID.
    /// Guid.Empty - nothing done yet
    /// other - single vehicle performed all activities at this section
    /// </summary>
    private Guid statisticOnlyVehicleAtThisSection = Guid.Empty;

    /// <summary>
    /// The value of StatisticOnlyVehicleAtThisSection once a second vehicle has worked here.
    /// </summary>
    public static readonly Guid MoreThanOneVehicle = new Guid(-1, -1, -1, 255, 255, 255, 255, 255, 255, 255, 255);


    /// <summary>
    /// The rod ID for this section. Supports only rods that are movable.
    /// If this isn't set, no rod movement is done at the section.
    /// </summary>
    public int RodID = -1;

    /// <summary>
    /// Index of the activity that decides how long the advance can be before we need
    /// to decide and send a vehicle to the next section.
    /// By default (-1) we're only interested in the loader activity.
    /// </summary>
    public int Index4ActivityThatDecidesAdvanceLength = -1; 


    /// <summary>
    /// The section data, end locations and length are passed straight to the base section. The type is set to
    /// Development here, and the face profile is turned off so that a subclass building its
    /// location can switch it on.
    /// </summary>
    public AdvancedDevelopmentSection(SectionData sectionData, BaseLocation loc1, BaseLocation loc2, double length)
      : base(sectionData, loc1, loc2, length)
    {
      this.type = SectionTypeEnum.Development;
      this.MustUseFaceProfile = false;
    }


    #region ISerializable Members

    /// <summary>
    /// Saves this object to the given serialization info.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Version 2 added the per-period advance and bolt lists. The deserializing constructor still
      // reads version 1 data, which has neither list.
      info.AddValue("AdvDevsecVersion", 2);
      info.AddValue("AdvSecRodID", RodID);
      // Statistics are written only when output saving is on. The reading side checks the same
      // flag, so a file saved with output data needs that flag on again when it is loaded, or the
      // keys are skipped.
      if (SaveOutputData)
      {
        info.AddValue("AdvDevsecStatDRM", statisticDRMPerPeriod);
        info.AddValue("AdvDevsecOnly1Veh", statisticOnlyVehicleAtThisSection);
        info.AddValue("AdvDevsecStatMaterial", StatisticMaterial);
        info.AddValue("AdvDevsecStatTotalHoles", statisticTotalHolesDone);
        info.AddValue("AdsStatPatterns", StatisticTotalPatternsDone);
        info.AddValue("AdsStatBolts", statisticBoltsPerPeriod);
      }
    }

    /// <summary>
    /// Constructor for deserializing this object
    /// </summary>
    protected AdvancedDevelopmentSection(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      int version = info.GetInt32("AdvDevsecVersion");
      // An unknown version is ignored silently. The fields then keep their initial values instead
      // of failing the load.
      switch (version)
      {
        case 1:
          this.RodID = info.GetInt32("AdvSecRodID");
          // Version 1 carries no advance or bolt lists. Both stay empty, so the total advance
          // computed from them is zero for such data.
          if (SaveOutputData)
          {
            statisticOnlyVehicleAtThisSection = (Guid)info.GetValue("AdvDevsecOnly1Veh", typeof(Guid));
            this.StatisticMaterial = (MaterialStatisticsList)info.GetValue("AdvDevsecStatMaterial", typeof(MaterialStatisticsList));
            statisticTotalHolesDone = info.GetInt32("AdvDevsecStatTotalHoles");
            this.StatisticTotalPatternsDone = info.GetInt32("AdsStatPatterns");
          }
          break;
        case 2:
          this.RodID = info.GetInt32("AdvSecRodID");
          if (SaveOutputData)
          {
            statisticDRMPerPeriod = (List<double>)info.GetValue("AdvDevsecStatDRM", typeof(List<double>));
            statisticOnlyVehicleAtThisSection = (Guid)info.GetValue("AdvDevsecOnly1Veh", typeof(Guid));
            this.StatisticMaterial = (MaterialStatisticsList)info.GetValue("AdvDevsecStatMaterial", typeof(MaterialStatisticsList));
            statisticTotalHolesDone = info.GetInt32("AdvDevsecStatTotalHoles");
            this.StatisticTotalPatternsDone = info.GetInt32("AdsStatPatterns");
            statisticBoltsPerPeriod = (List<int>)info.GetValue("AdsStatBolts", typeof(List<int>));
          }
          break;
        default:
          break;
      }
    }

    #endregion

    /// <summary>
    /// Resets this object for a new round of simulation.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      statisticOnlyVehicleAtThisSection = Guid.Empty;
      // The advance list is replaced rather than cleared. A caller still holding the list returned
      // by StatisticDRMPerPeriod keeps the old values, whereas the bolt list below is cleared in
      // place.
      statisticDRMPerPeriod = new List<double>();
      this.StatisticCurrentDRM = 0.0;
      this.StatisticMaterial.Clear();
      this.StatisticTotalPatternsDone = 0;
      statisticTotalHolesDone = 0;
      this.statisticBoltsPerPeriod.Clear();
      // This must restart together with the bolt list. Otherwise the first period after a reset
      // would subtract bolts counted in the previous run.
      boltsUsed = 0;
    }

    /// <summary>
    /// Saves the current statistical data to be kept until the simulation is reset.
    /// </summary>
    public override void CollectStatistics()
    {
      base.CollectStatistics();
      // Each period closes by appending the running advance and zeroing it. Period i is therefore
      // index i in the list.
      this.statisticDRMPerPeriod.Add(this.StatisticCurrentDRM);
      this.StatisticCurrentDRM = 0.0;

      // Only the first entry of the bolt-type lookup is used. Example: cumulative use of 120 with
      // 80 already counted gives 40 for this period, and the baseline becomes 120.
      MaterialStatisticsList stats = this.StatisticMaterial.FindMaterialStatistics(MaterialInfo.MaterialType.Bolt);
      if (stats != null)
      {
        // The cast truncates fractional amounts, so 40.7 bolts counts as 40.
        this.statisticBoltsPerPeriod.Add((int)(stats[0].AmountUsed - boltsUsed));
        boltsUsed = (int)stats[0].AmountUsed;
      }
      else this.statisticBoltsPerPeriod.Add(0);
    }


    /// <summary>
    /// A method to be able to override this method in special cases.
    /// For example, we want to produce a faceProfile - we take this into 
    /// account in the AdvancedProductionSection when creating a location
    /// this way, if we create a location in the constructor, it overrides
    /// this method here and not the one in the AdvancedProductionSection
    /// like we want it to be.
    /// </summary>
    /// <returns></returns>
    protected override DevelopmentLocation CreateDevelopmentLocation()
    {
      // Every location this section builds is an advanced location. The location methods cast
      // ThisSection back to this class, which relies on that pairing.
      return new AdvancedDevelopmentLocation(this);
    }



    /// <summary>
    /// New activity status creator with defined defaultAdvanceIndex.
    /// </summary>
    /// <returns></returns>
    protected override ActivityCycleStatus CreateActivityStatus(bool testDevelopmentMode)
    {
      // The cycle starts from the start info's activity index, or from 0 when there is no start
      // info. The index of the activity that decides the advance length goes along, and -1 leaves
      // that choice to the status.
      return new ActivityCycleStatus(this.Cycle, (StartInfo != null ? StartInfo.ActivityIndex : 0), 
        this.Index4ActivityThatDecidesAdvanceLength, this.LoadingTransportLockMode);
    }

    /// <summary>
    /// The DRM list. Index of the List indicates the statistics period.
    /// </summary>
    public List<double> StatisticDRMPerPeriod
    {
      get { return statisticDRMPerPeriod; }
    }

    /// <summary>
    /// vehicle ID that did all the activities at this section.
    /// MoreThanOneVehicle - more than one vehicle ID.
    /// Guid.Empty - nothing done yet
    /// other - single vehicle performed all activities at this section
    /// </summary>
    public Guid StatisticOnlyVehicleAtThisSection
    {
      get { return statisticOnlyVehicleAtThisSection; }
      set
      {
        //don't allow empty ids.
        if (value == Guid.Empty) return;
        // State machine: Guid.Empty means nothing is recorded yet, another id is the single vehicle
        // so far, and MoreThanOneVehicle means mixed and stays so until reset. Empty ids are ignored so
        // they cannot push the state back.
        //nothing done yet
        if (statisticOnlyVehicleAtThisSection == Guid.Empty)
          statisticOnlyVehicleAtThisSection = value;
        //a new vehicle ID; more than one vehicle ID already stays
        else if (statisticOnlyVehicleAtThisSection != value)
          statisticOnlyVehicleAtThisSection = MoreThanOneVehicle;
      }
    }

    /// <summary>
    /// Properties for the data for an advanced development section in output file
    /// </summary>
    public int StatisticTotalHolesDone
    {
      get { return statisticTotalHolesDone; }
    }

    /// <summary>
    /// The sum of the closed periods only. The advance of the period still running is left out
    /// until NewStatisticsPeriod moves it into the list.
    /// </summary>
    public double StatisticTotalDRM
    {
      get
      {
        double res = 0;
        for (int i = 0; i < statisticDRMPerPeriod.Count; i++)
          res += statisticDRMPerPeriod[i];
        return res;
      }
    }

    /// <summary>
    /// The bolts amounts list. Index of the List indicates the statistics period.
    /// </summary>
    public List<int> StatisticBoltsPerPeriod
    {
      get { return statisticBoltsPerPeriod; }
    }
  }
}
