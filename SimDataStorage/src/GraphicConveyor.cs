/*
 * Defines the layout-side objects for conveyors, silos and meeting points. Each one writes itself
 * with versioned ISerializable keys and builds a simulation location through CreateSimLocation. A
 * conveyor is a start or an end: a start points to its end by ID, and an end finds its starts by
 * scanning the layout, then passes their lengths, its speed, its transfer target and an optional
 * cloned shift schedule to a ConveyorEndLocation. A silo holds a loading-and-transport activity,
 * its starting stock and an empty-speed limit, and it also reads and writes a row in the loading
 * bay table. A meeting location carries only base data plus its position height.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

using C1.Win.C1FlexGrid;
using log4net;

using SyvoLia.Baseclasses;

using PelviNor;

namespace SimDataStorage
{
	/// <summary>
	/// Contains conveyor parameters, which depends on model for each incidence.
	/// </summary>
	[Serializable]
	public class GraphicConveyorInfo
	{
		/// <summary>
		/// Integer distance from a start location to its end. GetAssignedStartLocations fills it by
		/// truncating LengthToEndLocationInMeters, so 99.7 becomes 99.
		/// </summary>
		public int									LengthInMeter;
		/// <summary>
		/// The start conveyor location that this entry describes.
		/// </summary>
		public GraphicConveyorLocation				Location;
		public GraphicConveyorInfo(GraphicConveyorLocation loc, int lengthInMeter)
		{
			Location = loc;
			LengthInMeter = lengthInMeter;
		}
	}
	/// <summary>
	/// Contains top transfer info, which depends on model for each incidence.
	/// </summary>
	[Serializable]
	public class GraphicTransferPassInfo
	{
		public GraphicTopTransferPass				Location;
		public GraphicTransferPassInfo(GraphicTopTransferPass loc)
		{
			Location = loc;
		}
	}

	/// <summary>
	/// Implements graphic represenation of a conveyor location.
	/// </summary>
	[Serializable()]
	public class GraphicConveyorLocation : BaseGraphicLocation, System.Runtime.Serialization.ISerializable
	{
    /// <summary>
    /// Role of a conveyor location. It is never assigned directly here; the EndLocationID and
    /// TransferToLocationID setters change it.
    /// </summary>
    public enum ModeEnum
    {
      None = 0,
      StartLocation = 1,
      EndLocation = 2
    }

    /// <summary>
    /// CreateSimLocation, Verify and CopyStatisticsFromSimLocation all branch on this. With None,
    /// CreateSimLocation builds nothing and returns whatever SimLocation already held.
    /// </summary>
    public ModeEnum LocationMode;
    /// <summary>
    /// These three lists are copied from the simulated conveyor by CopyStatisticsFromSimLocation.
    /// They are serialized only while GraphicLayout.SaveOutputData is set.
    /// </summary>
    public List<ValueInfo> StatisticsStopTime;
    /// <summary>
    /// Passed on only when this is an end location.
    /// </summary>
    public int MaxWaitTimeForVehicles;
    public List<ValueInfo> StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
    public List<ValueInfo> StatisticsPeriodicAverageVehicleWaitTime;
    /// <summary>
    /// Sent to the simulation only for end locations. Start locations ignore it.
    /// </summary>
    public double SpeedInMetersPerSecond = 10.0;
    /// <summary>
    /// Used when this is a start location: GetAssignedStartLocations reports it, truncated to int,
    /// to the end location that gathers it.
    /// </summary>
    public double LengthToEndLocationInMeters =100.0;

    /// <summary>
    /// -1 means no end location is bound. Verify demands a value of 0 or more in start mode, and
    /// ObjectRemoved resets it to -1 when the target is deleted.
    /// </summary>
    private int endLocationID = -1;
    /// <summary>
    /// -1 means no transfer target. Verify demands one in end mode, and ObjectRemoved resets it to
    /// -1 when the target is deleted.
    /// </summary>
    private int transferToLocationID = -1;
    /// <summary>
    /// Guid.Empty means no schedule. Only the end-location branch of CreateSimLocation reads it.
    /// </summary>
    private Guid shiftScheduleGUID = Guid.Empty;

		public GraphicConveyorLocation():
        base(LocationTypeEnum.Conveyor)
		{
			LocationSpecificType = LocationEnum.Conveyor;
			//grafisk resurs för schaktöppningen vid botten av en Kranbana
      GraphicResource = "SimDataStorage.Resources.Raise_bottom.dxf";
      AllowedRockTypeToRecieve[(int)RockTypeEnum.Void0] = false;
		}
		/// <summary>
		/// De-serializes SimulationObject-object.
		/// </summary>
    protected GraphicConveyorLocation(SerializationInfo info, StreamingContext context)
      : base(info, context)
		{
			LocationSpecificType = LocationEnum.Conveyor;
			// Only version 1 is accepted. Any other number throws, so a new layout of keys needs a
			// new case here.
			int version = info.GetInt32("gCLVer");
			switch (version)
			{
				case 1:
          LocationMode = (ModeEnum)info.GetValue("gCLM", typeof(ModeEnum));
					endLocationID = info.GetInt32("gCLEL");
					transferToLocationID = info.GetInt32("gCLTL");
					SpeedInMetersPerSecond = info.GetDouble("gCLSp");
					LengthToEndLocationInMeters = info.GetDouble("gCLLTEL");
					// GetValue and GetInt32 throw when a key is absent. Because everything below
					// sits in one block, a missing grSS also skips the wait time and statistics,
					// which then keep their defaults.
					try
					{
            ShiftScheduleGUID = (Guid)info.GetValue("grSS", typeof(Guid));
            MaxWaitTimeForVehicles = info.GetInt32("grMWT");
            // This must match the flag at the time the stream was written. If the flag is set now
            // but the lists were not saved, the throw is swallowed and the lists stay null.
            if (GraphicLayout.SaveOutputData)
            {
              StatisticsStopTime = (List<ValueInfo>)info.GetValue("gCLSST", typeof(List<ValueInfo>));
              StatisticsPeriodicMaxVehicleWaitTimeInSeconds = (List<ValueInfo>)info.GetValue("gCLSMWT", typeof(List<ValueInfo>));
              StatisticsPeriodicAverageVehicleWaitTime = (List<ValueInfo>)info.GetValue("gCLSAWT", typeof(List<ValueInfo>));
            }
          }
					catch
					{}
					break;
				default:
					throw new Exception("Not supported version for graphic conveyor location class!");
			}
		}
		/// <summary>
		/// Serialize SimulationObject-object.
		/// </summary>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The keys written here must be the same ones the deserializing constructor reads for
			// version 1, and they go in after the base class data.
			base.GetObjectData(info, context);
			info.AddValue("gCLVer", 1);	//version
      info.AddValue("gCLM", LocationMode);
      info.AddValue("gCLEL", endLocationID);
			info.AddValue("gCLTL", transferToLocationID);
			info.AddValue("gCLSp", SpeedInMetersPerSecond);
			info.AddValue("gCLLTEL", LengthToEndLocationInMeters);
			info.AddValue("grSS", shiftScheduleGUID);
			info.AddValue("grMWT", MaxWaitTimeForVehicles);
      if (GraphicLayout.SaveOutputData)
      {
        info.AddValue("gCLSST", StatisticsStopTime);
        info.AddValue("gCLSMWT", StatisticsPeriodicMaxVehicleWaitTimeInSeconds);
        info.AddValue("gCLSAWT", StatisticsPeriodicAverageVehicleWaitTime);
      }
    }
		/// <summary>
		/// Create the simulation location..
		/// </summary>
		/// <returns>The simulation location.</returns>
		public override BaseLocation CreateSimLocation()
		{
			// Only the two bound modes create a new simulation object.
			switch(LocationMode)
			{
				case ModeEnum.EndLocation:
					ConveyorEndLocation loc = new ConveyorEndLocation();
			    loc.MaximumCapacity = MaximumCapacityKilo;
					SetSimLocationProperties(loc);
					// Passing null makes the lookup use the layout held by DataStorage.Instance.
					List<GraphicConveyorInfo> gConveyorInfo = GetAssignedStartLocations(null);
					ConveyorInfo toAdd = null;
					for(int i=0;i<gConveyorInfo.Count;i++)
					{
						// Each start location becomes one ConveyorInfo holding its ID and its
						// integer length, so an end with three starts gets three entries.
						toAdd = new ConveyorInfo(gConveyorInfo[i].Location.ID, gConveyorInfo[i].LengthInMeter);
						loc.ConveyorConfiguration.Add(toAdd);
					}

					loc.SpeedInMetersPerSecond = SpeedInMetersPerSecond;
					loc.TransferLocationID = transferToLocationID;

          // ***************************************************************************************
          // ONLY option for dependent locations is to have a shift specification on the ENDLOCATION.
          // All the startlocations put the stuff on same shcedule.
          // ***************************************************************************************
          if (!this.ShiftScheduleGUID.Equals(Guid.Empty))
          {
            // An unknown GUID stops simulation setup with an exception naming this location.
            GraphicShiftSchedule grShift = DataStorage.Instance.DefinedShiftSchedules.FindShift(this.ShiftScheduleGUID);
            if (grShift == null)
              throw new Exception(String.Format("Cannot find the shift schedule for location {0}!", this.description));
            // The exception set is resolved from the shared list before SetShiftExceptions is
            // called on the stored schedule, and this happens before the schedule is cloned.
            if (!grShift.ShiftExceptionGUID.Equals(Guid.Empty))
              grShift.Exceptions = (ShiftScheduleExceptions)DataStorage.Instance.ShiftExceptionsList.FindExceptions(grShift.ShiftExceptionGUID);
            grShift.SetShiftExceptions(grShift.Exceptions, DataStorage.Instance.DefinedShiftSchedules);
            if (grShift != null)
            {
              // Cloning gives the simulation its own schedule object. For a rolling schedule, each
              // sub-schedule is looked up by its integer ID and cloned into a fresh
              // RollingShiftSchedules list.
              grShift = (GraphicShiftSchedule)grShift.Clone();
              if (grShift.ShiftType == ShiftTypeEnum.Rolling)
              {
                GraphicShiftSchedule rgShift = null;
                grShift.RollingShiftSchedules = new ShiftScheduleList();
                for (int i = 0; i < grShift.ShiftScheduleIDs.Count; i++)
                {
                  rgShift = DataStorage.Instance.DefinedShiftSchedules.FindShift((int)grShift.ShiftScheduleIDs[i]);
                  grShift.RollingShiftSchedules.Add(rgShift.Clone());
                }
              }
            }
            loc.AssignShiftSchedule(grShift);
          }
          // The failure and repair figures are handed over only when availability is switched on.
          if (UseAvailability)
          {
            loc.MeanValueBetweenFailure = MeanValueBetweenFailure;
            loc.MeanTimeToRepair = MeanTimeToRepair;
          }
          loc.MaxWaitTimeForVehicles = MaxWaitTimeForVehicles;

					// Kept so that CopyStatisticsFromSimLocation can read the results back after a
					// run.
					SimLocation = loc;
					break;
				case ModeEnum.StartLocation:
					// A start location gets only the base properties and its end ID. Speed,
					// schedule and wait time belong to the end location.
					ConveyorStartLocation locS = new ConveyorStartLocation();
					SetSimLocationProperties(locS);

					locS.ConveyorEndLocationID = endLocationID;

					SimLocation = locS;
					break;
			}
			return SimLocation;
		}
		/// <summary>
		/// The is no such property window
		/// </summary>
		public override System.Windows.Forms.Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{
			return null;
		}

		/// <summary>
		/// Errors are added up in one string. The mode checks run only when the base check passed,
		/// so base errors hide them. For example, an end location with no starts and
		/// transferToLocationID -1 gets two lines.
		/// </summary>
		public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
		{
			bool result = base.Verify (ref checkedCycles, ref LocationRequirements, out error);
			if(result)
			{
				switch(LocationMode)
				{
					case ModeEnum.EndLocation:
						List<GraphicConveyorInfo> gConveyorInfo = GetAssignedStartLocations(null);
						if(gConveyorInfo.Count==0)
							error += String.Format("{0} must contain at least one top transfer pass!\n", this.description);
						if(transferToLocationID < 0)
							error += String.Format("{0} must be bound to a transfer end location, where the rock shall be transferred when reaching the end conveyor location!\n", this.description);
						break;
					case ModeEnum.StartLocation:
						if(endLocationID < 0)
							error += String.Format("{0} must be bound to a conveyor end location!\n", this.description);
						break;
          case ModeEnum.None:
						error += String.Format("{0} must be either an end location or start location!\n", this.description);
						break;
				}
			}


			// The result depends on the error text alone, not on the base result.
			if(error=="")
				return true;
			else
				return false;
		}
    /// <summary>
    /// Get all start locations which are assigned to an end location in a layout
    /// </summary>
    /// <param name="ml">The graphic layout object.</param>
    /// <returns>A list of start locations with lenght info, which depends on the layout, this conveyorLocation is a part of.</returns>
    public List<GraphicConveyorInfo> GetAssignedStartLocations(GraphicLayout ml)
    {
      if (ml == null)
        ml = DataStorage.Instance.Layout;
      // Scans every conveyor in the layout on each call. The cast assumes every conveyor-typed
      // location is a GraphicConveyorLocation.
      List<BaseGraphicLocation> locList = ml.FindLocations(LocationEnum.Conveyor);
      List<GraphicConveyorInfo> gConveyorInfo = new List<GraphicConveyorInfo>();
      GraphicConveyorLocation convLoc = null;
      for (int i = 0; i < locList.Count; i++)
      {
        convLoc = (GraphicConveyorLocation)locList[i];
        // Picks starts whose EndLocationID equals this object's ID, whatever this object's own
        // mode is.
        if (convLoc.LocationMode == ModeEnum.StartLocation &&
          convLoc.EndLocationID == ID)
          gConveyorInfo.Add(new GraphicConveyorInfo(convLoc,
            (int)convLoc.LengthToEndLocationInMeters));
      }
      return gConveyorInfo;
    }
		/// <summary>
		/// Clears any link to the deleted location. LocationMode is left as it is, so Verify will
		/// then report the missing binding.
		/// </summary>
		public override void ObjectRemoved(BaseGraphicLocation loc2Remove)
		{
			base.ObjectRemoved (loc2Remove);
			if(endLocationID == loc2Remove.ID)
				endLocationID = -1;
			if(transferToLocationID == loc2Remove.ID)
				transferToLocationID = -1;
		}
    /// <summary>
    /// The casts rely on CreateSimLocation having built the type that matches the current mode. In
    /// None mode only the base copy runs, and nothing runs while SimLocation is null.
    /// </summary>
    public override void CopyStatisticsFromSimLocation()
    {
      if (SimLocation != null)
      {
        switch (LocationMode)
        {
          case ModeEnum.StartLocation:
            StatisticsStopTime = ((ConveyorStartLocation)SimLocation).StatisticsStopTime;
            StatisticsPeriodicAverageVehicleWaitTime = ((ConveyorStartLocation)SimLocation).StatisticsPeriodicAverageVehicleWaitTime;
            StatisticsPeriodicMaxVehicleWaitTimeInSeconds = ((ConveyorStartLocation)SimLocation).StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
            break;
          case ModeEnum.EndLocation:
            StatisticsStopTime = ((ConveyorEndLocation)SimLocation).StatisticsStopTime;
            StatisticsPeriodicAverageVehicleWaitTime = ((ConveyorEndLocation)SimLocation).StatisticsPeriodicAverageVehicleWaitTime;
            StatisticsPeriodicMaxVehicleWaitTimeInSeconds = ((ConveyorEndLocation)SimLocation).StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
            break;
        }
        base.CopyStatisticsFromSimLocation();
      }
    }
    /// <summary>
    /// The list of shift schedules has changed - Check that our shift schedule ID still is valid..
    /// </summary>
    /// <param name="list"></param>
    public override void ShiftScheduleListChanged(GraphicShiftScheduleList list)
    {
      // Falls back to no schedule when the referenced GUID is no longer in the list.
      if (!shiftScheduleGUID.Equals(Guid.Empty) && list.FindShift(shiftScheduleGUID) == null)
      { // the shift schedule is not in the list
        shiftScheduleGUID = Guid.Empty; //Change to no shift schedule!
      }
    }
		/// <summary>
		/// Get/Set the Id of the conveyor end location, if this conveyor location is a start location.
		/// </summary>
		public int EndLocationID
		{
			// Setting a value of 0 or more switches the location to StartLocation. Setting -1
			// clears the link but keeps the mode.
			get{return endLocationID;}
			set
			{
				// An end location refuses any value of 0 or more. The next check already covers
				// this case on its own.
				if(LocationMode == ModeEnum.EndLocation && transferToLocationID >= 0 && value >= 0)
					throw new Exception("The end location ID cannot be set when a transfer location exist!");
				if(LocationMode == ModeEnum.EndLocation && value >= 0)
					throw new Exception("The location is already an end location. No end location can be set!");

				endLocationID = value;
        if (value >= 0)
					LocationMode = ModeEnum.StartLocation;
			}
		}
		/// <summary>
		/// Get/Set the Id of the transfer location, if this conveyor location is an end location.
		/// </summary>
		public int TransferToLocationID
		{
			get{return transferToLocationID;}
			set
			{
				// Refused only while this is a start location bound to an end.
				if(LocationMode == ModeEnum.StartLocation && endLocationID >= 0 && value >= 0)
					throw new Exception("The transfer location ID cannot be set when an end location exist!");

				// A value of 0 or more makes this an EndLocation. A negative value returns it to
				// None only if no start location in the current layout points here; for example,
				// with two starts still attached the mode stays EndLocation.
				transferToLocationID = value;
				if(value >= 0)
					LocationMode = ModeEnum.EndLocation;
				else
					// No transferlocation assigned: check if start location mode or plain
					if(GetAssignedStartLocations(DataStorage.Instance.Layout).Count == 0) 
						LocationMode = ModeEnum.None;
			}
		}
    /// <summary>
    /// Get/Set the shift schedule ID, if this conveyor location is a long conveyor location.
    /// </summary>
    public Guid ShiftScheduleGUID
    {
      // Plain accessor with no checks. ShiftScheduleListChanged is what clears stale values.
      get { return shiftScheduleGUID; }
      set { shiftScheduleGUID = value; }
    }
	}
	/// <summary>
	/// This class holds source and destination To / From / Out Of / Into object locations and a bin capacity.
	/// </summary>
	[Serializable()]
	public class GraphicSiloLocation : BaseGraphicLocation, System.Runtime.Serialization.ISerializable, ILoadingTransportStatisticsPeriod
	{
		/// <summary>
		/// Starting stock in the silo. It is passed to the simulation only when greater than zero,
		/// and CopyStatisticsFromSimLocation can overwrite it with the amount left after a run.
		/// </summary>
		public long AmountAtStart;
    public GraphicRockProfile RockTypeAtStart;

    /// <summary>
    /// When false, CreateSimLocation sends -1 instead of EmptySpeedKilosPerHour.
    /// </summary>
    public bool LimitedEmptySpeed = true;
    public int EmptySpeedKilosPerHour = 1000;            
    /// <summary>
    /// Cloned into every simulation location that is built. UpdateTransportDestinations and
    /// FaceProfileListChanged edit this design copy.
    /// </summary>
    internal GraphicActivity loadingAndTransportActivity = new GraphicActivity(SyvoLia.Baseclasses.ActivityTypeEnum.Loading_Transport, false);

    ///// <summary>
    ///// Empty constructor.
    ///// </summary>
    public GraphicSiloLocation()
      : base(LocationTypeEnum.LoadingBay)
    {
			LocationSpecificType = LocationEnum.Silo;
			// A new silo starts with constant activity time, backfill settings and a single
			// BackFillDelay start delay. It can receive rock, always uses full loads, and excludes
			// Void0.
			loadingAndTransportActivity.ActivityTimePerDistance = SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.ConstantTime;
			AllowedRockTypeToRecieve[(int)RockTypeEnum.Void0] = false;
			GraphicResource = "DataStorage.figur.DXF";
			loadingAndTransportActivity.SetBackfill();
			StartDelay = new DistributionInfoList(false);
			StartDelay.Add(new GraphicDistributionInfo(DistributionInfo.DistributionEnum.BackFillDelay));
			canRecieveRock = true;
			FullLoads = true;
    }
		/// <summary>
		/// De-serializes SimulationObject-object.
		/// </summary>
    protected GraphicSiloLocation(SerializationInfo info, StreamingContext context)
      : base(info, context)
		{
			LocationSpecificType = LocationEnum.Silo;
			canRecieveRock = true;	//Because silos are used as container holding blasted rockd
			// Only version 1 is read. Any other number throws.
			int version = info.GetInt32("grSLVer");
			switch (version)
			{
				case 1:
					loadingAndTransportActivity = (GraphicActivity)info.GetValue("grSLLT", typeof(GraphicActivity));
					// FullLoads is not in the stream and is always forced to true on load.
					FullLoads = true;
					AmountAtStart = info.GetInt64("grAAS");
          RockTypeAtStart = (GraphicRockProfile)info.GetValue("grRTAS", typeof(GraphicRockProfile));
          LimitedEmptySpeed = info.GetBoolean("grULES");
          EmptySpeedKilosPerHour = info.GetInt32("grES");
					break;
				default:
					throw new Exception("Not supported version for graphic silo location class!");
			}
		}
		/// <summary>
		/// Serialize SimulationObject-object.
		/// </summary>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The keys must match the deserializing constructor. FullLoads is deliberately not
			// written.
			base.GetObjectData(info, context);
			info.AddValue("grSLVer", 1);	//version
			info.AddValue("grSLLT", loadingAndTransportActivity);
			info.AddValue("grAAS", AmountAtStart);
			info.AddValue("grRTAS", RockTypeAtStart);
      info.AddValue("grULES", LimitedEmptySpeed);
			info.AddValue("grES", EmptySpeedKilosPerHour);
		}
		/// <summary>
		/// Create the simulation location..
		/// </summary>
		/// <returns>The simulation location.</returns>
		public override BaseLocation CreateSimLocation()
		{
			SiloLocation loc = new SiloLocation();
			SetSimLocationProperties(loc);
			// This sets a flag on the graphic object itself, not on the simulation location.
			LoadingIsDoneAtLocation = true;

      // A clone, so changes made during simulation do not reach the design activity.
      loc.LoadingAndTransportActivity = (Activity)loadingAndTransportActivity.Clone();
			loc.MaximumCapacity = MaximumCapacityKilo;
      // The limit is applied only when LimitedEmptySpeed is true; otherwise -1 is sent.
      if (LimitedEmptySpeed && LimitedEmptySpeed)
      { // Only limited empty speed if true...
    		loc.EmptySpeedKilosPerHour = EmptySpeedKilosPerHour;
      }
      else
      {
        loc.EmptySpeedKilosPerHour = -1;
      }
			loc.UserPriority = 2;
			loc.OnlyAllowRockFromOneArea = OnlyAllowRockFromOneArea; //gör inget om det är så att den anger i xml-filen att en viss typ ska komma annars ignoreras variabeln.
			loc.AlwaysAllowRockFromOneArea = AlwaysAllowRockFromOneArea;
			// The area list is copied only when one of the two area flags is set.
			if(OnlyAllowRockFromOneArea || AlwaysAllowRockFromOneArea)
				loc.AllowLoadingFromArea = AllowLoadingFromArea;

			loc.LTSettings = LTSettings;

			//Always allow transport from a silo
			AllowTransportAlways = true;

			loc.StartDelay = StartDelay;

      // With zero or negative stock the simulation location keeps its own defaults for amount and
      // rock type.
      if (AmountAtStart > 0)
      {
        loc.AmountAtStart = AmountAtStart;
        loc.RockTypeAtStart = RockTypeAtStart;
      }

			SimLocation = loc;
			return loc;
		}
		/// <summary>
		/// The is no such property window
		/// </summary>
		public override System.Windows.Forms.Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{
			return null;
		}
		/// <summary>
		/// This methhod is a way of changing transport destinations for the activity. This metod is only implemented in BaseGraphicLocations!
		/// </summary>
		/// <param name="fromID">Origin ID of the location to be updated</param>
		/// <param name="toID">New ID value.</param>
		public override void UpdateTransportDestinations(int fromID, int toID)
		{
			base.UpdateTransportDestinations(fromID, toID);	
			if(loadingAndTransportActivity  != null)
			{
				// Both columns of every alternative row are checked. For example, any destination
				// 5 becomes 8 when called with (5, 8), and other destinations are left alone.
				for(int i=0;i<Activity.Alternatives;i++)
				{
					if(this.loadingAndTransportActivity.LTInfo[i,0].TransportDestinationID == fromID)
						this.loadingAndTransportActivity.LTInfo[i,0].TransportDestinationID = toID;
					if(this.loadingAndTransportActivity.LTInfo[i,1].TransportDestinationID == fromID)
						this.loadingAndTransportActivity.LTInfo[i,1].TransportDestinationID = toID;
				}				
			}
		}

		public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
		{
			// The activity is checked only when the base check passed. Its error text replaces the
			// base text, which is already empty at that point.
			bool result = base.Verify (ref checkedCycles, ref LocationRequirements, out error);
			if(result)
				loadingAndTransportActivity.Verify(out error);
			if(error=="")
				return true;
			else
			{
				// Any error is prefixed with the silo description.
				error = "At " + description + ":"+error; //lägg till lämpligt från overriden mothod innan linjen för mer detaljerad felsökning
				return false;
			}
		}
    public override void CopyStatisticsFromSimLocation()
    {
      // Writes the remaining rock into the layout object found by ID, which may be a different
      // instance from this one. Nothing is written when the layout flag is off or the silo ended
      // empty.
      if (SimLocation != null && GraphicLayout.CopyResultsBackToInputData)
      { // Copy the lenght and rock category data..
        GraphicSiloLocation loc = (GraphicSiloLocation)DataStorage.Instance.Layout.FindLocation(ID);
        bool b = false;
        RockInfo rock = SimLocation.GetRockAtLoc(true, -1, ref b);
        if (rock != null && rock.Amount > 0)
        {
          // A fresh profile with no ID and an empty GUID. Only the rock type and the two fill
          // factors are carried over.
          GraphicRockProfile prof = new GraphicRockProfile(-1, Guid.Empty);
          prof.Rocktype = rock.RockType;
          prof.SetFillFactor(true, rock.GetFillFactor(true));
          prof.SetFillFactor(false, rock.GetFillFactor(false));
          loc.RockTypeAtStart = prof;
          loc.AmountAtStart = rock.Amount;
        }
      }
      base.CopyStatisticsFromSimLocation();
    }
		/// <summary>
		/// Works in two passes. The first drops time entries for face profiles that are no longer
		/// in the list. The second adds an entry, using the current distribution type, for each
		/// profile that has none.
		/// </summary>
		internal override void FaceProfileListChanged(GraphicFaceProfileList list)
		{
			FaceProfile prof = null;
			if(loadingAndTransportActivity.ActivityTimes != null)
			{
				int[] profs = loadingAndTransportActivity.ActivityTimes.GetFaceProfiles();
        int i = 0;
				if(profs != null)
					for(int j=0;j<profs.Length;j++)
					{
            if (list.FindProfile(profs[j], out i) == null)
              loadingAndTransportActivity.ActivityTimes.Remove4Face(profs[j]);
					}
			}
          
			// A time list is created only when there are profiles to add.
			if(list.Count > 0 && loadingAndTransportActivity.ActivityTimes == null)
				loadingAndTransportActivity.ActivityTimes = new SyvoLia.Baseclasses.DistributionInfoList();
			for(int j=0;j<list.Count;j++)
			{
				prof = (FaceProfile)list[j];
				if(!loadingAndTransportActivity.ActivityTimes.FaceProfileExist(prof.ID))
				{
          SyvoLia.Baseclasses.DistributionInfo.DistributionEnum distType = loadingAndTransportActivity.ActivityTimes.DistributionType;
					GraphicDistributionInfo notUsed = new GraphicDistributionInfo(distType);
          loadingAndTransportActivity.ActivityTimes.Add(prof.ID, prof.GUID, notUsed);
				}
			}
		}
		/// <summary>
		/// Removes the per-face time entries and goes back to constant activity time.
		/// </summary>
		public override void RemoveUseFaceProfiles()
		{
			loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimePerDistance = SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.ConstantTime;
		}
		public GraphicActivity LoadingAndTransportActivity
		{
			get{return loadingAndTransportActivity;}
		}
		public override SyvoLia.Baseclasses.TransportMethodEnum [] AllowedTransportMethods
		{
			// Returns a new array on each call, holding the enum default value and ByTruck.
			get{ return new SyvoLia.Baseclasses.TransportMethodEnum[] {default(SyvoLia.Baseclasses.TransportMethodEnum), SyvoLia.Baseclasses.TransportMethodEnum.ByTruck}; }
		}
		/// <summary>
		/// When the base reports that the dependent object is done and the trigger is
		/// DisableObject, the simulation location is told to enable itself through StopByEmptiness.
		/// </summary>
		internal override bool DependentObjectCompleted(TriggerTypeEnum triggerOn)
		{
			bool result = base.DependentObjectCompleted(triggerOn);
			if(result)
			{
				switch(triggerOn)
				{
					case TriggerTypeEnum.DisableObject:
						this.SimLocation.DependentMasterDone(null, TriggerOnEnum.StopByEmptiness, TriggerTypeEnum.EnableObject);
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Sets the loading and transport activity
		/// </summary>
		/// <param name="act"></param>
		public void SetLTActivity(GraphicActivity act)
		{
			// Null or any activity that is not a loading-and-transport activity is ignored
			// silently.
			if(act != null && act.Type == ActivityTypeEnum.Loading_Transport)
				loadingAndTransportActivity = act;
		}

		/// <summary>
		/// Reads this silo's row from the loading bay table, then loads its activity cycle.
		/// </summary>
		public override void LoadFromDatabase(System.Data.Common.DbConnection dc, System.Data.DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, out bool info)
		{
			info = false;
			base.LoadFromDatabase(dc, dataSet, dataRow, saveID, parentID, out info);

			if(dataRow!=null)
			{
				int id = Convert.ToInt32(dataRow["ID"]);

				// The cached table is cleared first, so Rows[0] below is this object's row. An
				// empty result makes Rows[0] throw.
				if(dataSet.Tables.Contains(DBTables.LoadingBayTable))
					dataSet.Tables[DBTables.LoadingBayTable].Clear();
				System.Data.Common.DbDataAdapter dACurvePoints = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM {0} WHERE ObjectID = {1}",
					DBTables.LoadingBayTable, id), dc);
				dACurvePoints.Fill(dataSet, DBTables.LoadingBayTable);
				dataRow = dataSet.Tables[DBTables.LoadingBayTable].Rows[0];
				this.ExtraLoadingTimeInSeconds = Convert.ToInt32(dataRow["ExtraLoadingTime"]);
        object val = dataRow["AmountAtStart"];
        // Stock is read only when the column holds a value. A rock profile is built only when its
        // type column is also set.
        if (val != System.DBNull.Value)
        {
          AmountAtStart = Convert.ToInt64(val);
          val = dataRow["RockTypeAtStart"];
          if (val != null && val != System.DBNull.Value)
          {
            RockTypeEnum rockType = (RockTypeEnum)Convert.ToInt32(val);
            RockTypeAtStart = new GraphicRockProfile(-1, Guid.Empty);
            RockTypeAtStart.Rocktype = rockType;
            RockTypeAtStart.SetFillFactor(true, Convert.ToInt32(dataRow["RockFillFactorScoop"]));
            RockTypeAtStart.SetFillFactor(false, Convert.ToInt32(dataRow["RockFillFactorBox"]));
          }
        }

				// Activities are looked up by this.ID, and only the first entry is used.
				ActivityList test = ActivityList.LoadActivityCycle(dc, dataSet, null, saveID, this.ID, out info);
        if (test != null)
          loadingAndTransportActivity = (GraphicActivity)test[0];
			}
		}
		public override int SaveToDatabase(System.Data.Common.DbConnection dc, System.Data.DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, bool saveOutput)
		{
			// The base row is saved first. Its returned ID becomes this row's ObjectID.
			int id = base.SaveToDatabase (dc, dataSet, dataRow, saveID, parentID, saveOutput);
			try
			{
				// The new row takes an ID from the negative auto-increment set in InitDataset.
				dataRow = dataSet.Tables[DBTables.LoadingBayTable].NewRow();
				dataSet.Tables[DBTables.LoadingBayTable].Rows.Add(dataRow);
				//Variabler föt databasen
				int DBID = Convert.ToInt32(dataRow["ID"]);
				dataRow["ObjectID"] = id;
				dataRow["ExtraLoadingTime"] = ExtraLoadingTimeInSeconds;
        // With zero stock the stock and rock columns are left unset, and LoadFromDatabase then
        // skips them.
        if (AmountAtStart > 0)
        {
          dataRow["AmountAtStart"] = AmountAtStart;
          if (RockTypeAtStart != null)
          {
            dataRow["RockTypeAtStart"] = RockTypeAtStart.Rocktype;
            dataRow["RockFillFactorScoop"] = RockTypeAtStart.FillFactors[0];
            dataRow["RockFillFactorBox"] = RockTypeAtStart.FillFactors[1];
          }
        }

				// The activity is saved through a one-item ActivityList keyed by this.ID, the same
				// key LoadFromDatabase uses.
				ActivityList test = new ActivityList();
				test.AddActivity(loadingAndTransportActivity);
				test.SaveToDatabase(dc, dataSet, null, saveID, this.ID, saveOutput);
			}
			catch(Exception ex)
			{
				// The message is printed and the exception is rethrown unchanged.
				System.Console.WriteLine(ex.Message);
				throw;
			}
			return id;
		}

		public override void InitDataset(System.Data.Common.DbConnection dc, System.Data.DataSet dataSet,
			ref List<DataAdapterInfo> daList)
		{
			// The base tables must exist first, because the relation below uses ObjectsTable.
			base.InitDataset(dc, dataSet, ref daList);

			//////////////////////////////////////////////////
			//Create tables
			DBInfoComparer.CompareString = DBTables.LoadingBayTable;
			// The static comparer string must be set before Find, which stops the table being
			// created twice.
			if(daList.Find(new Predicate<DataAdapterInfo>(DBInfoComparer.Compare)) == null)
			{
				System.Data.Common.DbDataAdapter dataAdapter = DatabaseFactory.CreateDataAdapter(String.Format("SELECT * FROM {0} WHERE ObjectID = {1}",
					DBTables.LoadingBayTable, -1), dc);
				dataAdapter.TableMappings.Add(DBTables.LoadingBayTable, DBTables.LoadingBayTable);
				daList.Add(new DataAdapterInfo(DBTables.LoadingBayTable, dataAdapter));
				DatabaseFactory.CreateCommandBuilder(dataAdapter);
				// FillSchema names the table "Table", so it is renamed just below.
				dataAdapter.FillSchema(dataSet, SchemaType.Source);

				//DEfine name and autoincrement properties
				dataSet.Tables["Table"].TableName = DBTables.LoadingBayTable;
				// Rows added locally count down from -1, so they are kept apart from positive IDs
				// stored in the database.
				dataSet.Tables[DBTables.LoadingBayTable].Columns["ID"].AutoIncrementStep = -1;
				dataSet.Tables[DBTables.LoadingBayTable].Columns["ID"].AutoIncrementSeed=-1;
				//Skapa eventhandler då tillägg skett
				DatabaseFactory.AttachEvent(dataAdapter, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
				dataAdapter.Fill(dataSet, DBTables.LoadingBayTable);

				//Add relations
				DataRelation relation = new DataRelation("LB2O",
					dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
					dataSet.Tables[DBTables.LoadingBayTable].Columns["ObjectID"]);
				// Links each loading bay row to its parent object row through ObjectID.
				dataSet.Relations.Add(relation);
			}
		}
	}

  /// <summary>
  /// Implements graphic represenation of a meeting location.
  /// </summary>
  [Serializable()]
  public class GraphicMeetingLocation : BaseGraphicLocation, System.Runtime.Serialization.ISerializable
  {
    /// <summary>
    /// Initializes an object of GraphicMeetingLocation-class.
    /// </summary>
    public GraphicMeetingLocation()
      : base(LocationTypeEnum.MeetingLocation)
    {
      LocationSpecificType = LocationEnum.MeetingLocation;
      //meeting locations can never recieve rock..
      canRecieveRock = false;
      AllowedRockTypeToRecieve[(int)RockTypeEnum.Void0] = false;
      // Meeting locations exclude Void0 and have their own drawing resource.
      GraphicResource = "SimDataStorage.Resources.Ngon1.DXF";
    }
    /// <summary>
    /// De-serializes GraphicMeetingLocation-object.
    /// </summary>
    protected GraphicMeetingLocation(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      LocationSpecificType = LocationEnum.MeetingLocation;
      // Version 1 carries no fields of its own. Any other version throws.
      int version = info.GetInt32("gmlVer");
      switch (version)
      {
        case 1:
          break;
        default:
          throw new Exception("Not supported version for graphic meeting location class!");
      }
    }
    /// <summary>
    /// Serializes GraphicMeetingLocation-object.
    /// </summary>
    public new void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Writes only the version number after the base data.
      info.AddValue("gmlVer", 1);	//version
    }

    /// <summary>
    /// Creates a simulation meeting location object..
    /// </summary>
    /// <returns>The simulation location.</returns>
    public override BaseLocation CreateSimLocation()
    {
      // Only the ID, the name, the area and the height are copied. This method does not assign
      // SimLocation.
      MeetingLocation loc = new MeetingLocation();
      loc.SetID(ID);
      loc.Name = description;
      loc.Area = area;
      // The height is the third position coordinate truncated to int, so 12.9 becomes 12.
      loc.Zelevation = (int)GetSpace().GetPosition().coord[2];
      return loc;
    }
    /// <summary>
    /// The is no such property window
    /// </summary>
    public override System.Windows.Forms.Form GetPropertyWindow(DirtyDelegate dirtyCallback)
    {
      return null;
    }
    public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
    {
      bool result = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
      // The result depends only on whether the base check left any error text.
      if (error == "")
        return true;
      else
        return false;
    }
  }
}
