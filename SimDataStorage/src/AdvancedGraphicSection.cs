/*
 * Keeps the editor-side data of a development section that can run one of five activity types:
 * face drilling, bolting, cable bolting, long hole drilling and grouting. It holds one settings
 * object per type, plus statistics read back after a run. The global SimulationType chooses which
 * settings object is used: it picks the property window, is the one checked by Verify, and is
 * cloned into the AdvancedDevelopmentSection that CreateSimSection builds and adds to the current
 * MineLayout. After a run, CopyStatisticsFromSimSection pulls the counters back from that section,
 * and the explicit serialization pair stores the settings and, when output saving is on, the
 * statistics. The material and drill-pattern handlers keep stored material and pattern IDs
 * pointing at defined entries, and the Events setter subscribes the pattern handler.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using PelviNor;
using SimCore;
using SyvoLia.Baseclasses;
using ActivityTypeEnum = SyvoLia.Baseclasses.ActivityTypeEnum;

namespace SimDataStorage
{	/// <summary>
	/// Summary description for AdvancedGraphicSection.
	/// </summary>
	[Serializable]
    public class AdvancedGraphicSection : GraphicSection, ISerializable
	{
        #region Statistic members
        /// <summary>
        /// Filled from the simulated AdvancedDevelopmentSection by CopyStatisticsFromSimSection and
        /// stored only when GraphicLayout.SaveOutputData is set. They keep their defaults (0 or
        /// null) for a section that was never simulated or that was loaded from a file without
        /// statistics. The two per-period lists are not present in version 1 files.
        /// </summary>
        public int StatisticTotalHolesDone;
		public List<double> StatisticDRMPerPeriod;
		public MaterialStatisticsList StatisticMaterial;
		public List<int> StatisticBoltsPerPeriod;
		public int StatisticTotalPatternsDone;
		public int StatisticOnlyVehicleAtThisSection;
		public double StatisticTotalDRM;
		#endregion

        #region activity properties
        //Data for the simulation activities
        public IActivity DrillProperties = new GraphicAdvancedDrillActivity();
        /// <summary>
        /// Like DrillProperties above, each of these holds the settings for one simulation type.
        /// The current SimulationType selects which one is verified, cloned into the simulation and
        /// shown in a property window, while the others are still kept and serialized.
        /// </summary>
        public IActivity BoltProperties = new GraphicAdvancedBoltActivity();
        public IActivity CableBoltProperties = new GraphicAdvancedCableBoltActivity();
        public IActivity LongHoleProperties = new GraphicAdvancedLongHoleActivity();
        public IActivity GroutingProperties = new GraphicAdvancedGroutingActivity();
        #endregion activity properties

        #region Constructor which needs to be defined
		/// <summary>
		/// Starts from the global defaults for speed and rolling resistance and marks the section
		/// as a development section, so CreateSimSection takes its advanced branch. Each stored
		/// settings object gets UseEasySettings false, whereas the copies inside a cloned activity
		/// cycle get true in CreateSimSection.
		/// </summary>
		public AdvancedGraphicSection() : base()
		{
			//Default values for speed and rolling resistance
			mRollingResistance = GeneralSettings.DefaultRollingResistance;
			mSpeedLimitUpAndFlat = GeneralSettings.DefaultSpeedLimitUp;
			mSpeedLimitDown = GeneralSettings.DefaultSpeedLimitDown;
			DoubleLanes = GeneralSettings.DefaultDoubleLanes;
			AllowMeetingsBetweenVehicles = GeneralSettings.DefaultAllowVehiclesToMeet;
			this.DevelopmentSection = true;
			MustHaveActivityCycle = false;
			((GraphicAdvancedDrillActivity)DrillProperties).UseEasySettings = false;
			((GraphicAdvancedGroutingActivity)GroutingProperties).UseEasySettings = false;
			((GraphicAdvancedLongHoleActivity)LongHoleProperties).UseEasySettings = false;
			((GraphicAdvancedCableBoltActivity)CableBoltProperties).UseEasySettings = false;
			((GraphicAdvancedBoltActivity)BoltProperties).UseEasySettings = false;
			// Uses the two handlers as initializers once all settings objects exist: negative
			// material IDs take the first defined bit, rod, bolt or cement, and negative pattern
			// IDs take the first defined drill pattern. These calls do not subscribe to any event;
			// only the Events setter does that.
			MaterialListChanged(DataStorage.Instance.DefinedMaterials);
			DataStorage_DrillPatternListChangedEvent(DataStorage.Instance.DefinedDrillPatterns);
		}
		#endregion

        #region Default serialization - public void GetObjectData(SerializationInfo info, StreamingContext context), and one protected AdvancedGraphicSection(SerializationInfo info, StreamingContext context). Every new member needs to be added in both these methods!!
		/// <summary>
        /// 
        /// Method is called when a AdvancedGraphicSection is loaded from a file. Loading of all variables is made explicitly in this method 
        /// and below saved explicitly as well. No extra knowledge is needed.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
		protected AdvancedGraphicSection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			//Get the object data
			int version = info.GetInt32("advgsecVersion");

			// New version also affects the simulator thus it has to be implemented in the simulator as well if possible.
			switch (version)
			{
				// A version 1 file has no per-period lists, so StatisticDRMPerPeriod and
				// StatisticBoltsPerPeriod stay null after loading one.
				case 1:
					//Advanced graphic section based on advanced section
					DrillProperties = (IActivity)info.GetValue("advgsecDrillProperties",typeof(GraphicAdvancedDrillActivity));
					BoltProperties = (IActivity)info.GetValue("advgsecBoltProperties",typeof(GraphicAdvancedBoltActivity));
					CableBoltProperties = (IActivity)info.GetValue("advgsecCableBoltProperties",typeof(GraphicAdvancedCableBoltActivity));
					LongHoleProperties = (IActivity)info.GetValue("advgsecLongHoleProperties",typeof(GraphicAdvancedLongHoleActivity));
					GroutingProperties = (IActivity)info.GetValue("advgsecGroutingProperties",typeof(GraphicAdvancedGroutingActivity));
					MustHaveActivityCycle = false; // can not save activity cycle in this version
					// Statistics are read only if output saving is on at load time. When the file
					// was written without them, the first missing key throws and the empty catch
					// swallows it; fields read before that point are kept and the rest keep their
					// defaults.
					if (GraphicLayout.SaveOutputData)
					{
						try 
						{
							StatisticTotalHolesDone = info.GetInt32("agsecSTHD");
							StatisticMaterial = (MaterialStatisticsList)info.GetValue("agsecStatM",typeof(MaterialStatisticsList));
							StatisticTotalPatternsDone = info.GetInt32("agsecSPD");
							StatisticOnlyVehicleAtThisSection = info.GetInt32("agsecSOVAS");
							StatisticTotalDRM = info.GetDouble("agsecSTDRM");
						}
						catch{}
					}
					break;

				// The format GetObjectData writes: the same keys as version 1 plus the two
				// per-period lists.
				case 2:
					//Advanced graphic section based on advanced section
					DrillProperties = (IActivity)info.GetValue("advgsecDrillProperties",typeof(GraphicAdvancedDrillActivity));
					BoltProperties = (IActivity)info.GetValue("advgsecBoltProperties",typeof(GraphicAdvancedBoltActivity));
					CableBoltProperties = (IActivity)info.GetValue("advgsecCableBoltProperties",typeof(GraphicAdvancedCableBoltActivity));
					LongHoleProperties = (IActivity)info.GetValue("advgsecLongHoleProperties",typeof(GraphicAdvancedLongHoleActivity));
					GroutingProperties = (IActivity)info.GetValue("advgsecGroutingProperties",typeof(GraphicAdvancedGroutingActivity));
					MustHaveActivityCycle = false; // can not save activity cycle in this version
					if (GraphicLayout.SaveOutputData)
					{
						try 
						{
							StatisticTotalHolesDone = info.GetInt32("agsecSTHD");
							StatisticDRMPerPeriod = (List<double>)info.GetValue("agsecStatDRM", typeof(List<double>));
							StatisticMaterial = (MaterialStatisticsList)info.GetValue("agsecStatM",typeof(MaterialStatisticsList));
							StatisticBoltsPerPeriod = (List<int>)info.GetValue("agsecSBPP", typeof(List<int>));
							StatisticTotalPatternsDone = info.GetInt32("agsecSPD");
							StatisticOnlyVehicleAtThisSection = info.GetInt32("agsecSOVAS");
							StatisticTotalDRM = info.GetDouble("agsecSTDRM");
						}
						catch{}
					}
					break;
				// Any other version number stops the load with an exception instead of returning a
				// partly filled section.
				default:
					throw new Exception("Not supported version for advanced graphic section class!");
			}
		}

		/// <summary>
        /// 
        /// Method is called when a AdvancedGraphicSection is saved in a file. Saving of all variables is made explicitly in this method 
        /// and above extracted explicitly as well. No extra knowledge is needed.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			//Save the object data
			base.GetObjectData(info,context);
			//always save using newest version
			info.AddValue("advgsecVersion",2);

			// Keys here must match those read in the version 2 branch of the serialization
			// constructor. All five settings objects are saved, whatever the current simulation
			// type is.
			info.AddValue("advgsecDrillProperties",DrillProperties);
			info.AddValue("advgsecBoltProperties",BoltProperties);
			info.AddValue("advgsecCableBoltProperties",CableBoltProperties);
			info.AddValue("advgsecLongHoleProperties",LongHoleProperties);
			info.AddValue("advgsecGroutingProperties",GroutingProperties);
			// The same flag is checked on load. A file saved with it off holds no statistic keys,
			// so a later load with it on falls into the empty catch and leaves the statistics at
			// their defaults.
			if (GraphicLayout.SaveOutputData)
			{
				info.AddValue("agsecSTHD",StatisticTotalHolesDone);
				info.AddValue("agsecStatDRM", StatisticDRMPerPeriod);
				info.AddValue("agsecStatM",StatisticMaterial);
				info.AddValue("agsecSBPP", StatisticBoltsPerPeriod);
				info.AddValue("agsecSPD",StatisticTotalPatternsDone);
				info.AddValue("agsecSOVAS",StatisticOnlyVehicleAtThisSection);
				info.AddValue("agsecSTDRM",StatisticTotalDRM);	
			}		
		}
        #endregion

        #region Implement all virtual methods (with the help of switches) and create the created simulation section
		/// <summary>
		/// Returns the editor form for the current simulation type; the given sections are edited
		/// together, and a null or empty list means only this section is shown. Grouting has no
		/// form and yields null, and any type not listed throws.
		/// </summary>
		public override Form GetPropertyWindow(DirtyDelegate dirtyCallback, GraphicSection[] list)
		{
			switch (DataStorage.Instance.Settings.SimulationType)
			{
				case ActivityTypeEnum.FaceDrilling:
					PropertyBoxes.PropertySectionFaceDrill f = null; //Default is the last section and this section is added.
					if (list == null || list.Length == 0)
					{
						f = new PropertyBoxes.PropertySectionFaceDrill(new GraphicSection[] { this }, dirtyCallback);
					}
					else
					{
						f = new PropertyBoxes.PropertySectionFaceDrill(list, dirtyCallback);
					}
					return f;
				case ActivityTypeEnum.Bolt:
					PropertyBoxes.PropertySectionBolting b = null; //Default is the last section and this section is added.
					if (list == null || list.Length == 0)
					{
						b = new PropertyBoxes.PropertySectionBolting(new GraphicSection[] { this }, dirtyCallback);
					}
					else
					{
						b = new PropertyBoxes.PropertySectionBolting(list, dirtyCallback);
					}
					return b;
				case ActivityTypeEnum.CableBolting:
					PropertyBoxes.PropertySectionCableBolting cb = null; //Default is the last section and this section is added.
					if (list == null || list.Length == 0)
					{
						cb = new PropertyBoxes.PropertySectionCableBolting(new GraphicSection[] { this }, dirtyCallback);
					}
					else
					{
						cb = new PropertyBoxes.PropertySectionCableBolting(list, dirtyCallback);
					}
					return cb;
				case ActivityTypeEnum.LongHoleDrilling:
					PropertyBoxes.PropertySectionLongHoleDrilling lhd = null; //Default is the last section and this section is added.
					if (list == null || list.Length == 0)
					{
						lhd = new PropertyBoxes.PropertySectionLongHoleDrilling(new GraphicSection[] { this }, dirtyCallback);
					}
					else
					{
						lhd = new PropertyBoxes.PropertySectionLongHoleDrilling(list, dirtyCallback);
					}
					return lhd;
				case ActivityTypeEnum.Grouting:
					return null;
				default:
					throw new Exception(String.Format("Cannot handle the simulation type {0} for advanced section! Upgrade program!", DataStorage.Instance.Settings.SimulationType));

			}
		}

		/// <summary>
		/// Builds the simulation object for this section. For a development section it also adds
		/// the object to the current layout and stores it in SimSection, which
		/// CopyStatisticsFromSimSection reads back after the run.
		/// </summary>
		public override MineSection CreateSimSection(SyvoLia.Baseclasses.BaseLocation loc1, SyvoLia.Baseclasses.BaseLocation loc2)
		{
			//Create a new section with the same data
			MineLayout bl = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
			if (DevelopmentSection)
			{
				//One section per section
				DirectionEnum d = DirectionEnum.Free;
				// A section that is not directed may be developed either way (Free); a directed
				// one gets Negative when reversed and Positive otherwise.
				if (this.IsDirected())
				{
					if (this.IsReversed())
					{
						d = DirectionEnum.Negative;
					}
					else
					{
						d = DirectionEnum.Positive;
					}
				}
				// Built as MineLayout.CreateDevSection builds a development section (the layout has no
				// method of its own for the advanced one).
				AdvancedDevelopmentSection csa = new AdvancedDevelopmentSection(this as SectionData, loc1, loc2, length);
				csa.AllowedDevelopmentDirection = d;
				bl.AddSection(csa);
				// The rock profile ID is resolved from the GUID only once: a negative ID with a
				// non-empty GUID is looked up and stored back into RockPropertyIDForSimulation, so
				// later calls reuse it.
				if (((this.RockPropertyIDForSimulation < 0) && (!this.rockPropertyGUID.Equals(Guid.Empty))))
				{
					RockPropertyIDForSimulation = DataStorage.Instance.DefinedRockProfiles.FindProfile(rockPropertyGUID).ID;
				}
				csa.RockProfileID = RockPropertyIDForSimulation;

				IActivity activity = null;
                GraphicAdvancedBoltActivity gba;
                GraphicAdvancedCableBoltActivity gaclb;
                GraphicAdvancedLongHoleActivity galh;
                GraphicAdvancedGroutingActivity gag;
				// Only the settings of the current simulation type are cloned; the clone is what
				// goes into the activity cycle, and the type-specific adjustments below are made
				// on it.
				switch (DataStorage.Instance.Settings.SimulationType)
				{
					case ActivityTypeEnum.FaceDrilling:
						activity = DrillProperties.Clone();
						break;
					case ActivityTypeEnum.Bolt:
						gba = (GraphicAdvancedBoltActivity)((GraphicAdvancedBoltActivity)BoltProperties).Clone();
						activity = (IActivity)gba;
						// If the chosen bolt is not used with cement, the clone drops its cement
						// (CementID -1). A negative BoltID skips the material lookup and keeps the
						// cement as it is.
						if (gba.BoltID >= 0 && !((GraphicBoltMaterialInfo)DataStorage.Instance.DefinedMaterials.FindMaterial(gba.BoltID)).UsedWithCement)
						{
							gba.CementID = -1;
						}
						break;
					case ActivityTypeEnum.CableBolting:
						 gaclb = (GraphicAdvancedCableBoltActivity)((GraphicAdvancedCableBoltActivity)CableBoltProperties).Clone();
						// Cable bolting and long hole drilling need the pattern object itself, so
						// the stored DrillPatternID is resolved against the defined patterns at
						// this point.
						gaclb.DrillPattern = (DrillPattern)DataStorage.Instance.DefinedDrillPatterns.FindDrillPattern(gaclb.DrillPatternID);
						activity = gaclb;
						break;
					case ActivityTypeEnum.LongHoleDrilling:
						 galh = (GraphicAdvancedLongHoleActivity)((GraphicAdvancedLongHoleActivity)LongHoleProperties).Clone();
						galh.DrillPattern = (DrillPattern)DataStorage.Instance.DefinedDrillPatterns.FindDrillPattern(galh.DrillPatternID);
						activity = galh;
						// For long hole drilling the rod ID is also copied onto the section
						// itself.
						csa.RodID = galh.RodID;
						break;
					case ActivityTypeEnum.Grouting:
						 gag = (GraphicAdvancedGroutingActivity)((GraphicAdvancedGroutingActivity)GroutingProperties).Clone();
						 activity = gag;
						break;
					default:
						break;
				}

				// Without a cycle, or with one that has no activity of this type, a fresh cycle
				// holds only the cloned activity. That activity is therefore at index 0 and
				// decides the advance length.
				if (ActivityCycle == null || ActivityCycle.FindActivity(activity.Type) == null)
				{
					//Create an standard activity cycle
					csa.Cycle = new ActivityCycle(-1);
					csa.Cycle.AddActivity((SyvoLia.Baseclasses.Activity)activity);
					if (csa.StartInfo != null)
					{
						csa.StartInfo.ActivityIndex = 0;
					}
					csa.Index4ActivityThatDecidesAdvanceLength = 0;
				}
				else if (ActivityCycle != null && ActivityCycle.FindActivity(activity.Type) != null)
				{
					//use the current activity cycle
					csa.Cycle = (ActivityCycle)ActivityCycle.Clone(-1);
					IActivity act = null;
					act = (IActivity)csa.Cycle.FindActivity(ActivityTypeEnum.FaceDrilling);
					if (act != null)
					{
						((GraphicAdvancedDrillActivity)act).UseEasySettings = true;
					}
					act = (IActivity)csa.Cycle.FindActivity(ActivityTypeEnum.Bolt);
					if (act != null)
					{
						((GraphicAdvancedBoltActivity)act).UseEasySettings = true;
					}
					act = (IActivity)csa.Cycle.FindActivity(ActivityTypeEnum.CableBolting);
					if (act != null)
					{
						((GraphicAdvancedCableBoltActivity)act).UseEasySettings = true;
					}
					act = (IActivity)csa.Cycle.FindActivity(ActivityTypeEnum.LongHoleDrilling);
					if (act != null)
					{
						((GraphicAdvancedLongHoleActivity)act).UseEasySettings = true;
					}
					act = (IActivity)csa.Cycle.FindActivity(ActivityTypeEnum.Grouting);
					if (act != null)
					{
						((GraphicAdvancedGroutingActivity)act).UseEasySettings = true;
					}

					// Example: in a bolting run with a cycle of face drilling, bolting and
					// grouting, i is 1. The cloned bolt entry at 1 is removed, the bolt clone is
					// inserted at 1, and index 1 becomes the activity that decides the advance
					// length. Only the first entry of that type is replaced.
					int i = csa.Cycle.FirstIndexOf(activity.Type);

					csa.Cycle.RemoveAt(i);
					csa.Index4ActivityThatDecidesAdvanceLength = i;
					csa.Cycle.InsertActivity(i, (SyvoLia.Baseclasses.Activity)activity);
					if (csa.StartInfo != null)
					{
						//some old files do not have start info!!!
						csa.StartInfo.ActivityIndex = 0;
					}
				}

				// The new section starts not done and not available; the remaining assignments
				// carry this section's editor values over to it.
				csa.SectionDone = false;		
				csa.Available = false;
				csa.UserPriority = m_UserPrio;
				csa.Area = m_Area;
				csa.Distance = length;
				// Production distance is the section length plus productionDistanceDiff; for
				// example, a length of 40 and a diff of 5 give 45.
				csa.ProductionDistance = csa.Distance + productionDistanceDiff;
				csa.RollingResistance = mRollingResistance;
				csa.SpeedLimitUp = mSpeedLimitUpAndFlat;
				csa.SpeedLimitDown = mSpeedLimitDown;
				csa.DoubleLanes = DoubleLanes;
				csa.AllowMeetingsBetweenVehicles = AllowMeetingsBetweenVehicles;
				csa.MustExist = true;
				csa.Name = description;
				csa.SetID(ID);

				// Cement entries are translated from material GUIDs to material IDs, and an empty
				// GUID becomes ID -1. Channels and litres per meter are copied in both cases, and
				// the second constructor argument is 0 for every entry.
				if (CementData != null)
				{
					csa.CementData = new CementTypeInfo[CementData.Length];
					GraphicMaterialInfo cement = null;
					for (int i = 0; i < CementData.Length; i++)
					{
						if (CementData[i].CementGuid != Guid.Empty)
						{
							cement = DataStorage.Instance.DefinedMaterials.FindMaterial(CementData[i].CementGuid);
							csa.CementData[i] = new CementTypeInfo(cement.ID, (double)0);
							csa.CementData[i].Chans2Use = CementData[i].Chans2Use;
							csa.CementData[i].LitresPerMeter = CementData[i].LitresPerMeter;
						}
						else
						{
							csa.CementData[i] = new CementTypeInfo(-1, (double)0);
							csa.CementData[i].Chans2Use = CementData[i].Chans2Use;
							csa.CementData[i].LitresPerMeter = CementData[i].LitresPerMeter;
						}
					}
				}
				this.SimSection = csa;
				return csa;
			}
			else
			{
				// Non-development sections become plain layout sections. They get no activity
				// cycle, rock profile or cement data, and SimSection is not set for them here.
				MineSection cs = bl.CreateSection(this as SectionData, loc1, loc2, length, Guid.Empty);
				cs.SetID(ID);
				cs.RollingResistance = mRollingResistance;
				cs.SpeedLimitUp = mSpeedLimitUpAndFlat;
				cs.SpeedLimitDown = mSpeedLimitDown;
				cs.DoubleLanes = DoubleLanes;
				cs.MustExist = true;
				cs.Name = description;
				return cs;
			}
		}
        #endregion

		/// <summary>
		/// Creates the preconditions that are needed for all operations in the simulation to run.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

		}

		/// <summary>
		/// Release all created resources!
		/// </summary>
		public override void CleanUp()
		{
			base.CleanUp();
			// Setting Events to false unsubscribes the drill-pattern handler, so a cleaned-up
			// section no longer reacts to changes in the pattern list.
			Events = false;
		}

		/// <summary>
		/// Verifies the graphic section.
		/// </summary>
		/// <param name="checkedCycles"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		public override bool Verify(ref ActivityCycleList checkedCycles, out string error)
		{
			error = "";
			// The settings of the current simulation type are checked only when the base checks
			// pass, and their message is prefixed with the section description.
			bool allright = base.Verify(ref checkedCycles, out error);
			if (allright)
			{
				string errors = "";
				bool b = true;
				switch (DataStorage.Instance.Settings.SimulationType)
				{
					case ActivityTypeEnum.FaceDrilling:
						b = DrillProperties.Verify(out errors);
						break;
					case ActivityTypeEnum.Bolt:
						b = BoltProperties.Verify(out errors);
						break;
					case ActivityTypeEnum.CableBolting:
						b = CableBoltProperties.Verify(out errors);
						break;
					case ActivityTypeEnum.LongHoleDrilling:
						b = LongHoleProperties.Verify(out errors);
						break;
					case ActivityTypeEnum.Grouting:
						b = GroutingProperties.Verify(out errors);
						break;
					default:
						// An unlisted type leaves b true but still adds a message, so the section
						// fails verification.
						error += String.Format("Cannot have an advanced graphic section for the simulation type {0}!\n", DataStorage.Instance.Settings.SimulationType);
						break;
				}
				if (!b)
				{
					error += String.Format("At section {0}: {1}", description, errors);
				}
			}
			// The result depends on the error text alone: any message, whether from the base or
			// from here, makes the method return false.
			if (error == "")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        #region Event handlers and check methods to check if the changed material list has any influence on this advanced graphic section
		/// <summary>
		/// Checks all defined material lists (only those relevant for advanced graphic sections) if anything is changed. Can also be used to set the initial values.
		/// </summary>
		/// <param name="list"></param>
		public override void MaterialListChanged(GraphicMaterialList list)
		{
			// A null list changes nothing, not even in the base class.
			if (list == null)
			{
				return;
			}
			base.MaterialListChanged(list);
			// Candidates for unset IDs come from the globally defined materials, while set IDs are
			// checked against the passed list. The two are the same list when this is called from
			// the constructor.
			GraphicMaterialInfo[] drillbits = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
			//Check  the long hole properties first

			if (((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillbitID >= 0)
			{
				// Each bit ID follows one rule. A set ID that the list no longer contains is
				// cleared to -1 and stays cleared for this call, and a negative ID takes the first
				// defined bit if there is one. Example: deleting bit 4 gives -1 now, and the first
				// bit on the next change.
				if (list.FindMaterial(((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillbitID) == null)
				{
					((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillbitID = -1;
				}
			}
			else
			{
				if (drillbits != null)
				{
					((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillbitID = drillbits[0].ID;
				}
			}
			//Then comes the bolt activity if there is anything to choose
			if (((GraphicAdvancedBoltActivity)BoltProperties).DrillbitID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedBoltActivity)BoltProperties).DrillbitID) == null)
				{
					((GraphicAdvancedBoltActivity)BoltProperties).DrillbitID = -1;
				}
			}
			else
			{
				if (drillbits != null)
				{
					((GraphicAdvancedBoltActivity)BoltProperties).DrillbitID = drillbits[0].ID;
				}
			}
			//Same for cable bolts and drilling
			if (((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillbitID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillbitID) == null)
				{
					((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillbitID = -1;
				}
			}
			else
			{
				if (drillbits != null)
				{
					((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillbitID = drillbits[0].ID;
				}
			}
			//Grouting
			if (((GraphicAdvancedGroutingActivity)GroutingProperties).DrillbitID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedGroutingActivity)GroutingProperties).DrillbitID) == null)
				{
					((GraphicAdvancedGroutingActivity)GroutingProperties).DrillbitID = -1;
				}
			}
			else
			{
				if (drillbits != null)
				{
					((GraphicAdvancedGroutingActivity)GroutingProperties).DrillbitID = drillbits[0].ID;
				}
			}
			// Face drilling has two bit IDs, small and big, and each one goes through the same
			// rule as the other activities.
			if (((GraphicAdvancedDrillActivity)DrillProperties).SmallDrillbitID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedDrillActivity)DrillProperties).SmallDrillbitID) == null)
				{
					((GraphicAdvancedDrillActivity)DrillProperties).SmallDrillbitID = -1;
				}
			}
			else
			{
				if (drillbits != null)
				{
					((GraphicAdvancedDrillActivity)DrillProperties).SmallDrillbitID = drillbits[0].ID;
				}
			}
			if (((GraphicAdvancedDrillActivity)DrillProperties).BigDrillbitID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedDrillActivity)DrillProperties).BigDrillbitID) == null)
				{
					((GraphicAdvancedDrillActivity)DrillProperties).BigDrillbitID = -1;
				}
			}
			else
			{
				if (drillbits != null)
				{
					((GraphicAdvancedDrillActivity)DrillProperties).BigDrillbitID = drillbits[0].ID;
				} 
			}
			GraphicMaterialInfo[] rods = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Rod);
			// Unlike the bits, a rod ID that has vanished is cleared and at once replaced by the
			// first defined rod when there is one.
			if (((GraphicAdvancedLongHoleActivity)LongHoleProperties).RodID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedLongHoleActivity)LongHoleProperties).RodID) == null)
				{
					((GraphicAdvancedLongHoleActivity)LongHoleProperties).RodID = -1;
                    if (rods != null)
                    {
                        ((GraphicAdvancedLongHoleActivity)LongHoleProperties).RodID = rods[0].ID;
                    }
				}
			}
			else
			{
				if (rods != null)
				{
					((GraphicAdvancedLongHoleActivity)LongHoleProperties).RodID = rods[0].ID;
				}
			}
			GraphicMaterialInfo[] temp;
			GraphicMaterialInfo[] bolts = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bolt);
			GraphicMaterialInfo[] cbolts = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.CementBolt);
			// Bolt candidates are the plain bolts followed by the cement bolts. Example: bolts A
			// and B with cement bolt C give A, B, C, so A is chosen. With no plain bolts C is
			// chosen, and with no cement bolts only the plain ones are used.
			if (bolts != null && cbolts != null)
			{
				temp = new GraphicMaterialInfo[bolts.Length + cbolts.Length];
				Array.Copy(bolts, 0, temp, 0, bolts.Length);
				Array.Copy(cbolts, 0, temp, bolts.Length, cbolts.Length);
				bolts = temp;
			}
			else if (bolts == null)
			{
				bolts = cbolts;
			}
			if (((GraphicAdvancedBoltActivity)BoltProperties).BoltID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedBoltActivity)BoltProperties).BoltID) == null)
				{
					((GraphicAdvancedBoltActivity)BoltProperties).BoltID = -1;
				}
			}
			else
			{
				if (bolts != null)
				{
					((GraphicAdvancedBoltActivity)BoltProperties).BoltID = bolts[0].ID;
				}
			}
			// Cement is tracked only for the bolt activity; CreateSimSection later clears it on
			// the clone when the chosen bolt is not used with cement.
			GraphicMaterialInfo[] cements = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Cement);
			if (((GraphicAdvancedBoltActivity)BoltProperties).CementID >= 0)
			{
				if (list.FindMaterial(((GraphicAdvancedBoltActivity)BoltProperties).CementID) == null)
				{
					((GraphicAdvancedBoltActivity)BoltProperties).CementID = -1;
				}
			}
			else
			{
				if (cements != null)
				{
					((GraphicAdvancedBoltActivity)BoltProperties).CementID = cements[0].ID;
				}
			}
		}
        #endregion

		/// <summary>
		/// Uses the data in simSection to set the corresponding variables in this adv graphic section
		/// </summary>
		public override void CopyStatisticsFromSimSection()
		{
			// The casts expect SimSection to be the AdvancedDevelopmentSection stored by
			// CreateSimSection. The lists and material statistics are assigned by reference, so
			// after this they are the simulation section's own objects.
			if (SimSection != null)
			{
				StatisticTotalHolesDone = ((AdvancedDevelopmentSection)SimSection).StatisticTotalHolesDone;
				StatisticDRMPerPeriod = ((AdvancedDevelopmentSection)SimSection).StatisticDRMPerPeriod;
				StatisticMaterial = ((AdvancedDevelopmentSection)SimSection).StatisticMaterial;
				StatisticBoltsPerPeriod = ((AdvancedDevelopmentSection)SimSection).StatisticBoltsPerPeriod;
				StatisticTotalPatternsDone = ((AdvancedDevelopmentSection)SimSection).StatisticTotalPatternsDone;
				StatisticOnlyVehicleAtThisSection = ((AdvancedDevelopmentSection)SimSection).StatisticOnlyVehicleAtThisSection;
				StatisticTotalDRM = ((AdvancedDevelopmentSection)SimSection).StatisticTotalDRM;
				base.CopyStatisticsFromSimSection();
			}
			else
			{
				//There is no simulation section - this section is never used in the sim!
				HasBeenDeveloped = false;
				// A section that was never turned into a simulation section is marked as not
				// developed, and the call is passed on to each of its segments instead.
				ArrayList segments = GetSegments();
				if (segments != null)
				{
					for (int i = 0; i < segments.Count; i++)
					{
						((GraphicSection)segments[i]).CopyStatisticsFromSimSection();
					}
				}
			}
		}

		/// <summary>
		/// Counts how many times the settings of the current simulation type use each consumable
		/// ID, adding to counts already in the table. Values are unboxed as int, so existing
		/// entries must hold ints. Example: two bolting sections with bit 7 leave 7 mapped to 2.
		/// Face drilling adds both its small and big bit, so equal IDs count twice for one section,
		/// and an unset bit counts under -1.
		/// </summary>
		public void GetUniqueConsumablesUsed(Hashtable uniqueConsumables, GraphicMaterialInfo.MaterialType materialType)
        {
            int id = 0;
            ActivityTypeEnum type = DataStorage.Instance.Settings.SimulationType;
            switch (type)
            {
                case ActivityTypeEnum.FaceDrilling:
                    GraphicAdvancedDrillActivity gad = (GraphicAdvancedDrillActivity)DrillProperties;
                    id = gad.SmallDrillbitID;
                    if (!uniqueConsumables.Contains(id))
                    {
                        uniqueConsumables.Add(id, 1);
                    }
                    else
                    {
                        uniqueConsumables[id] = (int)uniqueConsumables[id] + 1;
                    }
                    id = gad.BigDrillbitID;
                    if (!uniqueConsumables.Contains(id))
                    {
                        uniqueConsumables.Add(id, 1);
                    }
                    else
                    {
                        uniqueConsumables[id] = (int)uniqueConsumables[id] + 1;
                    }
                    break;
                case ActivityTypeEnum.Bolt:
                    GraphicAdvancedBoltActivity gbot = (GraphicAdvancedBoltActivity)BoltProperties;
                    id = gbot.DrillbitID;
                    if (!uniqueConsumables.Contains(id))
                    {
                        uniqueConsumables.Add(id, 1);
                    }
                    else
                    {
                        uniqueConsumables[id] = (int)uniqueConsumables[id] + 1;
                    }
                    break;
                case ActivityTypeEnum.CableBolting:
                    GraphicAdvancedCableBoltActivity gcb = (GraphicAdvancedCableBoltActivity)CableBoltProperties;
                    id = gcb.DrillbitID;
                    if (!uniqueConsumables.Contains(id))
                    {
                        uniqueConsumables.Add(id, 1);
                    }
                    else
                    {
                        uniqueConsumables[id] = (int)uniqueConsumables[id] + 1;
                    }
                    break;
                case ActivityTypeEnum.Grouting:
                    GraphicAdvancedGroutingActivity ggt = (GraphicAdvancedGroutingActivity)GroutingProperties;
                    id = ggt.DrillbitID;
                    if (!uniqueConsumables.Contains(id))
                    {
                        uniqueConsumables.Add(id, 1);
                    }
                    else
                    {
                        uniqueConsumables[id] = (int)uniqueConsumables[id] + 1;
                    }
                    break;
                case ActivityTypeEnum.LongHoleDrilling:
                    GraphicAdvancedLongHoleActivity glk = (GraphicAdvancedLongHoleActivity)LongHoleProperties;
                    id = glk.DrillbitID;
                    if (!uniqueConsumables.Contains(id))
                    {
                        uniqueConsumables.Add(id, 1);
                    }
                    else
                    {
                        uniqueConsumables[id] = (int)uniqueConsumables[id] + 1;
                    }
                    break;
                default:
                    throw new Exception("Invalid simulation type when collecting unique consumables!");
            }

        }

        #region Subscribe or not to the events (also unsubscribe when doing cleanup).
        /// <summary>
		/// Enables or disables e.g. event receiving
		/// </summary>
		public override bool Events
		{
			get
			{
				return base.Events;
			}
			set
			{
				// Acts only on a real change, so setting true repeatedly never adds the handler
				// twice. Removal works with a new delegate because delegates compare equal by
				// target and method.
				if (value != Events)
				{
					base.Events = value;
					if (value)
					{
						DataStorage.DrillPatternListChangedEvent += new DataStorage.DrillPatternListChangedDelegate(DataStorage_DrillPatternListChangedEvent);
					}
					else
					{
						DataStorage.DrillPatternListChangedEvent -= new DataStorage.DrillPatternListChangedDelegate(DataStorage_DrillPatternListChangedEvent);
					}
				}
			}
		}
        #endregion

		/// <summary>
		/// Returns the current properties used in the current simulation type.
		/// </summary>
		public IActivity CurrentSimulationActivity
		{
			get
			{
				// Reads OutputSettings.SimulationType, while the other members of this class
				// switch on Settings.SimulationType.
				switch (DataStorage.Instance.OutputSettings.SimulationType)
				{
					case ActivityTypeEnum.Bolt:
						return BoltProperties;
					case ActivityTypeEnum.CableBolting:
						return CableBoltProperties;
					case ActivityTypeEnum.FaceDrilling:
						return DrillProperties;
					case ActivityTypeEnum.Grouting:
						return GroutingProperties;
					case ActivityTypeEnum.LongHoleDrilling:
						return LongHoleProperties;
					default:
						throw new Exception("Not supported simulation type");
				}
			}
		}

		/// <summary>
		/// Keeps both drill-pattern IDs valid. An ID missing from the new list is cleared, and then
		/// a negative ID takes the first pattern if the list is not empty, so a deleted pattern is
		/// replaced within the same call. Example: removing pattern 3 from a list that starts with
		/// pattern 1 leaves ID 1. A null list changes nothing.
		/// </summary>
		private void DataStorage_DrillPatternListChangedEvent(GraphicDrillPatternList list)
		{
			if (list != null && ((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillPatternID >= 0)
			{
				if (list.FindDrillPattern(((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillPatternID) == null)
				{
					((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillPatternID = -1;
				}
			}
			if (list != null && list.Count > 0)
			{
				if (((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillPatternID < 0)
				{
					((GraphicAdvancedLongHoleActivity)LongHoleProperties).DrillPatternID = list[0].ID;
				}
			}
			if (list != null && ((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillPatternID >= 0)
			{
				if (list.FindDrillPattern(((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillPatternID) == null)
				{
					((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillPatternID = -1;
				}
			}
			if (list != null && list.Count > 0)
			{
				if (((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillPatternID < 0)
				{
					((GraphicAdvancedCableBoltActivity)CableBoltProperties).DrillPatternID = list[0].ID;
				}
			}
		}
    }
	// end of class AdvancedGraphicSection
}
