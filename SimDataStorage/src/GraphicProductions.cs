/*
 * Defines three layout-side locations (a tent, a backfill plant and a backfill recipient). Each
 * keeps its editable settings, serialises them under its own versioned keys, and builds a matching
 * simulation object in CreateSimLocation, keeping a reference to it in SimLocation. The tent and
 * the plant each own a loading-and-transport activity. That activity is cloned into the sim
 * object, and its destination IDs are rewritten when another location's ID changes. The plant and
 * the recipient also map to their own database tables: InitDataset prepares each table's schema,
 * adapter and relation to the objects table, SaveToDatabase adds one row per object, and
 * LoadFromDatabase reads that row back by object ID.
 */
using System;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.Serialization;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using SimBasics;
using SyvoLia.Baseclasses;

using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
	/// <summary>
	/// A loading-bay location whose settings are copied into a TentLocation for simulation, and
	/// which receives a periodic free-amount statistic back from the sim object after a run.
	/// </summary>
	[Serializable]
	public class GraphicTentLocation : BaseGraphicLocation, ISerializable, ILoadingTransportStatisticsPeriod
	{	// Variables
		/// <summary>
		/// Built as a sequential activity; the constructor switches off its per-distance timing,
		/// and RemoveUseFaceProfiles does so again after clearing face-profile times.
		/// </summary>
		private GraphicActivity loadingAndTransportActivity = new
			GraphicActivity(ActivityTypeEnum.Sequential, false);

		/// <summary>
		/// Percentage from 0 to 100, enforced only through the TriggerFillLevel setter;
		/// deserialisation writes the field directly.
		/// </summary>
		private int triggerFillLevel = 100;

		public long StartAmountInKilos;

		/// <summary>
		/// The same -1 sentinel is passed unchanged to the sim location's MTBFInSeconds, so a new
		/// tent starts with failures switched off.
		/// </summary>
		private int mTBFInSeconds = -1; // Means no MTTR or MTBF at all!
		private int mTTRInSeconds;
		private int mTTRDeviation;

		public bool AlwaysTransport			= true;
		/// <summary>
		/// Two dates copied into the sim location by CreateSimLocation, which keeps only their date
		/// part.
		/// </summary>
		public DateTime[] TransportDates	= new DateTime[2];

		/// <summary>
		/// Copied unchanged to the sim location; a new tent starts at -1.
		/// </summary>
		public int ControlObjectID			= -1;
		/// <summary>
		/// Empty means no rock profile is looked up; RockPropertyListChanged resets this to empty
		/// when its profile disappears from the list.
		/// </summary>
		public Guid AllowedRockProfile		= Guid.Empty;
		public int MaxPriority = 100;
		#region Statistics

		public bool EnableLoadingTransportFrequentyStatistics;
		/// <summary>
		/// Filled from the sim location by CopyStatisticsFromSimLocation, and serialised only when
		/// GraphicLayout.SaveOutputData is set.
		/// </summary>
		public List<double> StatisticPeriodicFreeAmountKilos;

		#endregion
		#region Construction/Destruction
		
		/// <summary>
		/// The capacity of 1000000 kilos set here is what CreateSimLocation passes on as the sim
		/// location's MaximumCapacity unless it is edited.
		/// </summary>
		public GraphicTentLocation()
			: base(LocationTypeEnum.LoadingBay)
		{	// To set some standard values
			this.LocationSpecificType				= LocationEnum.Tent;
			this.loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.None;

			this.MaximumCapacityKilo = 1000000;
		}
		
		/// <summary>
		/// Streams at version 1 or 2 are accepted, but GetObjectData only writes version 2, so
		/// version 1 is read-only legacy input.
		/// </summary>
		protected GraphicTentLocation(SerializationInfo info, 
			StreamingContext context) : base(info, context)
		{	// To get the values from a serialised step
			int version							= info.GetInt32("gtlVersion");
			// Set before reading any fields, so the location type is Tent even if a later read
			// throws.
			this.LocationSpecificType			= LocationEnum.Tent;
			switch (version)
			{
				case 1:
				case 2:
					// The stream's activity replaces the one the field initialiser created,
					// including its per-distance timing setting.
					this.loadingAndTransportActivity = (GraphicActivity) info.GetValue("gtlLoadTransport", typeof(GraphicActivity));
					// Only version 1 streams carry a mine area; version 2 relies on what the base
					// class restored.
					if(version == 1)
						this.Area							= info.GetInt32("gtlMineArea");
					this.triggerFillLevel				= info.GetInt32("gtlTriggerLevel");
					// The reads run in a fixed order, and the first missing key throws and is
					// swallowed, so every field after it keeps its initialiser default. For
					// example, a stream without "gtlMTBF" keeps StartAmountInKilos but leaves MTBF
					// at -1 and AlwaysTransport at true.
					try
					{
						this.StartAmountInKilos				= info.GetInt64("gtlStartAmount");
						this.mTBFInSeconds					= info.GetInt32("gtlMTBF");
						this.mTTRInSeconds					= info.GetInt32("gtlMTTR");
						this.mTTRDeviation					= info.GetInt32("gtlMTTRdev");
						this.AlwaysTransport				= info.GetBoolean("splTrnspAlways");
						this.TransportDates					= (DateTime[])info.GetValue("splTrnspPeriod", typeof(DateTime[]));
						// A second, inner guard lets a stream that stops anywhere after the
						// transport dates still keep the values already read.
						try
						{
							this.ControlObjectID				= info.GetInt32("splCtrlID");
							this.MaxPriority					= info.GetInt32("gtlMaxPrio");

							this.EnableLoadingTransportFrequentyStatistics = info.GetBoolean("UseLTStat");
							this.AllowedRockProfile				= (Guid)info.GetValue("splRockGuid", typeof(Guid));
							// Must be last, as in older files this field does not exist........
							if (GraphicLayout.SaveOutputData)
							{
								// The statistic is read only when SaveOutputData is set; with the
								// flag off it stays null even if the stream holds it.
								this.StatisticPeriodicFreeAmountKilos = (List<double>)info.GetValue("gtPFA", typeof(List<double>));
							}
						}
						catch
						{

						}
					}
					catch
					{

					}
					break;

				// Any version other than 1 or 2 aborts deserialisation of the whole object.
				default:
					throw new Exception("Not supported version for graphic tent location class!");
			}
		}

		#endregion
		#region ISerializable Members
		
		/// <summary>
		/// Writes the base data first, then this class's keys, which must match the names the
		/// serialisation constructor reads.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{	// Now add the variables of this class
			base.GetObjectData(info, context);
			// Version 2 is what the reader uses to skip the old mine-area key.
			info.AddValue("gtlVersion", 2);
			info.AddValue("gtlLoadTransport", this.loadingAndTransportActivity);
			info.AddValue("gtlTriggerLevel", this.triggerFillLevel);
			info.AddValue("gtlStartAmount", this.StartAmountInKilos);
			info.AddValue("gtlMTBF", this.mTBFInSeconds);
			info.AddValue("gtlMTTR", this.mTTRInSeconds);
			info.AddValue("gtlMTTRdev", this.mTTRDeviation);
			info.AddValue("splTrnspAlways", this.AlwaysTransport);
			info.AddValue("splTrnspPeriod", this.TransportDates);
			info.AddValue("splRockGuid", this.AllowedRockProfile);

			info.AddValue("splCtrlID", this.ControlObjectID);
			info.AddValue("gtlMaxPrio", this.MaxPriority);
			info.AddValue("UseLTStat", this.EnableLoadingTransportFrequentyStatistics);
			// The statistic key is written only under the same flag the reader checks, so a file
			// saved with the flag off holds no statistic to read.
			if (GraphicLayout.SaveOutputData)
			{
				// Time series of frequency and quantity outputs
				info.AddValue("gtPFA", this.StatisticPeriodicFreeAmountKilos);
			}
		}

		#endregion
		#region Methodes
		
		/// <summary>
		/// Builds a new TentLocation, copies the base properties through SetSimLocationProperties,
		/// then this class's settings, and stores the result in SimLocation before returning it.
		/// </summary>
		public override BaseLocation CreateSimLocation()
		{	// To create a Sim location
			TentLocation newLocation		= new TentLocation();
			this.SetSimLocationProperties(newLocation);

			// The activity is cloned, so changes made during simulation do not reach the layout's
			// activity.
			newLocation.LoadingAndTransportActivity	= (Activity) this.loadingAndTransportActivity.Clone();

			newLocation.MaximumCapacity				= this.MaximumCapacityKilo;
			newLocation.AlwaysTransport				= this.AlwaysTransport;
			// Goes through the property getter, which returns the same validated field value.
			newLocation.TriggerFillLevel			= this.TriggerFillLevel;
			newLocation.MTBFInSeconds				= this.mTBFInSeconds;
			newLocation.MTTRInSeconds				= this.mTTRInSeconds;
			newLocation.MTTRDeviation				= this.mTTRDeviation;
			newLocation.StartAmountInKilos			= this.StartAmountInKilos;
			// Each date is rebuilt from year, month and day only, so a time of day is dropped:
			// 14:30 on a given day becomes midnight of that day. The values are written into the
			// sim location's own array by index.
			newLocation.TransportDates[0]			= new DateTime(this.TransportDates[0].Year,
																   this.TransportDates[0].Month,
																   this.TransportDates[0].Day);
			newLocation.TransportDates[1]			= new DateTime(this.TransportDates[1].Year,
																   this.TransportDates[1].Month,
																   this.TransportDates[1].Day);
			newLocation.ControlObjectID				= this.ControlObjectID;
			newLocation.MaxPriority					= this.MaxPriority;
			newLocation.LTSettings = this.LTSettings;
			// Find the rock profile GUID
			GraphicRockProfile profile				= null;
			// The profile list is searched only when a GUID is set; otherwise, or when no profile
			// matches, AllowedRockType is left as the new sim location set it.
			if (this.AllowedRockProfile			!= Guid.Empty)
				profile								= DataStorage.Instance.DefinedRockProfiles.FindProfile(this.AllowedRockProfile);
			if(profile							!= null)
				newLocation.AllowedRockType			= new RockInfo(profile.Rocktype, profile.FillFactors, profile.SubType, 0);
			newLocation.AllowTransportAlways		= this.AllowTransportAlways;

			// Keeping the sim object is what lets CopyStatisticsFromSimLocation read results back
			// after a run.
			this.SimLocation						= newLocation;
			return newLocation;
		}

		public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{	// To get the property form for this object
			PropertyTentLocation retForm = new PropertyTentLocation(this, dirtyCallback);
			
			return retForm;
		}

		/// <summary>
		/// After the base update, every alternative of the activity is scanned and destination IDs
		/// equal to fromID become toID, in columns 0 and 1 of LTInfo only.
		/// </summary>
		public override void UpdateTransportDestinations(int fromID, int toID)
		{
			base.UpdateTransportDestinations(fromID, toID);

			if (this.LoadingAndTransportActivity != null)
			{
				for (int alternative = 0; alternative < Activity.Alternatives; alternative++)
				{
					if (this.LoadingAndTransportActivity.LTInfo[alternative, 0].TransportDestinationID == fromID)
						this.LoadingAndTransportActivity.LTInfo[alternative, 0].TransportDestinationID = toID;
					if (this.LoadingAndTransportActivity.LTInfo[alternative, 1].TransportDestinationID == fromID)
						this.LoadingAndTransportActivity.LTInfo[alternative, 1].TransportDestinationID = toID;
				}
			}
		}

		/// <summary>
		/// The result depends only on whether the error string ends up empty, not on the boolean
		/// returned by the activity check.
		/// </summary>
		public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
		{
			bool result = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
			// When the base check passes, its error text is replaced by the activity's; when it
			// fails, the base error is kept and the activity is not checked.
			if (result)
				this.loadingAndTransportActivity.Verify(out error);

			if (error == "")
				return true;
			return false;
		}

		#endregion
		#region Properties

		public GraphicActivity LoadingAndTransportActivity
		{
			get
			{
				return this.loadingAndTransportActivity;
			}
		}

		/// <summary>
		/// Returns a three-element array: elements 1 and 2 are Front and Back, and element 0 is
		/// left at the enum's zero value.
		/// </summary>
		public override TransportMethodEnum[] AllowedTransportMethods
		{
			get
			{
				TransportMethodEnum[] retMethods	= new TransportMethodEnum[3];
				retMethods[1]						= TransportMethodEnum.Front;
				retMethods[2]						= TransportMethodEnum.Back;

				return retMethods;
			}
		}

		/// <summary>
		/// Does nothing until CreateSimLocation has set SimLocation; otherwise it takes the
		/// periodic free-amount list from the sim object and lets the base copy its statistics.
		/// </summary>
		public override void CopyStatisticsFromSimLocation()
		{
			if(this.SimLocation != null)
			{
				// The list reference is assigned, not copied.
				this.StatisticPeriodicFreeAmountKilos = ((SpecialPassLocation)this.SimLocation).StatisticPeriodicFreeAmountKilos;

				base.CopyStatisticsFromSimLocation();
			}
		}

		/// <summary>
		/// Specifies the fill % in the dump location, when full loads are used, that
		/// should trigger one more load to be sent 
		/// </summary>
		public int TriggerFillLevel
		{
			get
			{
				return this.triggerFillLevel;
			}
			set
			{
				// Both ends are inclusive, so 0 and 100 are accepted and 101 throws.
				if(value < 0 || value > 100)
					throw new Exception("Trigger level must be between 0 and 100%!");

				this.triggerFillLevel = value;
			}
		}

		/// <summary>
		/// Must be -1 or above, -1 means no failures.
		/// </summary>
		public int MTBFInSeconds
		{
			get
			{
				return this.mTBFInSeconds;
			}
			set
			{
				// -1 is allowed as the no-failures marker; -2 and below throw.
				if(value < -1)
					throw new Exception("MTBF must be -1 or above!");

				this.mTBFInSeconds = value;
			}
		}

		/// <summary>
		/// Must be 0 or above.
		/// </summary>
		public int MTTRInSeconds
		{
			get
			{
				return this.mTTRInSeconds;
			}
			set
			{
				if(value < 0)
					throw new Exception("MTTR must be 0 or above!");

				this.mTTRInSeconds = value;
			}
		}

		/// <summary>
		/// Must be 0 or above.
		/// </summary>
		public int MTTRDeviation
		{
			get
			{
				return this.mTTRDeviation;
			}
			set
			{
				if(value < 0)
					throw new Exception("MTTR must be 0 or above!");

				this.mTTRDeviation = value;
			}
		}

		/// <summary>
		/// After the base reaction, clears the allowed rock profile if its GUID is no longer found
		/// in the new list, so CreateSimLocation then skips the profile lookup.
		/// </summary>
		internal override void RockPropertyListChanged(GraphicRockProfileList list)
		{
			base.RockPropertyListChanged (list);

			if((!this.AllowedRockProfile.Equals(Guid.Empty)) && (list.FindProfile(this.AllowedRockProfile) == null))
				this.AllowedRockProfile		= Guid.Empty;
		}

		/// <summary>
		/// Clears the face-profile entries from the activity times and then sets per-distance
		/// timing to none; ActivityTimes is used without a null check.
		/// </summary>
		public override void RemoveUseFaceProfiles()
		{
			this.loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
			this.loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.None;
		}

		#endregion
	}

	/// <summary>
	/// A production location that can supply backfill but cannot receive rock, and whose settings
	/// are copied into a BackfillPlantLocation for simulation.
	/// </summary>
	[Serializable]
	public class GraphicBackfillPlantLocation : BaseGraphicLocation, ISerializable
	{
		/// <summary>
		/// How will the paste plant handle the automatic filling.
		/// NoAutoFill = There is no automatic filling of any paste fill containers.
        /// NoConcurrency = If there are two paste fill contaniers with a need for automatic fill, this mode ensures that there will be at most one 
		/// vehicle that will feed the tank. 
		/// Concurrency = The backfill plant will not be checking, if there already is a vehicle in the paste fill container it wants to
		/// dump to. Hence there might come to be more than one vehicle in the container at the same time.
		/// </summary>
		public enum AutoFillModeEnum
		{
			/// <summary>
			/// The numeric values matter: version 1 streams only had a boolean, which the
			/// deserialiser maps onto these members.
			/// </summary>
			NoAutoFill = 0,
			NoConcurrency,
			Concurrency
		}
	
		#region Variables
		
		private GraphicActivity loadingAndTransportActivity = new
			GraphicActivity(ActivityTypeEnum.Sequential, false);

		/// <summary>
		/// Percentage from 1 to 100 when set through Availability; a new plant starts at 100.
		/// </summary>
		private int availability					= 100;
		
		/// <summary>
		/// If unlimited production this is just a store.
		/// </summary>
		public bool UnlimitedProduction				= true;
		
		/// <summary>
		/// Looked up in the rock profile list by CreateSimLocation; cleared by
		/// RockPropertyListChanged when its profile disappears.
		/// </summary>
		public Guid BackfillToProduceGUID			= Guid.Empty;


		/// <summary>
		/// 0 means an unlimited number of loading spots, as the LoadingSpots property describes.
		/// </summary>
		private int loadingSpots = 0;
		/// <summary>
		/// Together with timeBetweenAmountInSeconds this gives the production rate: with the
		/// defaults, 1000 kilos every 3600 seconds.
		/// </summary>
		private double amountPerTimeInKilos = 1000;
		private int timeBetweenAmountInSeconds = 3600;

		/// <summary>
		/// Checked by Verify, which rejects 0 or less when an auto-fill mode is selected.
		/// </summary>
		public int						AutomaticPasteFillSpeed		= 0;
		public AutoFillModeEnum			AutoFillMode				= AutoFillModeEnum.NoAutoFill;
		/// <summary>
		/// Serialised and read back in version 2 only, and not passed to the sim location by
		/// CreateSimLocation.
		/// </summary>
		public int						ConcurrentlyAutoFills		= 1;
		#endregion
		#region Construction/Destruction
		
		/// <summary>
		/// Sets the defaults for a new plant, among them the Back transport method on column 2 of
		/// LTInfo for the first two alternatives.
		/// </summary>
		public GraphicBackfillPlantLocation()
			: base(LocationTypeEnum.Production)
		{	// To set some standard values
			// Called before the later settings, as the deserialiser also does before reading any
			// fields.
			this.AllowNoRock();
			this.GraphicResource					= "SimDataStorage.Resources.cylinder.DXF";
			this.LocationSpecificType				= LocationEnum.BackfillPlant;
			this.loadingAndTransportActivity.LTInfo[0, 2].TransportMethod = TransportMethodEnum.Back;
			this.loadingAndTransportActivity.LTInfo[1, 2].TransportMethod = TransportMethodEnum.Back;
		
			// The deserialiser forces this to true as well, so a loaded plant always lets the
			// vehicle choose the destination.
			this.VehicleDecidesDestination			= true;

			// Nothing
			this.loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.None;
			// The plant only supplies rock, so receiving is disabled here and again when an object
			// is deserialised.
			this.canRecieveRock						= false;
			// Full loads are forced on here and again in every supported deserialisation branch.
			this.FullLoads = true;
		}
		
		/// <summary>
		/// Reads version 1 or 2 streams; the shared settings are applied before the version switch,
		/// so they hold whatever the stream contains.
		/// </summary>
		protected GraphicBackfillPlantLocation(SerializationInfo info, 
			StreamingContext context) : base(info, context)
		{	// To get the values from a serialised step
			this.AllowNoRock();
			this.LocationSpecificType				= LocationEnum.BackfillPlant;
			int version								= info.GetInt32("gbfVer");
			this.VehicleDecidesDestination			= true;
			switch (version)
			{
				case 1:
					this.loadingAndTransportActivity = (GraphicActivity) info.GetValue("gbfLT", typeof(GraphicActivity));
					this.canRecieveRock				= false;
					this.UnlimitedProduction		= info.GetBoolean("gbfU");
					// Goes through the property setter, so a stored value outside 1 to 100 throws
					// during deserialisation.
					this.Availability				= info.GetInt32("gbfAV");
					
					// Fields added later are optional in version 1: the first missing key ends the
					// block silently and leaves the rest at their defaults.
					try
					{
						this.BackfillToProduceGUID		= (Guid)info.GetValue("gbfBFTP", typeof(Guid));
						this.loadingSpots				= info.GetInt32("gbfMLS");
						this.amountPerTimeInKilos		= info.GetDouble("gbfProd");
						this.timeBetweenAmountInSeconds	= info.GetInt32("gbfTime");
						this.AutomaticPasteFillSpeed	= info.GetInt32("gbfAFS");
						// A version 1 flag of true becomes NoConcurrency; false leaves NoAutoFill,
						// and ConcurrentlyAutoFills stays at 1.
						bool concurrency				= info.GetBoolean("gbfCDAF");
						if (concurrency)
							this.AutoFillMode			= AutoFillModeEnum.NoConcurrency;
					}
					catch
					{}

					this.FullLoads = true;
					break;

				// Version 2 reads every key without a guard, so a missing key makes
				// deserialisation fail.
				case 2:

					this.loadingAndTransportActivity = (GraphicActivity) info.GetValue("gbfLT", typeof(GraphicActivity));
					this.canRecieveRock				= false;
					this.UnlimitedProduction		= info.GetBoolean("gbfU");
					this.Availability				= info.GetInt32("gbfAV");
					this.BackfillToProduceGUID		= (Guid)info.GetValue("gbfBFTP", typeof(Guid));
					this.loadingSpots				= info.GetInt32("gbfMLS");
					this.amountPerTimeInKilos		= info.GetDouble("gbfProd");
					this.timeBetweenAmountInSeconds	= info.GetInt32("gbfTime");
					this.AutomaticPasteFillSpeed	= info.GetInt32("gbfAFS");
					// Stored as the enum itself, replacing the version 1 boolean.
					this.AutoFillMode = (AutoFillModeEnum)info.GetValue("gbfAFM", typeof(AutoFillModeEnum));
					this.ConcurrentlyAutoFills = info.GetInt32("gbfCAF");

					this.FullLoads = true;
					break;

				default:
					throw new Exception("Not supported version for graphic backfill plant location class!");
			}
		}

		#endregion
		#region ISerializable Members
		
		/// <summary>
		/// Always writes version 2, including the auto-fill mode and the concurrent fill count.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{	// Now add the variables of this class
			base.GetObjectData(info, context);
			info.AddValue("gbfVer", 2);
			info.AddValue("gbfLT",  this.loadingAndTransportActivity);
			info.AddValue("gbfU",   this.UnlimitedProduction);
			info.AddValue("gbfAV",  this.Availability);
			info.AddValue("gbfBFTP", this.BackfillToProduceGUID);
			info.AddValue("gbfMLS", this.loadingSpots);
			info.AddValue("gbfProd", this.amountPerTimeInKilos);
			info.AddValue("gbfTime", this.timeBetweenAmountInSeconds);
			info.AddValue("gbfAFS", this.AutomaticPasteFillSpeed);
			info.AddValue("gbfAFM", this.AutoFillMode);
			info.AddValue("gbfCAF", this.ConcurrentlyAutoFills);
		}

		#endregion
		#region Methodes
		
		/// <summary>
		/// Builds a BackfillPlantLocation, copies the base and plant settings into it, and stores
		/// it in SimLocation before returning it.
		/// </summary>
		public override BaseLocation CreateSimLocation()
		{	// To create a Sim location
			BackfillPlantLocation newLocation		= new BackfillPlantLocation();
			this.SetSimLocationProperties(newLocation);

			newLocation.VehicleDecidesDestination	= this.VehicleDecidesDestination;
			newLocation.MaximumAllowedSize = this.MaximumAllowedSize;
			
			// If the GUID is empty or unknown, whatever FindProfile returns in that case is passed
			// on as BackfillToProduce.
			RockProfile plant						= DataStorage.Instance.DefinedRockProfiles.FindProfile(this.BackfillToProduceGUID);

			newLocation.BackfillToProduce			= plant;
			newLocation.Availability				= this.availability;
			// Cloned, so the simulation works on its own copy of the activity.
			newLocation.LoadingAndTransportActivity	= (Activity) this.loadingAndTransportActivity.Clone();
			
			newLocation.UnlimitedProduction			= this.UnlimitedProduction;
			newLocation.LoadingSpots				= this.LoadingSpots;
			newLocation.AmountPerTimeInKilos		= this.amountPerTimeInKilos;
			newLocation.TimeBetweenAmountInSeconds	= this.timeBetweenAmountInSeconds;
			newLocation.AllowTransportAlways		= this.AllowTransportAlways;

			newLocation.AutoFillMode				= this.AutoFillMode;
			newLocation.AutomaticPasteFillSpeed		= this.AutomaticPasteFillSpeed;
			
			this.SimLocation						= newLocation;
			return newLocation;
		}

		/// <summary>
		/// Returns no property form for this location type.
		/// </summary>
		public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{	// To get the property form for this object
			return null;
		}

		/// <summary>
		/// Rewrites destinations equal to fromID to toID in columns 0 and 1 of each alternative,
		/// leaving column 2, where the constructor set the Back method, unchanged.
		/// </summary>
		public override void UpdateTransportDestinations(int fromID, int toID)
		{
			base.UpdateTransportDestinations(fromID, toID);

			if (this.LoadingAndTransportActivity != null)
			{
				for (int alternative = 0; alternative < Activity.Alternatives; alternative++)
				{
					if (this.LoadingAndTransportActivity.LTInfo[alternative, 0].TransportDestinationID == fromID)
						this.LoadingAndTransportActivity.LTInfo[alternative, 0].TransportDestinationID = toID;
					if (this.LoadingAndTransportActivity.LTInfo[alternative, 1].TransportDestinationID == fromID)
						this.LoadingAndTransportActivity.LTInfo[alternative, 1].TransportDestinationID = toID;
				}
			}
		}

		/// <summary>
		/// The checks run in order and stop at the first one that fails. The auto-fill check runs
		/// only if the base and activity checks both passed.
		/// </summary>
		public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
		{
			bool result = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
			// For example, AutoFillMode set to Concurrency with a speed of 0 appends the speed
			// message to the error, so the method returns false.
			if (result && this.loadingAndTransportActivity.Verify(out error) &&
				this.AutoFillMode != AutoFillModeEnum.NoAutoFill && this.AutomaticPasteFillSpeed <= 0)
				error = error + "Automatic paste fill speed must be above 0!";

			// Any error text from the base, the activity or the auto-fill check makes the result
			// false.
			if (error == "")
				return true;
			return false;
		}

		/// <summary>
		/// After the base reaction, clears BackfillToProduceGUID when its profile is no longer in
		/// the updated list.
		/// </summary>
		internal override void RockPropertyListChanged(GraphicRockProfileList list)
		{
			base.RockPropertyListChanged (list);

			if((!this.BackfillToProduceGUID.Equals(Guid.Empty)) && (list.FindProfile(this.BackfillToProduceGUID) == null))
				this.BackfillToProduceGUID	= Guid.Empty;
		}

		/// <summary>
		/// Keeps the activity's times in step with the face profile list: first removes times for
		/// profiles that are gone, then adds a time for each listed profile that has none.
		/// </summary>
		internal override void FaceProfileListChanged(GraphicFaceProfileList list)
		{
			GraphicFaceProfile profile = null;

			// Remove the times of face profiles that no longer exist
			if (this.loadingAndTransportActivity.ActivityTimes != null)
			{
				// If no face profiles are stored in the activity times, the removal loop is
				// skipped.
				int[] faceIDs = this.loadingAndTransportActivity.ActivityTimes.GetFaceProfiles();
				int index = 0;
				if (faceIDs != null)
				{
					for (int i = 0; i < faceIDs.Length; i++)
					{
						// The index returned by FindProfile is not used here; only whether a
						// profile was found matters.
						if (list.FindProfile(faceIDs[i], out index) == null)
							this.loadingAndTransportActivity.ActivityTimes.Remove4Face(faceIDs[i]);
					}
				}
			}

			// The list of times is created only when there is at least one profile, so with an
			// empty list and no times the add loop below does not run.
			if (list.Count > 0 && this.loadingAndTransportActivity.ActivityTimes == null)
				this.loadingAndTransportActivity.ActivityTimes = new DistributionInfoList();

			// Add times for new face profiles
			for (int i = 0; i < list.Count; i++)
			{
				profile = list[i];
				if (!this.loadingAndTransportActivity.ActivityTimes.FaceProfileExist(profile.ID))
				{
					// New entries reuse the list's current distribution type, so every face gets
					// the same kind of distribution.
					DistributionInfo.DistributionEnum distributionType = this.loadingAndTransportActivity.ActivityTimes.DistributionType;
					GraphicDistributionInfo newInfo = new GraphicDistributionInfo(distributionType);
					this.loadingAndTransportActivity.ActivityTimes.Add(profile.ID, profile.GUID, newInfo);
				}
			}
		}

		/// <summary>
		/// Removes the face-profile times and then switches off per-distance timing; ActivityTimes
		/// must be non-null here.
		/// </summary>
		public override void RemoveUseFaceProfiles()
		{
			this.loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
			this.loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.None;
		}

		#endregion
		#region Properties

		public GraphicActivity LoadingAndTransportActivity
		{
			get
			{
				return this.loadingAndTransportActivity;
			}
		}

		/// <summary>
		/// Only the Back method is offered, matching the method the constructor sets on column 2 of
		/// LTInfo.
		/// </summary>
		public override TransportMethodEnum[] AllowedTransportMethods
		{
			get
			{
				return new TransportMethodEnum[]{TransportMethodEnum.Back};
			}
		}

		/// <summary>
		/// The number of % of availability for the backfill plant. Usually 100
		/// </summary>
		public int Availability
		{
			get
			{
				return this.availability;
			}
			set
			{
				// 0 throws as well as values above 100, so the valid range is 1 to 100.
				if(value <= 0 || value > 100)
					throw new Exception("Availability for Backfill plant must be between 1 and 100%!");

				this.availability = value;
			}
		}


		/// <summary>
		/// The number of vehicles that can be loaded in this backfill plant at the same time.
		/// Default value is 0, which means unlimited.
		/// </summary>
		public int LoadingSpots
		{
			get
			{
				return this.loadingSpots;
			}
			set
			{
				// 0 is valid and means unlimited spots; only negative values throw.
				if(value < 0)
					throw new Exception("Loading spots must be unlimited (0) or above 0!");

				this.loadingSpots = value;
			}
		}

		/// <summary>
		/// How much the backfill plant can produce per specified time.<br></br>
		/// </summary>
		public double AmountPerTimeInKilos
		{
			get
			{
				return this.amountPerTimeInKilos;
			}
			set
			{
				if(value < 0)
					throw new Exception("Production cannot be lower than 0!");

				this.amountPerTimeInKilos = value;
			}
		}

		/// <summary>
		/// The time in seconds between the filling of the amount specified in <see cref="AmountPerTimeInKilos"/>.<br></br>
		/// </summary>
		public int TimeBetweenAmountInSeconds
		{
			get
			{
				return this.timeBetweenAmountInSeconds;
			}
			set
			{
				// Zero is rejected because the time is the interval at which AmountPerTimeInKilos
				// is produced.
				if(value <= 0)
					throw new Exception("The time between production must be above 0!");

				this.timeBetweenAmountInSeconds = value;
			}
		}

		#endregion

		#region DataAccess
		/// <summary>
		/// After the base load, reads this plant's row from the backfill plant table by object ID,
		/// then reloads its activity.
		/// </summary>
		public override void LoadFromDatabase(System.Data.Common.DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
		{
			info = false;
			base.LoadFromDatabase (dc, dataSet, dataRow, saveID, parentID, out info);
			
			if( dataRow != null )
			{
				int objID = Convert.ToInt32(dataRow["ID"]);
			
				// Clear if tables already contain data before filling
				if (dataSet.Tables.Contains(DBTables.BackfillPlantTable))
				{
					// The table is cleared first so that Rows[0] below is the row for this object
					// and not one left from an earlier load.
					dataSet.Tables[DBTables.BackfillPlantTable].Clear();
				}
			
				// The object ID is concatenated into the query text.
				DbDataAdapter dd = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.BackfillPlantTable + " WHERE ObjectID = " + objID, dc);
				dd.Fill(dataSet, DBTables.BackfillPlantTable);
				
				// Assumes a matching row exists; with none, Rows[0] throws.
				dataRow = dataSet.Tables[DBTables.BackfillPlantTable].Rows[0];
				
				// Now load the stuff for this one
				this.UnlimitedProduction = Convert.ToBoolean(dataRow["UnlimitedProduction"]);
				// Assigned to the fields directly, so the property range checks are not applied to
				// database values.
				this.availability = Convert.ToInt32(dataRow["Availability"]);
				this.BackfillToProduceGUID = new Guid( Convert.ToString(dataRow["BackfillToProduce"]));
				this.loadingSpots = Convert.ToInt32(dataRow["LoadingSpots"]);
				this.amountPerTimeInKilos = Convert.ToDouble(dataRow["AmountPerTime"]);
				this.timeBetweenAmountInSeconds = Convert.ToInt32(dataRow["TimeBetweenAmount"]);
				
				// Get activity from database
				ActivityList backDumpActivity = ActivityList.LoadActivityCycle(dc, dataSet, null, saveID, this.ID, out info);
				// A null list leaves the current activity in place; otherwise the first loaded
				// activity replaces it.
				if( backDumpActivity != null )
					this.loadingAndTransportActivity = (GraphicActivity)backDumpActivity[0];
			}
		}
		/// <summary>
		/// Save backfill plant location to database
		/// </summary>
		public override int SaveToDatabase(System.Data.Common.DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
		{
			// The base save returns the object ID that links this table's row to the objects
			// table.
			int objID =  base.SaveToDatabase (dc, dataSet, dataRow, saveID, parentID, saveOutput);
			
			try
			{
				// The row is added at once, so its auto-increment ID is assigned from the negative
				// seed set up in InitDataset.
				dataRow = dataSet.Tables[DBTables.BackfillPlantTable].NewRow();
				dataSet.Tables[DBTables.BackfillPlantTable].Rows.Add(dataRow);

				// Update the values
				int ID							= Convert.ToInt32(dataRow["ID"]);
				// ObjectID holds the base object's ID; the activity below is saved with this.ID as
				// its parent.
				dataRow["ObjectID"]				= objID;
				dataRow["UnlimitedProduction"]	= this.UnlimitedProduction;
				dataRow["Availability"]			= this.availability;
				dataRow["BackfillToProduce"]	= this.BackfillToProduceGUID;
				dataRow["LoadingSpots"]			= this.loadingSpots;
				dataRow["AmountPerTime"]		= this.amountPerTimeInKilos;
				dataRow["TimeBetweenAmount"]	= this.timeBetweenAmountInSeconds;

				// The table is saved in the base class
				ActivityList backDumpActivity	= new ActivityList();
				// The activity is wrapped in a one-element list so the activity list's own save
				// can write it.
				backDumpActivity.AddActivity(this.loadingAndTransportActivity);
				backDumpActivity.SaveToDatabase(dc, dataSet, null, saveID, this.ID, saveOutput);
			}
			catch (Exception dsException)
			{
				// The message is written to the console and the exception is rethrown, so the
				// caller still sees the failure.
				Console.WriteLine(dsException.Message);
				throw;
			}
			
			return objID;
		}
		/// <summary>
		/// Sets up the backfill plant table once per adapter list: schema, command builder,
		/// row-updated event and relation to the objects table.
		/// </summary>
		public override void	InitDataset(System.Data.Common.DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
		{
			base.InitDataset (dc, dataSet, ref daList);

			// CompareString is static and must be set just before Find, because the comparer reads
			// it to match the table name.
			DBInfoComparer.CompareString = DBTables.BackfillPlantTable;
			if(daList.Find(DBInfoComparer.Compare) == null)
			{
				// The ObjectID = -1 filter lets the adapter build its commands and schema without
				// loading plant rows.
				DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.BackfillPlantTable, -1), dc);
				da.TableMappings.Add(DBTables.BackfillPlantTable, DBTables.BackfillPlantTable);
				
				// Save in list of dataadapters
				daList.Add(new DataAdapterInfo(DBTables.BackfillPlantTable, da));
			
				// Oledb specific
				DatabaseFactory.CreateCommandBuilder(da);


				// FillSchema adds the table under the default name "Table", so the next line must
				// rename it before another table is filled the same way.
				da.FillSchema(dataSet, SchemaType.Source);
				dataSet.Tables["Table"].TableName	= DBTables.BackfillPlantTable;

				
				
				// With seed and step both -1, new rows get IDs -1, -2, -3 and so on, which cannot
				// match the positive values of a database auto-number key.
				dataSet.Tables[DBTables.BackfillPlantTable].Columns["ID"].AutoIncrementStep	= -1;
				dataSet.Tables[DBTables.BackfillPlantTable].Columns["ID"].AutoIncrementSeed	= -1;
				
				// The event is attached before any update, so the row-updated handler runs for
				// rows this adapter writes.
				DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
				da.Fill(dataSet, DBTables.BackfillPlantTable);
			
				// The relation links each plant row's ObjectID to an ID in the objects table,
				// which must already be in the dataset.
				DataRelation rel = new DataRelation("BFP2O", 
					dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
					dataSet.Tables[DBTables.BackfillPlantTable].Columns["ObjectID"]);
				
				// Add to dataset
				dataSet.Relations.Add(rel);
			}		
		}
		#endregion
	}

	/// <summary>
	/// A recipient that accepts only paste-type rock from a backfill plant; its sim counterpart is
	/// given the amount to receive and, optionally, the start delay.
	/// </summary>
	[Serializable]
	public class GraphicBackfillRecipientLocation: BaseGraphicLocation , ISerializable
	{
		#region Variables

		/// <summary>
		/// The amount that the backfill recipien must recieve from the backfill plant before the 
		/// opening method is opened
		/// </summary>
		private long amountToRecieve;

		/// <summary>
		/// If the location is to wait before starting the opening route
		/// </summary>
		public bool UseStartDelay;
		#endregion
		#region Construction/Destruction
		
		/// <summary>
		/// The start delay starts out as a list holding one constant distribution, which
		/// CreateSimLocation passes on only when UseStartDelay is set.
		/// </summary>
		public GraphicBackfillRecipientLocation()
			: base(LocationTypeEnum.Recipient)
		{	// To set some standard values
			this.LocationSpecificType				= LocationEnum.BackfillRecipient;
			this.AllowNoRock();
			// AllowNoRock runs first, so paste ends up as an allowed rock type to receive.
			this.AllowedRockTypeToRecieve[(int)RockType.Paste] = true;
			this.GraphicResource					= "SimDataStorage.Resources.cross_square.DXF";
			this.AllowedRockTypeToRecieve[(int)RockType.Paste] = true;
			this.canRecieveRock						= false;
			this.StartDelay							= new DistributionInfoList(false);
			this.StartDelay.Add(new GraphicDistributionInfo(DistributionInfo.DistributionEnum.Constant));
		}
		
		/// <summary>
		/// Reads version 1 only; the rock settings are applied before the version switch and again
		/// inside it.
		/// </summary>
		protected GraphicBackfillRecipientLocation(SerializationInfo info, 
			StreamingContext context) : base(info, context)
		{	// To get the values from a serialised step
			this.AllowNoRock();
			this.AllowedRockTypeToRecieve[(int)RockType.Paste] = true;
			this.LocationSpecificType				= LocationEnum.BackfillRecipient;
			int version								= info.GetInt32("gbfrVer");
			switch (version)
			{
				case 1:
					this.AllowedRockTypeToRecieve[(int)RockType.Paste] = true;
					this.canRecieveRock						= false;
					this.amountToRecieve					= info.GetInt64("gbfrATR");
					this.UseStartDelay						= info.GetBoolean("gbfrUSD");
					// The location type is forced to Recipient whatever the base stream held.
					this.type					= LocationTypeEnum.Recipient;
					break;

				default:
					throw new Exception("Not supported version for graphic backfill recipient location class!");
			}
		}

		#endregion
		#region ISerializable Members
		
		/// <summary>
		/// Writes version 1, matching the only version the deserialiser accepts.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{	// Now add the variables of this class
			base.GetObjectData(info, context);
			info.AddValue("gbfrVer", 1);
			info.AddValue("gbfrATR",  this.amountToRecieve);
			info.AddValue("gbfrUSD",  this.UseStartDelay);
		}

		#endregion
		#region Methodes
		
		/// <summary>
		/// Builds a BackfillRecipientLocation, copies the base settings and the amount to receive,
		/// and stores it in SimLocation.
		/// </summary>
		public override BaseLocation CreateSimLocation()
		{	// To create a Sim location
			BackfillRecipientLocation newLocation			= new BackfillRecipientLocation();
			this.SetSimLocationProperties(newLocation);
			newLocation.AmountToRecieve				= this.amountToRecieve;
			// The same StartDelay list object is assigned, not a copy; without UseStartDelay the
			// sim location keeps its own setting.
			if(this.UseStartDelay)
				newLocation.StartDelay					= this.StartDelay;

			this.SimLocation							= newLocation;
			return newLocation;
		}

		/// <summary>
		/// Returns no property form for this location type.
		/// </summary>
		public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{
			return null;
		}

		#endregion
		#region Properties

		public long AmountToRecieve
		{
			get
			{
				return this.amountToRecieve;
			}
			set
			{
				// Zero is accepted; only negative amounts throw.
				if(value < 0)
					throw new Exception("Amount to recieve cannot be below 0!");

				this.amountToRecieve = value;
			}
		}
		#endregion
		#region DataAccess
		/// <summary>
		/// After the base load, reads this recipient's row by object ID and sets the two recipient
		/// fields from it.
		/// </summary>
		public override void LoadFromDatabase(System.Data.Common.DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
		{
			info = false;
			base.LoadFromDatabase (dc, dataSet, dataRow, saveID, parentID, out info);
			
			if( dataRow != null )
			{
				int objID = Convert.ToInt32(dataRow["ID"]);
				
				// Clear if tables already contain data before filling
				if (dataSet.Tables.Contains(DBTables.BackfillRecipientTable))
				{
					// Clearing first ensures Rows[0] below holds the row for this object.
					dataSet.Tables[DBTables.BackfillRecipientTable].Clear();
				}
			
				DbDataAdapter dd = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.BackfillRecipientTable + " WHERE ObjectID = " + objID, dc);
				dd.Fill(dataSet, DBTables.BackfillRecipientTable);
				
				// Assumes one row exists for this object; with none, Rows[0] throws.
				dataRow = dataSet.Tables[DBTables.BackfillRecipientTable].Rows[0];
				
				// Now load the stuff for this one
				this.amountToRecieve		= Convert.ToInt64(dataRow["AmountToRecieve"]);
				// The values are written to the fields directly, so the property's check on the
				// amount is not applied.
				this.UseStartDelay			= Convert.ToBoolean(dataRow["UseStartDelay"]);
				// Don't need to get the activity, as there is none
			}
		}
		/// <summary>
		/// Save backfill recipient location to database
		/// </summary>
		public override int SaveToDatabase(System.Data.Common.DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
		{
			// The base save supplies the object ID used to link the new recipient row.
			int objID =  base.SaveToDatabase (dc, dataSet, dataRow, saveID, parentID, saveOutput);
			
			try
			{
				// The new row is added first so that its negative auto-increment ID is assigned
				// before the values are set.
				dataRow = dataSet.Tables[DBTables.BackfillRecipientTable].NewRow();
				dataSet.Tables[DBTables.BackfillRecipientTable].Rows.Add(dataRow);

				// Update the values
				int ID							= Convert.ToInt32(dataRow["ID"]);
				dataRow["ObjectID"]				= objID;
				dataRow["AmountToRecieve"]		= this.amountToRecieve; 
				dataRow["UseStartDelay"]		= this.UseStartDelay;
			}
			catch (Exception dsException)
			{
				Console.WriteLine(dsException.Message);
				// The exception is rethrown after logging, so a failed save is not hidden.
				throw;
			}
			
			return objID;
		}
		/// <summary>
		/// Sets up the recipient table once per adapter list, in the same steps as the backfill
		/// plant table.
		/// </summary>
		public override void InitDataset(System.Data.Common.DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
		{
			base.InitDataset (dc, dataSet, ref daList);

			// The static comparer string must name this table before Find runs, or the lookup
			// matches the wrong table.
			DBInfoComparer.CompareString = DBTables.BackfillRecipientTable;
			if(daList.Find(DBInfoComparer.Compare) == null)
			{
				// The -1 object ID filter serves to build the schema and commands rather than to
				// load data.
				DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.BackfillRecipientTable, -1), dc);
				da.TableMappings.Add(DBTables.BackfillRecipientTable, DBTables.BackfillRecipientTable);
				
				// Save in list of dataadapters
				daList.Add(new DataAdapterInfo(DBTables.BackfillRecipientTable, da));
			
				// Oledb specific
				DatabaseFactory.CreateCommandBuilder(da);


				da.FillSchema(dataSet, SchemaType.Source);
				// The schema arrives as "Table" and is renamed right away so the next table set up
				// this way does not clash with it.
				dataSet.Tables["Table"].TableName	= DBTables.BackfillRecipientTable;

				
				
				// Rows added locally get IDs -1, -2 and so on.
				dataSet.Tables[DBTables.BackfillRecipientTable].Columns["ID"].AutoIncrementStep	= -1;
				dataSet.Tables[DBTables.BackfillRecipientTable].Columns["ID"].AutoIncrementSeed	= -1;
				
				DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
				da.Fill(dataSet, DBTables.BackfillRecipientTable);
			
				DataRelation rel = new DataRelation("BFR2O", 
					dataSet.Tables[DBTables.ObjectsTable].Columns["ID"],
					dataSet.Tables[DBTables.BackfillRecipientTable].Columns["ObjectID"]);
				
				// Add to dataset
				dataSet.Relations.Add(rel);
			}		
		}
		#endregion
	}
}
