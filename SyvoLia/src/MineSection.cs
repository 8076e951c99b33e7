/*
 * Models one section of a mine layout joining two locations, with its length, rolling resistance,
 * speed limits, grade, an optional route of intermediate locations, dependency links to other
 * objects, planned downtime and per-period statistics. The two public constructors call
 * ConnectStation twice, so the first location becomes StartLoc and ConnectedStations[0], and the
 * second becomes EndLoc and ConnectedStations[1]. GetGrade, Verify, IsSectionInRoute and
 * AddRouteStep all rely on that order. Planned downtime runs as a cycle on the simulator's global
 * wait process: NonAvailablePeriodStarts schedules NonAvailablePeriodEnds, which schedules the
 * next start. Route edits clear a cached list of section IDs, and GetSectionIDsInRoute rebuilds it
 * lazily.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using SimCore;
using System.Runtime.Serialization;



namespace SyvoLia.Baseclasses
{
	public class MineSection : IDependentMaster, IDependentSlave, IDependentObject
	{
		/// <summary>
		/// Upper bound checked by the Distance, SpeedLimitUpAndFlat and SpeedLimitDown setters.
		/// </summary>
		private const int MAX = 2000000000;
		/// <summary>
		/// Connection and Route have the same value as Normal, so a test such as Type != Normal
		/// also excludes them.
		/// </summary>
		public enum SectionTypeEnum { Normal,Development,Shaft, Boundary, Connection = Normal, Route = Normal}

		/// <summary>
		/// Indexes into ConnectedStations: 0 is the first connected location and 1 is the second.
		/// </summary>
		protected const int STARTLOC = 0,ENDLOC=1;

		/// <summary>
		/// Cached grade used by GetGrade. NaN means it has not been computed yet, and the Distance
		/// setter resets it to NaN.
		/// </summary>
		private double incline=double.NaN;

		/// <summary>
		/// True from NonAvailablePeriodStarts until the matching NonAvailablePeriodEnds.
		/// </summary>
		protected bool PlannedNonAvailablePeriodOngoing = false;
		/// <summary>
		/// Passed with this section's ID to GlobalWaitProcess.AddWaitObject for both the start wait
		/// and the end wait of a planned period.
		/// </summary>
		protected const byte WAITIDENT_PLANNEDNONAVAILABLE = 5;

		public DirectionEnum TransportDirection = DirectionEnum.Both;
		public string OriginalName = "";
		/// <summary>
		/// Location IDs in connection order. ConnectStation refuses to add the same ID twice.
		/// </summary>
		public List<Guid> ConnectedStations = new List<Guid>();
		public BaseLocation StartLoc,EndLoc;

		public bool DoubleLanes;
		public MeetingModeEnum MeetingModeForVehicles;

		public bool UseUserGrade;
		public double UserGrade;

		public AppointmentStatusList PlannedPeriodsNotAvailable;
		public bool SaveOutputData;

		public LightVehicleDisturbanceConfiguration LightVehicleDisturbance;
		public PeriodicStatisticsForConsumablesList StatisticsPerPeriodForConsumables;
		/// <summary>
		/// Consumables for the current period. CollectStatistics moves it into
		/// StatisticsPerPeriodForConsumables when it is not empty and replaces it with a fresh
		/// instance.
		/// </summary>
		public PeriodicStatisticsForConsumables CurrentConsumablesStatistics = new PeriodicStatisticsForConsumables(0);
		/// <summary>
		/// One entry per collected period, each holding a map from vehicle ID to time. The list is
		/// created on first use in CollectStatistics.
		/// </summary>
		public TimeStatistics StatisticsSpentTimePerVehicleAndPeriod;
		public TrafficStatus TrafficStatusShared;
        public SectionData TheSectionData;

        #region PRIVATE ELEMENTS
        private string name;
		protected System.Guid id = Guid.Empty;
		private double distance;
		private double rollingResistance;
		private double speedLimitUpAndFlat;
		private double speedLimitDown;
		protected bool available=true;

		private bool canBeUsedForTransport = true;
		protected SectionTypeEnum type;
		private RouteInfo route;
		/// <summary>
		/// Cache filled by GetSectionIDsInRoute. AddRouteStep and RemoveRouteSteps set it to null
		/// so that it is rebuilt.
		/// </summary>
		private List<Guid> SectionIDsInRoute = null;

		/// <summary>
		/// Entries that this section fires through CheckDependentObjects. The list stays null until
		/// the first slave is added.
		/// </summary>
		protected DependentObjectInfoList DependentSlaveObjects = null;
		/// <summary>
		/// Entries this section waits on. The list stays null until the first master is added, and
		/// DependentMasterDone removes entries.
		/// </summary>
		protected DependentObjectInfoList DependentMasterObjects = null;

		/// <summary>
		/// Created in InitializePlannedNonAvailablePeriods only when planned periods exist.
		/// </summary>
		protected NextNonAvailablePeriodInfo NextNonAvailableInfo = null;
		/// <summary>
		/// Read by the Available setter. For sections that are not Normal, it passes availability
		/// on to the development location at one end of this section.
		/// </summary>
		protected MineSection CurrentSectionUnderDevelopment = null;
		/// <summary>
		/// Time per vehicle ID for the current period. It stays null until AddSpentTimeStatistics
		/// receives a nonzero time, and CollectStatistics sets it back to null.
		/// </summary>
		private System.Collections.Generic.Dictionary<Guid, double> CurrentSpentTimeStatistics = null;
		#endregion PRIVATE ELEMENTS

		#region IDENTIFICATION
		public System.Guid ID
		{
			get
			{
				return this.id;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// A name that fails CHelper's check throws, and the old name is kept.
				if (!CHelper.Instance.CheckString(value))
					throw new Exception(@"Namnet på ansltningen måste vara minst 1 tecken långt, endast innehålla a..ö,A..Ö,0..9,' ','_' eller '-'!");

				name = value;
			}
		}
		public double Distance
		{
			get
			{
				return distance;
			}
			set
			{
				if ((value < 0) || (value >MAX))
					throw new System.Exception("Distance is out of range! Must be between 0 and " + MAX.ToString()+". Your value:"+value.ToString());

				// The value is rounded to two decimals, and a result of 0 is stored as 0.01. For
				// example, 0.004 rounds to 0 and becomes 0.01, so a section set through this
				// setter never has zero length.
				this.distance = Math.Round(value,2);
				if (distance == 0)
					distance = 0.01;
				// The grade depends on the length, so the cached value is cleared and GetGrade
				// recomputes it.
				incline = double.NaN;
			}
		}
		public double RollingResistance
		{
			get
			{
				return rollingResistance;
			}
			set
			{
				// Accepts values from 0 to 99 inclusive.
				if ((value < 0) || (value >99))
					throw new System.Exception("Rolling resistance out of range! Must be between 0 and " + 99.ToString());

				rollingResistance = value;
			}
		}
		public double SpeedLimitUpAndFlat
		{
			get
			{
				return speedLimitUpAndFlat;
			}
			set
			{
				if ((value < 0) || (value > MAX))
					throw new System.Exception("Speed limit out of range! Must be between 0 and " + MAX.ToString());

				speedLimitUpAndFlat = value;
			}
		}
		public double SpeedLimitDown
		{
			get
			{
				return speedLimitDown;
			}
			set
			{
				if ((value < 0) || (value > MAX))
					throw new System.Exception("Speed limit out of range! Must be between 0 and " + MAX.ToString());

				speedLimitDown = value;
			}
		}
		public SectionTypeEnum Type
		{
			get
			{
				return type;
			}
		}
		public RouteInfo Route
		{
			get
			{
				return route;
			}
		}

		public bool CanBeUsedForTransport
		{
			get
			{
				// Reads false whenever the section is unavailable, whatever the stored flag says.
				// The setter changes only the stored flag.
				return (available && canBeUsedForTransport);
			}
			set
			{ 
				canBeUsedForTransport = value;
			}
		}
		#endregion IDENTIFICATION


		public MineSection(BaseLocation loc1, BaseLocation loc2,RouteInfo route)
		{
			// A null route throws before any field is set. This constructor never sets Distance,
			// so the length stays 0: GetGrade then returns 0, and Check2DeleteSection may delete
			// the section once no route uses it.
			if(route==null)
			{
				throw new Exception("Cannot create simulation section without a route through this constructor! Contact support!");
			}
			this.id = System.Guid.NewGuid();
			this.name = "Section" + this.id.ToString();

			this.ConnectStation(loc1);
			this.ConnectStation(loc2);

			this.route = route;
		}

		public MineSection(SectionData theSection,BaseLocation loc1,BaseLocation loc2,double length)
		{
			if(theSection == null)
			{
				throw new Exception("Section object cannot be null!");
			}

			// The values pass through the validating setters, so out-of-range section data throws.
			// Passing the same location twice throws in ConnectStation.
			this.id = System.Guid.NewGuid();
			this.Distance = length;
			this.name = "Section" + this.id.ToString();
			this.RollingResistance = theSection.RollingResistance;
			this.SpeedLimitUpAndFlat = theSection.SpeedLimitUpAndFlat;
			this.SpeedLimitDown = theSection.SpeedLimitDown;
			this.DoubleLanes = theSection.DoubleLanes;
			this.MeetingModeForVehicles = theSection.MeetingModeForVehicles;

			this.ConnectStation(loc1);
			this.ConnectStation(loc2);

			this.TheSectionData = theSection;
		}

		/// <summary>
		/// Constructor for deserializing a subclass that saves its own data; the section keeps its id and name.
		/// </summary>
		protected MineSection(SerializationInfo info, StreamingContext context)
		{
			// Keys must match those written by GetObjectData. Only the ID and the name are
			// restored, and every other field keeps its initializer.
			this.id = (Guid)info.GetValue("MineSecID", typeof(Guid));
			this.name = info.GetString("MineSecName");
		}

		/// <summary>
		/// Saves the id and name; subclasses add their own data.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("MineSecID", this.id);
			info.AddValue("MineSecName", this.name);
		}

	    public override string ToString()
		{
			// Reads the IDs of both end locations, so StartLoc and EndLoc must be set.
			return String.Format("{0} {1}; ({2} -> {3})", this.GetType().Name, this.OriginalName, this.StartLoc.ID, this.EndLoc.ID);
		}

		/// <summary>
		/// Grade is the vertical difference divided by the horizontal run, signed by the direction
		/// of travel. For example, with Distance 100, start Z 10, end Z 4 and ZDirection 1: z = 6,
		/// run = sqrt(10000 - 36) ≈ 99.82, so the grade is ≈ 0.0601 from the start and -0.0601 from
		/// ConnectedStations[1].
		/// </summary>
		public double GetGrade(Guid startLocID)
		{
			if (distance == 0)
				return 0;

			if (double.IsNaN(incline))
			{
				if (!UseUserGrade)
				{
					double z = (StartLoc.Zelevation - EndLoc.Zelevation);
					z *= GeneralSettings.ZDirection;
					// Distance is the sloped length, so the horizontal run comes from Pythagoras.
					// When the height difference exceeds Distance, the square root gives NaN,
					// which is handled below.
					double len = Math.Sqrt(Distance * Distance - z * z);

					incline = z / len;
				}
				else
				{
					incline = this.UserGrade;
				}
				// Sections shorter than 0.2 are treated as flat. Any longer section reports an
				// error to the user and uses a grade of 0 so the simulation can go on. Because the
				// 0 is cached, the error is sent once until Distance is set again.
				if (double.IsNaN(incline))
				{
					if (this.distance < 0.2)
					{
						// USED TO CREATE A TRANSFER WITHOUT WALKING
						incline = 0;
					}
					else
					{
						string errorMsg;
						string secName = this.OriginalName;
						// When either end is a development location, the error names the section
						// that owns it instead of this one.
						if (StartLoc.Type == BaseLocation.LocationTypeEnum.Development)
						{
							secName = ((DevelopmentLocation)StartLoc).ThisSection.OriginalName;
						}
						else if (EndLoc.Type == BaseLocation.LocationTypeEnum.Development)
						{
							secName = ((DevelopmentLocation)EndLoc).ThisSection.OriginalName;

						}
						errorMsg = String.Format("Path between {0} and {1} is too steep. Section {2} is not created correctly!", StartLoc.Name, EndLoc.Name, secName);

						Simulator.SendEventToUser(MessageTypeEnum.Error, errorMsg);
						incline = 0;
					}
				}
			}

			// The cached value applies to travel starting at the first connected location.
			// Starting at the second location flips the sign, and any other ID gets the value
			// unflipped.
			if (startLocID == ConnectedStations[1])
				return -incline;

			return incline;
		}

		#region PUBLIC METHODS

		public virtual bool Verify(MineLayout ml,out string error)
		{
			// Messages accumulate in error, and any message makes the result false. The end
			// location is looked up only when the start location is found, and ConnectedStations
			// needs two entries or the indexing throws.
			error = "";

			BaseLocation loc = null;
			loc = ml.FindLocation(ConnectedStations[STARTLOC]);
			if (loc == null)
				error = error + String.Format("The connection start point isn't connected to any object. Start object ID: {0}\n",ConnectedStations[STARTLOC]);

			else
			{
				loc = ml.FindLocation(ConnectedStations[ENDLOC]);
				if (loc == null)
					error = error + String.Format("The connection end point isn't connected to any object. Start object ID: {0}\n", ConnectedStations[ENDLOC]);
			}

			if (error == "")
			{
                // Reached only when both locations exist. Identical ends replace the empty error
                // with their own message.
                if (this.ConnectedStations[STARTLOC] == this.ConnectedStations[ENDLOC])
                {
                    error = String.Format("Start and end location cannot be the same location!");
                    return false;
                }
			}

            if (error != "")
            {
                return false;
            }

            return true;
		}

		public virtual void Reset()
		{
			// Only the slave dependencies are cleared. Masters, statistics and availability are
			// left unchanged.
			if (this.DependentSlaveObjects != null)
			{
				this.DependentSlaveObjects.Clear();
			}
		}

		public void RemoveRouteSteps(List<BaseLocation> locs2Remove)
		{
			// The cache is cleared even when the method throws next.
			SectionIDsInRoute = null;

			if (route == null)
			{
				throw new Exception(String.Format("There exists no route to delete route steps from"));
			}

			List<Guid> locIDList = this.route.GetLocationIDs();
			// Throws on an empty list. Steps are removed only when the first location in the list
			// is part of the route.
			int idx = locIDList.IndexOf(locs2Remove[0].ID);

			if (idx >= 0)
			{
				List<Guid> locIDs = new List<Guid>();
				for (int i = 0; i < locs2Remove.Count; i++)
				{
					locIDs.Add(locs2Remove[i].ID);
				}
				this.route.RemoveRouteSteps(locIDs);
			}

			// An emptied route is dropped, so Route becomes null and GetSectionIDsInRoute returns
			// null.
			if (this.route.RouteLength == 0)
			{
				this.route = null;
			}
		}

		public void AddRouteStep(BaseLocation loc2Add, BaseLocation locBefore)
		{
			this.SectionIDsInRoute = null;

			MineLayout layout = Simulator.Instance.Layout;

			// fromLoc and toLoc become the two route neighbours of the insertion point. The
			// section directly between them is the one checked for deletion at the end.
			BaseLocation fromLoc=this.StartLoc, toLoc=this.EndLoc;
			int idx;


			// KOLLA OM DET FINNS NÅN SEKTION SOM GÅR DIREKT MELLAN MÅL OCH START-PUNKT
			// OCH I SÅ FALL FIXA ROUTE-STEG FRÅN DENNA SEKTION
			MineSection secNuv;
			if (route != null)
			{
				// Adding a location that is already in the route throws.
				idx = route.GetIndex4RouteStep(loc2Add.ID);
				if (idx >= 0)
				{
					throw new System.Exception(String.Format("The location {0} already exists in route. It cannot be added twice!",loc2Add.Name));
				}

				if (locBefore == null)
				{
					// An idx of -1 means insertion at the front, so toLoc becomes locs[0].
					idx = -1;
				}
				else
				{
					idx = route.GetIndex4RouteStep(locBefore.ID);
				}
				// For example, with the route [A,B,C], a locBefore of B (idx 1) makes toLoc C. A
				// locBefore of C (idx 2, the last step) leaves toLoc as EndLoc.
				if (idx != route.RouteLength - 1)
				{
					List<BaseLocation> locs = route.GetLocations();
					toLoc = locs[idx+1];
				}
			}


			// A null locBefore, or one equal to the first connected location, keeps fromLoc as
			// StartLoc.
			if((locBefore!=null)&&(locBefore.ID!=this.ConnectedStations[0]))
			{
				fromLoc = locBefore;
			}

			#region CHECK IF SECTIONS ALREADY EXISTS FOR ADDED LOCATION
			secNuv = fromLoc.FindSection(toLoc, false, false);
			MineSection sec2=null,sec3=null;
			sec2 = fromLoc.FindSection(loc2Add, false,false);
			
			sec3 = toLoc.FindSection(loc2Add, false,false);
			#endregion CHECK IF SECTIONS ALREADY EXISTS FOR ADDED LOCATION

			#region COLLECT DISTANCE INFORMATION
			int nrOfMissingSections = 0;
			double parameterDistance = 0;

			if (secNuv != null)
			{
				parameterDistance = secNuv.Distance;
			}
			
			if (sec2 == null)
			{
				nrOfMissingSections++;
			}
			else
			{
				parameterDistance -= sec2.Distance;
			}

			if (sec3 == null)
			{
				nrOfMissingSections++;
			}
			else
			{
				parameterDistance -= sec3.Distance;
			}



			if (nrOfMissingSections > 0)
			{
				if (parameterDistance <= 0)
				{
					parameterDistance = 0;
				}
				else
				{
					parameterDistance = parameterDistance / nrOfMissingSections;
				}
			}

			#endregion COLLECT DISTANCE INFORMATION


			if (route == null)
			{
				// A new route starts with loc2Add as its only step.
				route = new RouteInfo(loc2Add);
			}
			else
			{
				// Both a null locBefore and one equal to the first connected location insert at
				// the front of the route.
				if ((locBefore == null) || (locBefore.ID == ConnectedStations[0]))
				{
					route.AddRouteStep(loc2Add, null);
				}
				else
				{
					// replaces routesteps to set new location in route after locBefore
					route.AddRouteStep(loc2Add, locBefore);
				}
			}

			// The meeting status of the added location is recalculated.
			loc2Add.CalculateMeetingStatus(false);


			// The section that directly joined fromLoc and toLoc is now bypassed.
			// Check2DeleteSection deletes it only when no route uses it and its length is 0, and
			// never deletes this section.
			this.Check2DeleteSection(secNuv, layout);
		}

		public virtual void CollectStatistics()
		{
			// Closes the current period by handing over the time map, tagged with the simulator's
			// current period, and then clearing the field. The next AddSpentTimeStatistics call
			// then starts a new map.
			if (CurrentSpentTimeStatistics != null)
			{
				if (this.StatisticsSpentTimePerVehicleAndPeriod == null)
				{
					this.StatisticsSpentTimePerVehicleAndPeriod = new TimeStatistics();
				}
				this.StatisticsSpentTimePerVehicleAndPeriod.Add(new PeriodInfo<Dictionary<Guid, double>>(Simulator.Instance.CurrentPeriod, this.CurrentSpentTimeStatistics));
				this.CurrentSpentTimeStatistics = null;
			}

			// Empty consumables statistics are not stored. A stored instance is replaced, so later
			// additions cannot change an entry that is already in the list.
			if ((this.CurrentConsumablesStatistics != null) && (!this.CurrentConsumablesStatistics.IsEmpty))
			{
				this.CurrentConsumablesStatistics.Period = Simulator.Instance.CurrentPeriod;

				if (this.StatisticsPerPeriodForConsumables == null)
				{
					this.StatisticsPerPeriodForConsumables = new PeriodicStatisticsForConsumablesList();
				}
				this.StatisticsPerPeriodForConsumables.Add(this.CurrentConsumablesStatistics);
				this.CurrentConsumablesStatistics = new PeriodicStatisticsForConsumables(0);
			}
		}

		#endregion PUBLIC METHODS

		#region GENERATE NEW ID
		/// <summary>
		/// GENERATE A NEW ID FOR SECTION (USED WHEN LOCATION IS COPIED)
		/// </summary>
		public void GenerateNewID()
		{
			// Only the ID changes. The generated name still contains the old ID text.
			id = System.Guid.NewGuid();
		}
		internal void SetID(System.Guid newID)
		{
			id = newID;
		}
		#endregion GENERATE NEW ID

		#region DEPENDENCEIES
		// BIDIRECTIONAL ADD
		public void AddDependentSlaveObject(IDependentObject obj, List<Guid> linkedObjectID, TriggerOnEnum triggerOn, LinkActionTypeEnum linkActionType, ModifyDependentEnum addInfo,int timeBetweenEventAndAction)
		{
			// The list is created on first use.
			if (this.DependentSlaveObjects == null)
				this.DependentSlaveObjects = new DependentObjectInfoList();

			DependentObjectInfo depObj;

			depObj = new DependentObjectInfo(obj,false,linkedObjectID, triggerOn, linkActionType, timeBetweenEventAndAction);

			// Both adds the entry here and mirrors it on the slave with One, so the mirroring
			// stops there. One adds the entry here only. OnlyInternal adds and mirrors only when
			// an equal entry is not already present, which stops the two objects from calling each
			// other forever.
			switch(addInfo)
			{
				case ModifyDependentEnum.Both:
					this.DependentSlaveObjects.Add(depObj);
					((IDependentSlave)obj).AddDependentMaster(this, linkedObjectID, triggerOn, linkActionType, ModifyDependentEnum.One,timeBetweenEventAndAction);
					break;
				case ModifyDependentEnum.One:
					this.DependentSlaveObjects.Add(depObj);
					break;
				case ModifyDependentEnum.OnlyInternal:
					if(!this.DependentSlaveObjects.Contains(depObj))
					{
						this.DependentSlaveObjects.Add(depObj);
						((IDependentSlave)obj).AddDependentMaster(this, linkedObjectID, triggerOn, linkActionType, addInfo,timeBetweenEventAndAction);
					}
					break;

			}
		}
		public virtual void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, LinkActionTypeEnum linkActionType)
		{
			DependentObjectInfo linkedObj;
			// Removes the first entry whose object is this master and whose trigger matches, plus
			// every other entry whose object ID is in that entry's LinkedObjectIDs. A FetchRock
			// trigger never removes anything.
			for (int i = 0; i < DependentMasterObjects.Count; i++)
			{
				if ((Object.ReferenceEquals(DependentMasterObjects[i].DependentObject, master)) &&
						(DependentMasterObjects[i].TriggerOn == trigger) && (trigger != TriggerOnEnum.FetchRock))
				{
					linkedObj = DependentMasterObjects[i];
					DependentMasterObjects.RemoveAt(i--);

					if (linkedObj.LinkedObjectIDs == null)
						break;

					// k-- steps back after a removal so the element that shifted into that slot is
					// not skipped.
					for (int k = 0; k < DependentMasterObjects.Count; k++)
					{
						if (linkedObj.LinkedObjectIDs.Contains(DependentMasterObjects[k].DependentObject.ID))
							DependentMasterObjects.RemoveAt(k--);
					}
					break;
				}
			}
		}
		public bool IsSectionInRoute(MineSection sec)
		{
			// Walks the consecutive pairs start, route steps..., end and returns true when sec
			// joins any pair in either direction. For example, the route [A] gives the pairs
			// (start,A) and (A,end). Route must not be null.
			List<Guid> SectionIDs = this.Route.GetLocationIDs();
			Guid startLocID = this.ConnectedStations[0];
			Guid endLocID = Guid.Empty;
            for (int i = 0; i <= SectionIDs.Count; i++)
            {
                if (i == SectionIDs.Count)
                    endLocID = this.ConnectedStations[1];
                else
                    endLocID = SectionIDs[i];

                if (((startLocID == sec.ConnectedStations[0]) && (endLocID == sec.ConnectedStations[1])) ||
                    ((endLocID == sec.ConnectedStations[0]) && (startLocID == sec.ConnectedStations[1])))
                {
                    return true;
                }
                else
                {
                    startLocID = endLocID;
                }
            }
			return false;
		}
		public void AddDependentMaster(IDependentObject master, List<Guid> linkedObjectIDs, TriggerOnEnum triggerOn, LinkActionTypeEnum linkActionType, ModifyDependentEnum addInfo,int timeBetweenEventAndAction)
		{
			if (this.DependentMasterObjects == null)
				this.DependentMasterObjects = new DependentObjectInfoList();

			DependentObjectInfo depObj;

			depObj = new DependentObjectInfo(master,true, linkedObjectIDs, triggerOn, linkActionType, timeBetweenEventAndAction);

			// Mirror of AddDependentSlaveObject with the roles swapped. Both mirrors the entry
			// with One, and OnlyInternal mirrors only new entries.
			switch (addInfo)
			{
				case ModifyDependentEnum.Both:
					this.DependentMasterObjects.Add(depObj);
					((IDependentMaster)master).AddDependentSlaveObject(this, linkedObjectIDs, triggerOn, linkActionType, ModifyDependentEnum.One,timeBetweenEventAndAction);
					break;
				case ModifyDependentEnum.One:
					this.DependentMasterObjects.Add(depObj);
					break;
				case ModifyDependentEnum.OnlyInternal:
					if (!this.DependentMasterObjects.Contains(depObj))
					{
						this.DependentMasterObjects.Add(depObj);
						((IDependentMaster)master).AddDependentSlaveObject(this, linkedObjectIDs, triggerOn, linkActionType, addInfo,timeBetweenEventAndAction);
					}
					break;
			}
		}
		public bool CanObjectStartWithDependencies(LinkActionTypeEnum linkActionType)
		{
			// True when there are no masters at all, or when the list reports every entry of this
			// link type as done.
			if ((this.DependentMasterObjects == null) || (DependentMasterObjects.IsAllDoneForType(linkActionType)))
			{
				return true;
			}
			return false;
		}
		#endregion DEPENDENCEIES

		#region NON AVAILABLE PERIOD HANDLING
		internal void InitializePlannedNonAvailablePeriods()
		{
			if (this.PlannedPeriodsNotAvailable != null)
			{
				this.NextNonAvailableInfo = new NextNonAvailablePeriodInfo();

				// Element 0 is the start of the period and element 1 its end. The wait fires after
				// the number of seconds until the start.
				DateTime[] periodDT = this.GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);
				if (periodDT != null)
				{
					NextNonAvailableInfo.SetNextPeriod(periodDT);
					Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_PLANNEDNONAVAILABLE, NonAvailablePeriodStarts, periodDT, (periodDT[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
				}
				else
				{
					// Without a next period the list is dropped. From then on, changes to
					// Available no longer notify the layout.
					this.PlannedPeriodsNotAvailable = null;
				}
			}
		}

		protected DateTime[] GetNextNonAvailablePeriod(DateTime now)
		{
			DateTime[] appTime = this.PlannedPeriodsNotAvailable.GetNextAppointmentTime(now);

			return appTime;
		}
		protected void NonAvailablePeriodStarts(object obj)
		{
			// The section is counted in the layout's total of unavailable sections, and the
			// Available setter below runs its side effects. The end wait is scheduled from element
			// 1 of the same array.
			this.PlannedNonAvailablePeriodOngoing = true;
			Simulator.Instance.Layout.NumberOfNonAvailableSection++;
			this.Available = false;

			DateTime[] normalizedPeriodDT = (DateTime[])obj;
			Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_PLANNEDNONAVAILABLE, NonAvailablePeriodEnds, normalizedPeriodDT, (normalizedPeriodDT[1] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
		}

		protected void NonAvailablePeriodEnds(object obj)
		{
			this.PlannedNonAvailablePeriodOngoing = false;
			// Reverses the start: the layout count goes down, the section becomes available again,
			// and the next period is looked up from the current date.
			Simulator.Instance.Layout.NumberOfNonAvailableSection--;
			this.Available = true;
			DateTime[] periodDT = this.GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);

			if (periodDT != null)
			{
				NextNonAvailableInfo.SetNextPeriod(periodDT);
				Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, WAITIDENT_PLANNEDNONAVAILABLE, NonAvailablePeriodStarts, periodDT, (periodDT[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
			}
			else
			{
				// This is cleared only after Available was set back to true, so the layout was
				// still notified of that change.
				this.PlannedPeriodsNotAvailable = null;
			}
		}
		/// <summary>
		/// Gets or sets the available.
		/// </summary>
		/// <value>The available.</value>
		public virtual bool Available
		{
			get
			{
				return available;
			}
			set
			{
				// Görs förlänga att vissa klasser implementerar denna som sin egen (t.ex. MineLocation)
				if (value != available)
				{
					available = value;
                    if (PlannedPeriodsNotAvailable != null)
                    {
                        if (Type != SectionTypeEnum.Normal && CurrentSectionUnderDevelopment != null)
                        {
                            if (this.CurrentSectionUnderDevelopment.StartLoc.Type == BaseLocation.LocationTypeEnum.Development)
                                ((MineLocation)CurrentSectionUnderDevelopment.StartLoc).AvailableForWork = value;
                            else
                                ((MineLocation)CurrentSectionUnderDevelopment.EndLoc).AvailableForWork = value;
                        }

						MineLayout layout = Simulator.Instance.Layout;
						layout.SectionAvailableChanged(this, this.available);
                    }
				}
			}
		}
		#endregion NON AVAILABLE PERIOD HANDLING

		#region PRIVATE METHODS

		private void ConnectStation(BaseLocation loc)
		{
			int idx=0;
			// FINNS DENNA ANSLUTNING REDAN TIDIGARE
			for (; idx < this.ConnectedStations.Count; idx++)
			{
				if (this.ConnectedStations[idx] == loc.ID)
					break;
			}
			if (idx < this.ConnectedStations.Count)
				throw new Exception(string.Format("Stationen {0} är redan ansluten till denna anslutning! En stations in/ut-port kan ej vara ansluten 2 gånger till samma anslutning!", loc.Name, this.Name));

			this.ConnectedStations.Add(loc.ID);
			// The first call sets StartLoc and every later call sets EndLoc, so the order of the
			// calls decides the direction of the section.
			if (this.ConnectedStations.Count == 1)
				this.StartLoc = loc;

			else
				this.EndLoc = loc;
		}

		public List<Guid> GetSectionIDsInRoute()
		{
			if (Route == null)
				return null;

			// From StartLoc, each route location is reached through the first section that
			// locNow.Sections lists for it, and locNow moves to that section's other end. The last
			// section is the one leading to EndLoc. For example, the route [A] yields
			// StartLoc.Sections[A][0] and A.Sections[EndLoc.ID][0].
			if (SectionIDsInRoute == null)
			{
				List<MineSection> availSecs = null;
				BaseLocation locNow = null;
				try
				{
					List<Guid> locIDsInRoute = route.GetLocationIDs();
					SectionIDsInRoute = new List<Guid>();
					locNow = this.StartLoc;
					availSecs = null;
					for (int i = 0; i < locIDsInRoute.Count; i++)
					{
						availSecs = locNow.Sections[locIDsInRoute[i]];
						SectionIDsInRoute.Add(availSecs[0].ID);
						locNow = (availSecs[0].StartLoc.ID == locNow.ID) ? availSecs[0].EndLoc : availSecs[0].StartLoc;
					}
					availSecs = locNow.Sections[this.EndLoc.ID];
					SectionIDsInRoute.Add(availSecs[0].ID);
				}
				catch (Exception)
				{
					// Any missing key or empty list leaves the cache empty and returns null, so
					// the next call tries again.
					SectionIDsInRoute = null;
					return null;
				}
			}

			// A copy is returned so callers cannot change the cache.
			return new List<Guid>(SectionIDsInRoute);
		}

		private bool CheckAddedRoute(RouteInfo rt)
		{
			List<BaseLocation> locs = rt.GetLocations();
			// True when this section has no route, or when none of rt's locations is already in
			// it.
			if (this.route == null)
				return true;
			for (int i = 0; i < rt.RouteLength; i++)
			{
				if (route.IsLocationInRoute(locs[i].ID))
				{
					return false;
				}
			}
			return true;
		}
		private void Check2DeleteSection(MineSection sec, MineLayout layout)
		{
			// Never deletes this section, and ignores null.
			if ((Object.ReferenceEquals(sec, this)) || (sec == null))
				return;

			if ((!layout.IsMemberOfAnyRoute(sec)) && (sec.Distance == 0))
				layout.DeleteSection(sec);
		}

		internal void CheckDependentObjects(TriggerOnEnum triggerOn)
		{
			if (this.DependentSlaveObjects != null)
			{
				// Every slave entry with a matching trigger fires once and is then removed. i--
				// keeps the loop on the element that shifted into the freed slot.
				for (int i = 0; i < this.DependentSlaveObjects.Count; i++)
				{
					if (DependentSlaveObjects[i].TriggerOn == triggerOn)
					{
						this.DependentSlaveObjects.PerformTrigger(DependentSlaveObjects[i], this);
						this.DependentSlaveObjects.RemoveAt(i--);
					}
				}
			}
		}
		#endregion

		internal void AddSpentTimeStatistics(Guid vehicleID, double time)
		{
			// Zero times are ignored, so a period with no time never creates a map.
			if (time == 0)
				return;

			if (this.CurrentSpentTimeStatistics == null)
			{
				this.CurrentSpentTimeStatistics = new Dictionary<Guid, double>();
			}

			// Times for the same vehicle are added together until CollectStatistics closes the
			// period.
			if (this.CurrentSpentTimeStatistics.ContainsKey(vehicleID))
			{
				this.CurrentSpentTimeStatistics[vehicleID] += time;
			}
			else
			{
				this.CurrentSpentTimeStatistics.Add(vehicleID, time);
			}
		}
		internal List<IDependentMaster> GetDependentMasters()
		{
			List<IDependentMaster> locations = null;
			// Returns null, not an empty list, when there are no masters.
			if ((this.DependentMasterObjects != null) && (this.DependentMasterObjects.Count > 0))
			{
				locations = new List<IDependentMaster>();
				DependentObjectInfo depInfo;
				for (int i = 0; i < DependentMasterObjects.Count; i++)
				{
					depInfo = DependentMasterObjects[i];
					locations.Add(depInfo.MasterObject);
				}
			}
			return locations;
		}
		internal List<IDependentSlave> GetDependentSlaves()
		{
			List<IDependentSlave> locations = null;
			// Returns null, not an empty list, when there are no slaves.
			if ((this.DependentSlaveObjects != null) && (this.DependentSlaveObjects.Count > 0))
			{
				locations = new List<IDependentSlave>();
				DependentObjectInfo depInfo;
				for (int i = 0; i < DependentSlaveObjects.Count; i++)
				{
					depInfo = DependentSlaveObjects[i];
					locations.Add(depInfo.SlaveObject);
				}
			}
			return locations;
		}
	}
}
