/*
 * Simulates a haul truck that reserves rock and receiving capacity, drives to a loading point,
 * loads either through a loader or continuous miner or straight from a loading spot, hauls to a
 * destination and dumps. CheckWork decides whether taking a location is worthwhile: it weighs the
 * rock available against the capacity other trucks have already claimed, and it can reserve
 * loaders. The WorkLocation setter and PerformAfterWork together switch the truck into and out of
 * backfill loading, and remember the earlier work location to return to. Speed comes either from a
 * simple uphill/flat model or from interpolating the Speeds table over the static GradeLimits.
 * Per-period statistics build up in current arrays and are pushed into lists by
 * NewStatisticsPeriod; GetObjectData writes version 1 and the deserialization constructor reads
 * versions 0 and 1.
 */
using System;
using System.Collections;

using SimCore;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This is the representation of a truck.
	/// </summary>
	[Serializable]
	public class TruckVehicle : MineVehicle, System.Runtime.Serialization.ISerializable, ILoadingTransportStatisticsPeriod
	{
		/// <summary>
		/// Running total used only by the name-matched diagnostic message in Dump2Location; reset
		/// does not clear it.
		/// </summary>
		private long tot = 0;
    /// <summary>
    /// Chance in percent, compared with a uniform 0–100 draw in PerformAfterWork, that a truck
    /// turns to backfill loading after dumping at a recipient. Zero turns off the backfill handling
    /// in both PerformAfterWork and the WorkLocation setter.
    /// </summary>
    public int CheckBackfillAfterDumpPercentage = 0;
		private BaseLocation DestinationInfoTravelLoc = null;
		private int[] DestinationInfo = new int[2];
		
		/// <summary>
		/// Load-time distribution that GetLoadTime samples (or averages, for calculations) before
		/// scaling it by the rock's fragmentation percentage.
		/// </summary>
		public DistributionInfoList LoadTimes = new DistributionInfoList(false);
		/// <summary>
		/// Dump-time distribution sampled by DumpTime and averaged by GetTravelAndDumpTime.
		/// </summary>
		public DistributionInfoList DumpTimes = new DistributionInfoList(false);
		
		private Hashtable WorkTravelLocationsTable = new Hashtable();		
		
		/// Tramming capacity in metric tonnes.
		private int m_TrammingCapacity = 5000;
    
		/// <summary>
		/// Rock the truck is carrying. Load replaces it with the object returned by
		/// WorkLocation.FetchAmount, and DumpTime empties it. Whether Amount is above zero decides
		/// between loaded and empty speeds.
		/// </summary>
		private RockInfo m_CurrentLoad = new RockInfo(RockTypeEnum.Ore, 100);
    
		/// <summary>
		/// Ascending grade band limits shared by every truck; index 0 covers grades of zero and
		/// below, and SetSpeedGradeLimits replaces the array for all instances. Each band has a row
		/// in Speeds, with column 0 for empty and column 1 for loaded.
		/// </summary>
		public static double[] GradeLimits = new double[] {0.0d, 2.0d, 4.0d, 8.0d, 12.0d, 14.0d, 16.0d, 18.0d, 20.0d, 25.0d};
		// Speeds are given in meters per second.
		internal double[,] Speeds = new double[GradeLimits.Length, 2];

		/// <summary>
		/// Tonnage dumped in the current statistics period, indexed by the integer value of the
		/// rock type. With three slots, only rock types whose value is below 3 fit.
		/// </summary>
		private double[]	CurrentLoadedAmount = new double[3];
		public System.Collections.Generic.List<double[]> StatisticsLoadedAmount = new System.Collections.Generic.List<double[]>();
		/// <summary>
		/// Closes the current statistics period by moving the running counters into their history
		/// lists and starting new ones.
		/// </summary>
		public override void NewStatisticsPeriod()
		{
			base.NewStatisticsPeriod();

			// The list keeps a reference to the array, so a fresh array is needed; zeroing the old
			// one in place would also wipe the period just stored.
			StatisticsLoadedAmount.Add(CurrentLoadedAmount);
			CurrentLoadedAmount = new double[3];
			
			StatisticsRunTurns.Add(RunTurns);
			RunTurns = new int[3];
			
			StatisticTonKmPerPeriod.Add(StatisticsCurrentTonkm);
			StatisticsCurrentTonkm = 0;
		}		

		/// <summary>
		/// Number of hauls per rock type in the current period, incremented once per trip in
		/// DumpLogic.
		/// </summary>
		private int[]	RunTurns = new int[3];
		public System.Collections.Generic.List<int[]> StatisticsRunTurns = new System.Collections.Generic.List<int[]>();		

		////////////////////////////////////////////////////////////////
		/// New with speed upgrade.

		private bool useEasySpeed = false;

    /// <summary>
    /// Loaded speed on flat and downhill stretches in the simple speed model; the empty speeds in
    /// that model come from the base SpeedUp and SpeedFlatAndDown.
    /// </summary>
    private double speedFlatAndDownLoaded = 6.0d;
    private double speedUpLoaded = 6.0d;
    
    /// <summary>
    /// Tonnage currently claimed at destLoc for ReservedRockType. The reserve, report and release
    /// calls return the amounts they settled, and these are subtracted so the counter stays equal
    /// to what the destination still holds for this truck.
    /// </summary>
    private long ReservedAmountAtDest = 0;
    private RockInfo ReservedRockType = null;    
    /// <summary>
    /// Destination of the current cycle, chosen in Work and possibly switched in DumpLogic when the
    /// actual load must go elsewhere.
    /// </summary>
    private MineLocation destLoc = null;    
    
		////////////////////////////////////////////////////////////////
		/// New statistics
		private LTStatisticSettings lTSettings = new LTStatisticSettings();
		/// <summary>
		/// Created in Init only when the settings have an option active; while it is null, no
		/// loading-transport statistics are recorded.
		/// </summary>
		private LTStatistic lTStatistic = null;
    
		/// <summary>
		/// Sum of distance/1000 times load/1000 per haul; for example, 2500 of distance with 5000
		/// loaded adds 2.5 × 5 = 12.5.
		/// </summary>
		private double StatisticsCurrentTonkm = 0;
		public System.Collections.Generic.List<double> StatisticTonKmPerPeriod = new System.Collections.Generic.List<double>();

		/// <summary>
		/// True while the truck is diverted to a backfill plant. OldNonBackfillWorkLocation holds
		/// the location it returns to afterwards.
		/// </summary>
		private bool BackfillLoading = false;
		private MineLocation OldNonBackfillWorkLocation = null;
    /// <summary>
    /// Backfill destination the truck picked itself in CheckWork for locations where
    /// VehicleDecidesDestination is set. It is cleared when that destination fills up or the work
    /// location changes.
    /// </summary>
    private MineLocation VehicleDecidedDestination = null;
    
    /// <summary>
    /// Set by DumpLogic when the last load was non-backfill rock dumped at a Recipient;
    /// PerformAfterWork uses it to decide whether to try backfill loading.
    /// </summary>
    private bool DumpedToRecipient = false;	

		/// <summary>
		/// Creates a new instance of TruckVehicle.
		/// </summary>
		/// <param name="CreateSimThread">If a thread should be created for the vehicle.</param>
		/// <param name="id">The id of the vehicle, unique for this vehicle type.</param>
		public TruckVehicle(bool CreateSimThread, Guid id) : base(CreateSimThread,id)
		{
			// Trucks can take part only in loading-transport and backfill activities.
			this.PossibleActivities = new ActivityTypeEnum[]{ActivityTypeEnum.LoadingTransport,
																  ActivityTypeEnum.Backfill};

			// The truck registers as a slave (helper) vehicle, so locations count it among
			// SlaveVehiclesNeeded and SlaveVehiclesWorking, while loaders act as masters.
			this.MasterVehicle = ObjectTypeEnum.Slave;
      
			// Default table: 5.5 empty and 4.8 loaded for every grade band, so until SetSpeeds is
			// called the speed does not depend on grade.
			for(int i = 0; i<this.Speeds.GetLength(0); i++)
			{
				this.Speeds[i,0] = 5.5d;
				this.Speeds[i,1] = 4.8d;
			}
		}
		
		/// <summary>
		/// Constructor for deserialization.
		/// </summary>
		/// <param name="info">The info parameter.</param>
		/// <param name="context">The serialization context.</param>
		protected TruckVehicle(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
			base(info,context)
		{			
			// Reads back what GetObjectData wrote. The version key picks the layout, and fields
			// missing from the stream keep their field initializers.
			this.PossibleActivities = new ActivityTypeEnum[]{ActivityTypeEnum.LoadingTransport,
																	ActivityTypeEnum.Backfill};
                                    
      // Starts at 0, so a stream without the version key is read with the version 0 layout.
      int v = 0;                              
			try
			{
				v = info.GetInt32("tvVersion");
			}
			catch
			{
			}
			
      object obj = null;                                      
                                              
			// An unknown version reads nothing here and leaves every truck field at its
			// initializer.
			switch(v)
			{
				default:
					break;
				case 0:
					this.m_TrammingCapacity = info.GetInt32("TrammingCapacity");

					// Speed and grade stuff
					obj = info.GetValue("Speeds", typeof(object));
					this.Speeds = (double[,])obj;

					// Set again because this constructor does not run the other constructor's
					// setup.
					this.MasterVehicle = ObjectTypeEnum.Slave;

					this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
					this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));

					// In version 0 streams, any missing key here ends the block, and the fields
					// after it keep their defaults. The loaded simple-model speeds are copied from
					// the base empty speeds because this layout has no separate values for them.
					try
					{
						this.useEasySpeed = info.GetBoolean("UseEasySpeed");
						speedFlatAndDownLoaded = this.SpeedFlatAndDown;
						speedUpLoaded = this.SpeedUp;

						this.UseFillFactor = info.GetBoolean("UseFF");					
            
            this.lTSettings = (LTStatisticSettings)info.GetValue("LTStat1",typeof(LTStatisticSettings));
					}
					catch
					{						
					}

          
					// Statistics are read only under the same SaveOutputData condition
					// GetObjectData uses when writing them.
					if(this.SaveOutputData)
					{
						try
						{
							// A missing statistics key abandons the ones after it, leaving those
							// lists empty and lTStatistic null.
							this.StatisticsRunTurns = (System.Collections.Generic.List<int[]>)info.GetValue("StatRun", typeof(System.Collections.Generic.List<int[]>));
							this.StatisticsLoadedAmount = (System.Collections.Generic.List<double[]>)info.GetValue("StatAmount", typeof(System.Collections.Generic.List<double[]>));
							this.StatisticTonKmPerPeriod = (System.Collections.Generic.List<double>)info.GetValue("StatTonkm", typeof(System.Collections.Generic.List<double>));
            
              this.lTStatistic = (LTStatistic)info.GetValue("LTStat2",typeof(LTStatistic));
						}
						catch
						{
						}
					}
					
					break;  
				case 1:
					this.m_TrammingCapacity = info.GetInt32("TrammingCapacity");

					// Speed and grade stuff
					obj = info.GetValue("Speeds", typeof(object));
					this.Speeds = (double[,])obj;

					this.MasterVehicle = ObjectTypeEnum.Slave;

					this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
					this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));

					// Version 1 has these keys written unconditionally, so they are read without a
					// guard.
					this.useEasySpeed = info.GetBoolean("UseEasySpeed");
					speedUpLoaded = info.GetDouble("spdUpL");
					speedFlatAndDownLoaded = info.GetDouble("spdDwnL");

					this.UseFillFactor = info.GetBoolean("UseFF");					
            
					this.lTSettings = (LTStatisticSettings)info.GetValue("LTStat1",typeof(LTStatisticSettings));

          try
          {
            // If this key is absent, the percentage stays 0, which turns off backfill switching.
            this.CheckBackfillAfterDumpPercentage = info.GetInt32("tCBFAD");
          }
          catch
          {            
          }          
          
					if(this.SaveOutputData)
					{
						try
						{
							// Same order and keys as in version 0; if any key fails, the later
							// ones are not read.
							this.StatisticsRunTurns = (System.Collections.Generic.List<int[]>)info.GetValue("StatRun", typeof(System.Collections.Generic.List<int[]>));
							this.StatisticsLoadedAmount = (System.Collections.Generic.List<double[]>)info.GetValue("StatAmount", typeof(System.Collections.Generic.List<double[]>));
							this.StatisticTonKmPerPeriod = (System.Collections.Generic.List<double>)info.GetValue("StatTonkm", typeof(System.Collections.Generic.List<double>));
            
              this.lTStatistic = (LTStatistic)info.GetValue("LTStat2",typeof(LTStatistic));
						}
						catch
						{
						}
					}
					
					break;        
			}
		}		
    
		/// <summary>
		/// Used for serialization.
		/// </summary>
		/// <param name="info">The <code>SerializationInfo</code>.</param>
		/// <param name="context">The <code>StreamingContext</code>.</param>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
		{
			// Written before the base data; the deserialization constructor switches on this
			// value, so any change to the layout needs a new number and a matching case.
			info.AddValue("tvVersion", 1);
			base.GetObjectData(info, context);
						
			info.AddValue("TrammingCapacity", this.m_TrammingCapacity);			
			info.AddValue("Speeds", this.Speeds);
			
			info.AddValue("LoadTimes", this.LoadTimes);
			info.AddValue("DumpTimes", this.DumpTimes);

			info.AddValue("UseEasySpeed", useEasySpeed);
			info.AddValue("UseFF", this.UseFillFactor);
		
			info.AddValue("LTStat1",this.lTSettings);      
			
			// The loaded simple-model speeds are stored separately from version 1 on; version 0
			// readers derive them from the empty speeds instead.
			info.AddValue("spdUpL", speedUpLoaded);
			info.AddValue("spdDwnL", speedFlatAndDownLoaded);
			
			info.AddValue("tCBFAD",this.CheckBackfillAfterDumpPercentage);
			
			// Output statistics are saved only when SaveOutputData is set, which matches the
			// guarded reads in the constructor.
			if(this.SaveOutputData)
			{
				info.AddValue("StatAmount", this.StatisticsLoadedAmount);
				info.AddValue("StatRun", this.StatisticsRunTurns);      
				info.AddValue("LTStat2",this.lTStatistic);
				
				info.AddValue("StatTonkm",this.StatisticTonKmPerPeriod);
			}
		}		

    /// <summary>
    /// Runs one loading-transport cycle in the truck's simulation process. It returns early when
    /// the last activity has no transport method for its rock. Otherwise it reserves receiving
    /// capacity, travels to the loading intersection, loads with a master's help or from a free
    /// spot, hauls and dumps through DumpLogic, reports ActivityDone and releases any reservation
    /// left over. Travel, Wait and Hold advance simulated time, so the clock difference measured
    /// here is the length of the cycle.
    /// </summary>
    protected override void Work()
		{
			// The start time and the previous DieselTime are captured so the whole cycle's
			// duration can be added at the end.
			double start = Simulator.Instance.CurrentSimulationTime;

			double starttime = this.DieselTime;
      
			// A negative alternative or TransportMethod None means the location has no usable
			// transport description. Returning here skips BeginActivity and ActivityDone alike.
			if(this.LastActivityDone.CurrentTransportAlternative < 0 || this.LastActivityDone.TheActivity.LTInfo[this.LastActivityDone.CurrentTransportAlternative, 
				(int)this.LastActivityDone.TransportRock.RockType].TransportMethod == TransportMethodEnum.None)
			{
				// If we do not have a transport descritption for this transport - it is not PROPERLY defined, we can not drive to the location.
				return;
			}
      
      this.WorkLocation.BeginActivity(false, this.ID);      

      // Backfill-style locations use the destination this truck picked in CheckWork; other
      // locations supply their own.
      if(this.WorkLocation.VehicleDecidesDestination)
      {
        this.destLoc = this.VehicleDecidedDestination;
      }
      else
      {
        this.destLoc = this.WorkLocation.TransportDestination;
      }

      bool FB;  
      // If nothing lies on the ground, the rock to reserve for is built from idle, unlocked
      // loaders that still carry material. Amounts of the same rock type are added together, while
      // a loader with a different type replaces the running value. For example, two ore loaders
      // holding 3000 each give 6000.
      this.ReservedRockType = this.WorkLocation.GetRockAtLoc(false, -1, out FB);
      if(this.ReservedRockType == null)
      {        
        System.Collections.Generic.List<MineVehicle> ls = Simulator.Instance.Works.GetVehicleListWorkAtLocation(this.WorkLocation, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master);
        if(ls != null)
        {
          LoaderVehicle loader = null;
          for(int i = 0; i < ls.Count; i++)
          {
            loader = (LoaderVehicle)ls[i];
            if(loader.CurrentLoad.Amount > 0 && loader.LockedVehicle == null)
            {
              if(this.ReservedRockType != null && loader.CurrentLoad.RockType == this.ReservedRockType.RockType)
              {
                this.ReservedRockType.AddAmount(loader.CurrentLoad.Amount);
              }
              else
              {
                this.ReservedRockType = loader.CurrentLoad.GetAmount(loader.CurrentLoad.Amount);
              }
            }
          }    
        }
      }
      
      if(this.ReservedRockType != null)
      {        
        int TransportAlternative = this.LastActivityDone.GetTransportAlternative(this.ReservedRockType.RockType);          
        // The amount actually reserved may be below the tramming capacity; it is kept so the same
        // amount can be released or reported later.
        this.ReservedAmountAtDest = this.destLoc.Reserve2RecieveAmount(this.ReservedRockType, this.TrammingCapacity);
        
        // Stamped with the current time while the truck travels to the loading intersection, and
        // set back to -1 once it is at the work location.
        this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
				
        if(this.CurrentLocation != this.WorkLocation.ClosestIntersectionForLoadingAndTransport)
        {
          this.Travel((BaseLocation)this.WorkLocation.ClosestIntersectionForLoadingAndTransport, false);
        }
        
        this.WorkPhase = WorkPhaseEnum.AtWorkLoc;        

        this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;

        // The location may have finished or changed during the trip, so work and helper demand are
        // checked again after arrival.
        if(this.HasStillWork())
        {
          if(this.WorkLocation.CurrentActivityStatus.SlaveVehiclesNeeded > 0 && !this.WorkLocation.Invalid)
          {
            MineVehicle loader = null;          

            RockInfo ri = null;
            // When the location is broken and a boulder is to be fixed now, no rock is looked up,
            // ri stays null and the truck skips loading.
            if(this.WorkLocation.State != LocationStateEnum.Broken || !this.WorkLocation.BoulderStatus.ShallFixBoulderNow)
            {
              // Rock is read again because the amount at the location may have changed while the
              // truck was travelling.
              ri = this.WorkLocation.GetRockAtLoc(false, -1, out FB);
              if(ri == null)
              {          
                System.Collections.Generic.List<MineVehicle> ls = Simulator.Instance.Works.GetVehicleListWorkAtLocation(this.WorkLocation, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master);
                if(ls != null)
                {
                  for(int i = 0; i < ls.Count; i++)
                  {
                    // loader is set for every Loader entry, so afterwards it refers to the last
                    // Loader in the list, whether or not that loader had material.
                    switch(ls[i].Type)
                    {
                      case MineVehicle.VehicleTypeEnum.Loader:
                        loader = (LoaderVehicle)ls[i];
                        if(((LoaderVehicle)loader).CurrentLoad.Amount > 0 && ((LoaderVehicle)loader).LockedVehicle == null)
                        {
                          ri = ((LoaderVehicle)loader).CurrentLoad.GetAmount(((LoaderVehicle)loader).CurrentLoad.Amount);
                        }
                        break;
                    }
                  }
                }
              }
            }
            
            if(ri != null && ri.Amount > 0)
            {              
              ActivityStatus LocationActivityStatus = this.WorkLocation.CurrentActivityStatus;
              bool ForcedReturn = false;

              // Master-assisted loading: the truck pairs with a loader or continuous miner and
              // then waits on the location's wait list.
              if(LocationActivityStatus.MasterVehiclesNeeded > 0)
              {	
                // Loading transports
                if(loader == null)
                {
                  // Each unlocked loader or continuous miner on the wait list is locked to this
                  // truck and ordered forward so it can start serving.
                  for(int loaderi = 0; loaderi < this.WorkLocation.WaitList.Current; loaderi++)
                  {                        
                    switch(((MineVehicle)this.WorkLocation.WaitList[loaderi]).Type)
                    {
                      case MineVehicle.VehicleTypeEnum.Loader:
                      case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                        if(((MineVehicle)this.WorkLocation.WaitList[loaderi]).LockedVehicle == null)
                        {
                          loader = (MineVehicle)this.WorkLocation.WaitList[loaderi];                                
                          this.LockVehicle(loader);
                          this.WorkLocation.WaitList.Order(loader);                                                
                        }
                        break;
                    }
                  }
                }
                else if(this.LockedBy == null && loader.LockedVehicle == null)
                {
                  this.LockVehicle(loader);
                  this.WorkLocation.WaitList.Order(loader);
                }                

                // The waiting substate is shown only when other vehicles are queued, but the truck
                // waits on the list in either case.
                if(this.WorkLocation.WaitList.Current > 0)
                {
                  this.ChangeSubState(VehicleSubStateEnum.WaitingForLoader);
                }

                // Suspends this truck's process until another process orders it off the location's
                // wait list.
                this.WorkLocation.WaitList.Wait(this);
                                
                this.ChangeSubState(VehicleSubStateEnum.None);                

                // If the next queued vehicle is another truck and this one has a load, the code
                // looks for vehicles to wake. With no transport alternative it wakes the head of
                // the list. With no rock or an undefined transport it wakes unlocked non-loaders.
                // With a different rock type at the location it wakes the head of the list.
                if(this.WorkLocation.WaitList.Current > 0 && ((MineVehicle)this.WorkLocation.WaitList.First()).Type == Type && this.CurrentLoad.Amount != 0)
                {
                  ri = this.WorkLocation.GetRockAtLoc(false, -1, out FB);
                  if(this.LastActivityDone.CurrentTransportAlternative < 0)
                  {
                    this.WorkLocation.WaitList.Order();
                  }
                  else if(ri == null || this.LastActivityDone.TheActivity.LTInfo[this.LastActivityDone.CurrentTransportAlternative, 
                    (int)this.LastActivityDone.TransportRock.RockType].TransportMethod == TransportMethodEnum.None)                  
                  {
                    // This (any) loader could have caused an emergency... make sure non-loaders get here...
                    for(int loaderi = 0; loaderi < this.WorkLocation.WaitList.Current; loaderi++)
                    {              
                      if(((MineVehicle)this.WorkLocation.WaitList[loaderi]).LockedBy == null && ((MineVehicle)this.WorkLocation.WaitList[loaderi]).Type != MineVehicle.VehicleTypeEnum.Loader)
                      {
                        this.WorkLocation.WaitList.Order(this.WorkLocation.WaitList[loaderi]);
                      }
                    }                    
                  }
                  else if(ri != null && ri.RockType != this.CurrentLoad.RockType)
                  {
                    this.WorkLocation.WaitList.Order(); // Priority queue
                  }
                }
                
                // An empty truck still locked by a master frees itself so the master can serve
                // another truck.
                if(this.LockedBy != null && this.CurrentLoad.Amount == 0)
                {
                  this.UnlockVehicle();
                }                
                
                this.Hold(GeneralSettings.TurnAroundTime);
                // END LOADER
              }
              else
              {                

                // Direct loading: ReserveLoadingSpot returns -1 when no spot is free for this
                // tramming capacity.
                int Spot = this.WorkLocation.ReserveLoadingSpot(this.TrammingCapacity);                
                // An Empty location is not waited on; with no spot, the truck goes straight to the
                // turnaround and leaves empty.
                if(Spot == -1 && this.WorkLocation.State != LocationStateEnum.Empty)
                {
                  this.ChangeSubState(VehicleSubStateEnum.WaitingForLoader);
                  this.WorkLocation.WaitList.Wait(this);
                  
                  this.ChangeSubState(VehicleSubStateEnum.None);

                  // After waking, the reservation is tried again only when the next state is
                  // Killed or Ready.
                  ObjectStateEnum VehicleState = this.GetNextState(false);
                  if(VehicleState == ObjectStateEnum.Killed || VehicleState == ObjectStateEnum.Ready)
                  {
                    Spot = this.WorkLocation.ReserveLoadingSpot(this.TrammingCapacity);
                  }
                  
                  // Still no spot: the next waiting vehicle is woken, and ForcedReturn skips the
                  // empty-truck wake-up pass below.
                  if(Spot == -1)
                  {
                    this.WorkLocation.WaitList.Order();
                    ForcedReturn = true;
                  }
                }
                
                if(Spot >= 0)
                {
                  // Load with no assisting helper vehicle.
                  this.Load(Spot, TransportAlternative, false);                  
                }
                
                // The turnaround hold happens even when nothing was loaded, and the spot is
                // released only after it.
                this.Hold(GeneralSettings.TurnAroundTime);
                
                if(Spot >= 0)
                {  
                  // Releasing the spot and then ordering the wait list lets the next queued
                  // vehicle take the freed spot.
                  this.WorkLocation.ReleaseLoadingSpot(Spot);
                  this.WorkLocation.WaitList.Order();
                }
              }
              
              // An empty truck wakes queued vehicles. Because && binds tighter than ||, it wakes
              // each unlocked vehicle of its own type, or every queued vehicle when the transport
              // description is undefined.
              if(this.CurrentLoad.Amount == 0 && !ForcedReturn)
              {                
                for(int loaderi = 0; loaderi < this.WorkLocation.WaitList.Current; loaderi++)
                {              
                  if(((MineVehicle)this.WorkLocation.WaitList[loaderi]).LockedBy == null && ((MineVehicle)this.WorkLocation.WaitList[loaderi]).Type == this.Type ||
                    (this.LastActivityDone.CurrentTransportAlternative < 0 || this.LastActivityDone.TheActivity.LTInfo[this.LastActivityDone.CurrentTransportAlternative, 
                    (int)this.LastActivityDone.TransportRock.RockType].TransportMethod == TransportMethodEnum.None))
                  {
                    this.WorkLocation.WaitList.Order(this.WorkLocation.WaitList[loaderi]);
                  }
                }
              }              
              
              // Only a truck that actually picked up rock goes on to haul and dump.
              if(this.CurrentLoad.Amount > 0)
              {              
                this.DumpLogic();                      
              }           
            }      
          }
        }
      }

      // Locations flagged this way make the truck look for fresh work instead of staying bound to
      // the location.
      if(this.WorkLocation.CheckForNewWorkWhenDone)
      {
        this.ForgetWorkLocation = true;
      }

      // Reached on every path after the early return check, so the location always gets its
      // activity back.
      this.WorkLocation.ActivityDone(this, false, this.ID, this.LastActivityDone, true);      
      
      // Frees whatever part of the destination reservation was not used up by a dump, for example
      // when the truck left empty.
      if(this.ReservedAmountAtDest > 0)
      {
        this.ReservedAmountAtDest -= this.destLoc.DecreaseReserved2Recieve(this.ReservedRockType, this.ReservedAmountAtDest);
      }
      
			// Adds the cycle's simulated duration to the previous DieselTime.
			this.DieselTime = Simulator.Instance.CurrentSimulationTime - start + starttime;    
    }

		/// <summary>
		/// Passes only when the base check succeeds and also left an empty error text; a true
		/// result with a message still counts as failure.
		/// </summary>
		public override bool Verify(out string Error)
		{			
			if(!base.Verify (out Error))
			{
				return false;
			}
			if(Error != "")
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Decides whether this truck should take work at loc. Beyond the base check, helpers must
		/// still be needed, and no other truck may be heading to or standing at a location flagged
		/// CheckForNewWorkWhenDone. The rock on the ground plus the rock held by idle loaders must
		/// also exceed what working trucks have claimed, by this truck's free capacity unless
		/// LoadUntilEmpty is set. For master-assisted locations it may reserve loaders; the count
		/// comes from a first ReserveVehicle call, and the final reservation is made at the end
		/// only when the answer is yes.
		/// </summary>
		public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
		{
      bool c = base.CheckWork (loc, actType, force);      
      int LoadersToBeReserved = 0;

      bool illegal = false;

      System.Collections.Generic.List<MineVehicle> ReservedVehicles = new System.Collections.Generic.List<MineVehicle>();      
      if(c)
		  {
        ActivityStatus LocationActivityStatus = loc.CurrentActivityStatus;

        MineLayout l = Simulator.Instance.Layout;
        
        // The base result is only an entry gate; from here every accepting path must set c back to
        // true.
        c = false;
		    if(LocationActivityStatus.SlaveVehiclesNeeded > 0)
		    {     
          // A truck flagged for backfill must not accept a location whose first rock entry is not
          // backfill.
          if(this.BackfillLoading && loc.RockData.RockInfoList.Count != 0 && loc.RockData.RockInfoList[0].RockType != RockTypeEnum.BackFill)
          {
            // We are backfill loading but shouldn't because of old data/reserved vehicles/whatever. To be sure we are OK.
            c = false;
          }
          else
          {
            bool CheckLoaders2ReserveNeed = false;
            
            int SlaveVehiclesWorking = LocationActivityStatus.SlaveVehiclesWorking;                        
            int MasterVehiclesWorking = LocationActivityStatus.MasterVehiclesWorking;

            // 050826 - Make sure other idle trucks can reach it first if it hasn't got work...
            bool OkCanProceed = true;
            // When trucks already work a location flagged CheckForNewWorkWhenDone, any truck
            // heading to it or already there blocks this one, so idle trucks elsewhere can reach
            // it.
            if(SlaveVehiclesWorking > 0)
            {
              if(loc.CheckForNewWorkWhenDone)
              {
                System.Collections.Generic.List<MineVehicleProcess> Trucks = Simulator.Instance.Works.GetVehicleListWorkAtLocation(loc, MineVehicle.VehicleTypeEnum.Truck);
                if(Trucks != null)
                {
                  for(int i = 0; i < Trucks.Count; i++)
                  {                    
                    if(Trucks[i].WorkPhase == MineVehicleProcess.WorkPhaseEnum.TowardsWorkLoc || Trucks[i].WorkPhase == MineVehicleProcess.WorkPhaseEnum.AtWorkLoc)
                    {
                      OkCanProceed = false;
                      break;                       // One found, no reason to look further anymore...
                    }
                  }
                }
              }
            }
            
            if(OkCanProceed)
            {

              // Even when all helper slots are filled, a location that allows several masters,
              // while free loaders exist, may still take this truck along with another loader.
              if(SlaveVehiclesWorking == LocationActivityStatus.SlaveVehiclesNeeded && LocationActivityStatus.TheActivity.AllowSeveralMasters && Simulator.Instance.Vehicles.GetFreeVehicles(TruckVehicle.VehicleTypeEnum.Loader) > 0)
              {
                CheckLoaders2ReserveNeed = true;
              }              

              // Going on requires fewer helpers than masters or a location that is not Empty, and
              // then either an unfilled helper slot or the extra-loader case.
              if(SlaveVehiclesWorking < MasterVehiclesWorking || loc.State != LocationStateEnum.Empty)
              {
                if(SlaveVehiclesWorking < LocationActivityStatus.SlaveVehiclesNeeded || CheckLoaders2ReserveNeed)
                {		
                  bool FillBlastInfo;

                  RockInfo ri = loc.GetRockAtLoc(false, -1, out FillBlastInfo);
                  if(ri != null)
                  {
                    // Cloned so that adding loader amounts below does not change the location's
                    // own rock record.
                    ri = ri.Clone();
                  }
                  
                  // When the lookup reports blast information, the amount from the second lookup
                  // is added to the estimate.
                  if(FillBlastInfo)
                  {
                    RockInfo tIt = loc.GetRockAtLoc(true, -1, out FillBlastInfo);
                    ri.AddAmount(tIt.Amount);
                  }

                  System.Collections.Generic.List<ILoaderVehicle> LoadersWorking=null;                  
                  if(LocationActivityStatus.MasterVehiclesNeeded > 0) // Loading transports
                  {
                    LoadersWorking = loc.CurrentActivityStatus.LTStatus.LoadersWorking;
                    if(LoadersWorking != null)
                    {
                      // Rock held by idle, unlocked loaders counts as available, because those
                      // loaders would come back to this location with it.
                      for(int loaderi = 0; loaderi < LoadersWorking.Count; loaderi++)
                      {
                        switch(((MineVehicleProcess)LoadersWorking[loaderi]).TheVehicle.Type)
                        {
                          case MineVehicle.VehicleTypeEnum.Loader:
                            LoaderVehicle loader = null;
                            loader = (LoaderVehicle)LoadersWorking[loaderi];
                            if(loader.CurrentLoad.Amount > 0 && loader.LockedVehicle == null)
                            {
                              if(ri == null)
                              {
                                ri = loader.CurrentLoad.GetAmount(loader.CurrentLoad.Amount);
                              }
                              else
                              {
                                // If this loading transport fails, all Loaders to it will return to the pool.
                                // Hence we add their volumes to the target as they will return to us if we have full magazine...
                                ri.AddAmount(loader.CurrentLoad.Amount);
                              }
                            }
                            break;
                        }
                      }
                    }
                  }                  
                  
                  // Rock that is not backfill means the backfill diversion no longer applies.
                  if(this.BackfillLoading && ri != null && ri.RockType != RockTypeEnum.BackFill)
                  {
                    // This may happen if we only are backfilling with what we just dumped from the loader clean-up job, which is done by trucks...
                    this.BackfillLoading = false;
                  }

                  // A fill factor of 100 means the whole tramming capacity; a rock profile on the
                  // location replaces it.
                  int RockFillFactor = 100;
                  int idOfProfile = 0;
                  RockProfile profile = null;
                  if(loc.RockProfileID != Guid.Empty)
                  {
                    profile = (RockProfile)Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);
                    RockFillFactor = profile.GetFillFactor(false);
                  }
                  
                  // The search for a backfill destination starts from the remembered non-backfill
                  // location, then from loc itself. Only the first rock type's alternative is used
                  // for the search.
                  if(loc.VehicleDecidesDestination)
                  {
                    // Find free backfill location. Now this is a really ugly hack as backfill of several rocktypes into oredump 
                    // is not possible. Hence we ONLY care for the first - understand what a waste of resources...
                    MineLocation ml = null;
                    MineSection s = null;
                    if(this.VehicleDecidedDestination == null)
                    {
                      if(this.OldNonBackfillWorkLocation != null)
                      {
                        ml = FindClosestBackfill(this.OldNonBackfillWorkLocation, ri, loc.Area, 
                          LocationActivityStatus.TheActivity.LTInfo[LocationActivityStatus.LTStatus.TransportAlternative, 
                          (int)ri.RockType], LocationActivityStatus.LTStatus.TransportAlternative, out s);
                          
                        if(ml == null)
                        {
                          ml = FindClosestBackfill(loc, ri, loc.Area, 
                            LocationActivityStatus.TheActivity.LTInfo[LocationActivityStatus.LTStatus.TransportAlternative, 
                            (int)ri.RockType], LocationActivityStatus.LTStatus.TransportAlternative, out s);
                        }
                      }
                      else
                      {                      
                        ml = FindClosestBackfill(loc, ri, loc.Area, 
                          LocationActivityStatus.TheActivity.LTInfo[LocationActivityStatus.LTStatus.TransportAlternative, 
                          (int)ri.RockType], LocationActivityStatus.LTStatus.TransportAlternative, out s);
                      }

                      this.VehicleDecidedDestination = ml;
                    }

                    // With no destination, or one with no free amount, the truck declines at once;
                    // this also skips the loader reservation at the end.
                    if(this.VehicleDecidedDestination == null || this.VehicleDecidedDestination.FreeAmount <= 0.0d)
                    {
                      this.VehicleDecidedDestination = null;
                      
                      return false;
                    }
                  }
                  else
                  {
                    this.VehicleDecidedDestination = null;
                  }                  
                  
                  // We MUST prevent several vehicles to load (and reserve) the SAME shot... to the
                  // risk of ending up trying to load a shot that does not exist!
                  // We set available rock first so that we will look at the SHOVEL's destination, not our own.
                  long ReservedLoad = 0;
                  // Capacity already claimed at the location is subtracted only when other helper
                  // trucks are working there.
                  if(SlaveVehiclesWorking > 0)
                  {
                    ReservedLoad = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(loc, Process, MineVehicle.VehicleTypeEnum.Truck, RockFillFactor);
                  }
                  
                  // Example: 12000 available, 5000 claimed by others and 5000 free here (empty
                  // truck, fill factor 100) gives 12000 ≥ 10000, so the truck accepts. With 9000
                  // available it declines, unless LoadUntilEmpty is set, in which case anything
                  // above 5000 is enough.
                  if(ri != null && ri.Amount > ReservedLoad && 
                    (!loc.LoadUntilEmpty && ri.Amount >= ReservedLoad + this.GetLoadAmountLeft(RockFillFactor) || 
                    loc.LoadUntilEmpty))
                  {
                    // Load a shot from this location.					          
                    c = true;
                  }
                  else if(!loc.LoadUntilEmpty && LocationActivityStatus.MasterVehiclesNeeded > 0 && SlaveVehiclesWorking == 0 && MasterVehiclesWorking > 0)
                  {
                    // Emergency...
                    if(loc.WaitList.Current > 0 && (int)((MineVehicle)loc.WaitList.First()).MasterVehicle == (int)ObjectTypeEnum.Master)
                    {
                      loc.WaitList.Order();
                    }
                    c = true;                        
                  }                  

                  if(c)
                  {                  
                    c = false;                    
                    // Master-assisted locations need a loader: one is reserved when none works
                    // here, or when helpers outnumber masters and more loaders may join.
                    if(LocationActivityStatus.MasterVehiclesNeeded > 0)
                    {
                      if(MasterVehiclesWorking == 0 ||
                         (MasterVehiclesWorking < SlaveVehiclesWorking && LocationActivityStatus.TheActivity.AllowSeveralMasters
                          && Simulator.Instance.Vehicles.GetFreeVehicles(TruckVehicle.VehicleTypeEnum.Loader) > 0))
                      {
                        if((LoadersToBeReserved = Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, 
                          ObjectTypeEnum.Master, loc, true, 1, false, true, ref illegal, ref ReservedVehicles)) > 0)
                        {
                          // The truck accepts while helpers stay below the needed count plus the
                          // loaders just reserved.
                          if(SlaveVehiclesWorking < (LocationActivityStatus.SlaveVehiclesNeeded + LoadersToBeReserved))
                          {
                            c = true;
                          }
                        }
                        else
                        {
                          // Operations may stall if it is not a perfect operation like this. If we have free loaders to allocate 
                          // but WorkLocation.SlaveVehiclesNeeded > 1 we may get trouble if we cannot reserve "myself" as a helper 
                          // now and loaded capacity exceeds ore available to load. Hence, we do it...
                          if(MasterVehiclesWorking > 0 && LocationActivityStatus.TheActivity.AllowSeveralMasters &&
                             SlaveVehiclesWorking < LocationActivityStatus.SlaveVehiclesNeeded)
                          {
                            c = true;
                          }
                        }
                      }
                      else
                      {
                        // Masters are already sufficient, so the truck simply joins as a helper.
                        c = true;
                      }
                    }
                    else
                    {
                      // Trucks as helpers do not need any work...
                      c = true; 
                    }       
				          }
                }
              }
            }
          }
        }
		  }   
		  // Loaders are reserved for real only when the truck has accepted.
		  if(c && LoadersToBeReserved > 0)
      {
        Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Master, loc, true, LoadersToBeReserved, false, false, ref illegal, ref ReservedVehicles);
      }
      return c;
		}

		/// <summary>
		/// A truck can work without a master exactly when the last activity needs no master
		/// vehicles.
		/// </summary>
		public override bool CanWorkIndependent(MineLocation loc)
		{
			if(this.LastActivityDone.MasterVehiclesNeeded == 0)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Tramming capacity in metric tonnes.
		/// </summary>
		public int TrammingCapacity
		{
			get
			{	
				return this.m_TrammingCapacity;
			}
			set
			{
				// Zero and negative capacities are rejected because every load and reservation
				// amount is derived from this value.
				if(value <= 0)
				{
					throw new Exception(string.Format("Tramming capacity out of bounds. Must be above 0!",TrammingCapacity));
				}
				this.m_TrammingCapacity = value;
			}
		}

		
		/// <summary>
		/// Calculates the left capacity of the currentload.
		/// </summary>
		/// <returns>The free part of the tramming capacity.</returns>
		public long GetLoadAmountLeft(int FillFactor)
		{
			// Free space for the next load. Example: capacity 5001 with fill factor 90 and
			// UseFillFactor gives 450090/100, truncated by integer division to 4500. A current
			// load of 1000 leaves 3500. Results are clamped at 0, so an overfull truck reports no
			// space rather than a negative amount.
			long TransportSpace = this.TrammingCapacity;			
			if(UseFillFactor)
			{
				TransportSpace = (TransportSpace*FillFactor)/100;
			}
			if(this.CurrentLoad.Amount > 0)
			{
				TransportSpace -= this.CurrentLoad.Amount;
			}
			if(TransportSpace < 0)
			{
				TransportSpace = 0;
			}
			return TransportSpace;
		}		
		
		/// <summary>
		/// The current load object. Load replaces it, so keeping a reference across a load can
		/// point to an old object.
		/// </summary>
		internal RockInfo CurrentLoad
		{
			get
			{
				return m_CurrentLoad;
			}
		}
		
		/// <summary>
		/// Gives the speeds array.
		/// </summary>
		/// <returns></returns>
		public double[,] GetSpeeds()
		{
			return this.Speeds;
		}
		
		/// <summary>
		/// Set the speeds array.
		/// </summary>
		/// <param name="speeds"></param>
		public void SetSpeeds(double[,] speedsInMetersPerSecond)
		{
			// The new table must have the same dimensions as the current one. After
			// SetSpeedGradeLimits changes the row count, callers must pass a table with the new
			// number of rows.
			if(speedsInMetersPerSecond.GetLength(0) != this.Speeds.GetLength(0) || 
			   speedsInMetersPerSecond.GetLength(1) != this.Speeds.GetLength(1))
			{
				throw new Exception(string.Format("Speed array length mismatch! The new speed array must be of dimensions {0},{1}!", 
					this.Speeds.GetLength(0), this.Speeds.GetLength(1)));
			}
			for(int i = 0; i < this.Speeds.GetLength(0); i++)
			{
				for(int j = 0; j < this.Speeds.GetLength(1); j++)
				{
					if(speedsInMetersPerSecond[i,j] <= 0)
					{
						throw new Exception(string.Format("New speed in speed array must be above 0"));
					}
				}
			}
			// The caller's array is stored by reference, so later edits to it change this truck's
			// speeds.
			this.Speeds = speedsInMetersPerSecond;
		}
		
		/// <summary>
		/// Gets the drive and dump time from and to loc. Does not actually move the vehicle there.
		/// </summary>
		/// <param name="fromLoc">Starting location.</param>
		/// <param name="toLoc">Ending location.</param>
		/// <returns></returns>
		public double GetTravelAndDumpTime(MineLocation fromLoc, MineLocation toLoc)
		{
			// Estimates a round trip with Travel in calculation mode. A temporary 1000-unit ore
			// load makes the outbound leg use loaded speeds; the average dump time is added; the
			// load is emptied so the return leg uses empty speeds. The current location is set to
			// fromLoc and any existing load is taken out.
			double time = 0;
			if(fromLoc != null && toLoc != null)
			{
				this.m_CurrentLocation = fromLoc;
				this.CurrentLoad.AddAmount(1000);
				this.CurrentLoad.RockType = RockTypeEnum.Ore;
				
				time = this.Travel(toLoc,true);
				DistributionInfo di = this.DumpTimes.GetDistribution(-1);
				if(di != null)
				{
					time += di.GetAverageValue();
				}
				this.CurrentLoad.FetchAmount(this.CurrentLoad.Amount);
				time += this.Travel(fromLoc,true);
			}
			return time;
		}

		/// <summary>
		/// Resets the vehicle.
		/// </summary>
		public override void reset()
		{		    
		    // Returns the truck to its start-of-run state: distributions, load, statistics,
		    // backfill flags and remembered locations are cleared.
		    base.reset ();
         
			LoadTimes.reset();
			DumpTimes.reset();			
        	 
			// The load is zeroed in place, so the same RockInfo object stays current.
			this.CurrentLoad.Amount = 0;

			this.DestinationInfo[0] = 0;
			this.DestinationInfoTravelLoc = null;
			
			this.StatisticsLoadedAmount.Clear();
			this.CurrentLoadedAmount[0] = this.CurrentLoadedAmount[1] = this.CurrentLoadedAmount[2] = 0;
			
			this.StatisticsRunTurns.Clear();
			this.RunTurns[ 0 ] = this.RunTurns[ 1 ] = this.RunTurns[ 2 ] = 0;
			this.lTStatistic = null;
			this.StatisticsCurrentTonkm = 0;
			StatisticTonKmPerPeriod.Clear();
			
			this.BackfillLoading = false;
			DumpedToRecipient = false;
      
      this.VehicleDecidedDestination = this.OldNonBackfillWorkLocation = null;
      
      this.WorkTravelLocationsTable.Clear();
		}
		
		/// <summary>
		/// Returns the maximum speed for this vehicle at a specified grade.
		/// </summary>
		/// <param name="grade">The grade, in percent.</param>
		/// <returns>The maximum speed in kilometers per hour.</returns>
		public override double GetSpeedAtGrade(double grade)
		{
			// Simple model: grades above zero count as uphill and use the up speeds; everything
			// else uses flat/down speeds. Loaded or empty is judged by CurrentLoad.Amount.
			if(this.useEasySpeed)
			{
				if(grade > 0)
				{
					if(this.CurrentLoad.Amount > 0)
					{
						// Uphill, loaded.
						return speedUpLoaded;
					}
					else
					{
						// Uphill, empty
						return SpeedUp;
					}
				}
				else
				{
					if(this.CurrentLoad.Amount > 0)
					{
						// Downhill/Flat, Loaded.
						return this.speedFlatAndDownLoaded;
					}
					else
					{
						// Downhill/Flat, Empty.
						return this.SpeedFlatAndDown;
					}
				}
			}
			else
			{
				// Row 0 serves grades of zero and below. An infinite grade, or one above the last
				// limit, uses the last row. Otherwise the row is the first index from 1 whose
				// limit is at least the grade; for example, grade 3 stops at index 2 (limit 4).
				int Grade1 = 0;
				// Slow code for Grade1 mines... binary would be faster. We won't need full speed anyway until 
				// we have an at least 10 times as complex engine...
				if(grade > 0d)
				{
					if(Double.IsInfinity(grade) || grade > GradeLimits[GradeLimits.Length-1])
					{
						Grade1 = GradeLimits.Length-1;
					}
					else
					{
						Grade1 = 1;
						for(;Grade1 < GradeLimits.Length && grade > GradeLimits[Grade1]; Grade1++);                    
					}                  
				}
				
				int LoadTransport = 0;
				if(this.CurrentLoad.Amount > 0)
				{
					LoadTransport = 1;
				}
				
				double Speed = Speeds[Grade1, LoadTransport];
				
        // Linear interpolation between the row found and the row below it. With grade 3, fr =
        // (3−2)/(4−2) = 0.5; loaded speeds of 6 at row 1 and 4 at row 2 give 2×0.5+4 = 5. Above
        // the last limit, fr is clamped to 1, which gives that row's speed.
        if(Grade1 > 0 && !Double.IsInfinity(grade))
        {
          // Do the fine tuning according to the grade thingy.
          double Speed1 = Speeds[Grade1-1, LoadTransport];
          double dGrade = (GradeLimits[Grade1] - GradeLimits[Grade1-1]);
          double fr = (grade - GradeLimits[Grade1-1]) / dGrade;
          if(fr > 1.0d)
          {
            fr = 1.0d;
          }              
          double dSpeed = Speed1 - Speed;
          Speed = dSpeed * (1-fr) + Speed;
        }				

				// MaxSpeed is stored only by the table model; the simple model returns without
				// updating it.
				this.MaxSpeed = Speed;

				return this.MaxSpeed;
			}
		}
		
		/// <summary>
		/// This method sets a new limits array for speeds/grades
		/// </summary>
		/// <param name="gradeLimits"></param>
		public void SetSpeedGradeLimits(double[] gradeLimits)
		{
			// Limits may not decrease from one entry to the next; equal neighbours pass the check.
			// GradeLimits is static, so new limits apply to every truck, while only this
			// instance's Speeds is resized here.
			if(gradeLimits != null)
			{
				double PrevGrade = -1;
				for(int i = 0; i < gradeLimits.Length; i++)
				{
					if(gradeLimits[i] < PrevGrade)
					{
						// Each Grade must be greater than the preceding
						throw new Exception("Each grade limit must be greater than the precieding one!");
					}
					PrevGrade = gradeLimits[i];
				}
				
				// When the band count changes, existing rows are copied up to the smaller length,
				// and any added rows stay at 0 until SetSpeeds gives them values.
				if(gradeLimits.Length != GradeLimits.Length)
				{
					// We must create a new speeds array of lenght...
					double[,] tSpeeds = new double[gradeLimits.Length, 2];
					int CopyLength = this.Speeds.GetLength(0);                    
					if(gradeLimits.Length < CopyLength)
					{
						CopyLength = gradeLimits.Length;
					}
					
					for(int i = 0; i < CopyLength; i++)
					{
						tSpeeds[i, 0] = this.Speeds[i, 0];
						tSpeeds[i, 1] = this.Speeds[i, 1];
					}
					this.Speeds = tSpeeds;                    
				}
			}
			TruckVehicle.GradeLimits = gradeLimits;            
		}	

		/// <summary>
		/// Checks if the vehicle can work at the location now.
		/// </summary>
		public override bool CanWorkAtLocNow(MineLocation loc, bool directly)
		{
			// Beyond the base check, a location that is not LoadUntilEmpty must hold at least the
			// capacity other trucks have claimed plus this truck's free space, judged on the first
			// rock entry and its fill factor.
			bool CanWork = base.CanWorkAtLocNow(loc, directly);
			if(CanWork && !loc.LoadUntilEmpty)
			{
				RockInfo ri = loc.RockData.RockInfoList[0];
				int FillFactor = ri.GetFillFactor(false);
				long ReservedLoad = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(loc, Process, MineVehicle.VehicleTypeEnum.Truck, FillFactor);
				if(ri == null || ri.Amount < ReservedLoad + this.GetLoadAmountLeft(FillFactor))
				{
					CanWork = false;
				}
			}
			return CanWork;
		}

		/// <summary>
		/// Initiates the vehicle.
		/// </summary>
		protected override void Init()
		{		    
      // Statistics collection exists only if LTSettings enables some option before Init runs.
      base.Init ();

      if(this.lTSettings != null && this.lTSettings.AnyOptionActive)
			{
				this.lTStatistic = new LTStatistic(this.lTSettings);
			}		
		}		

		/// <summary>
		/// Loads from the given spot and returns the load time. In calculation mode it builds a
		/// full load of TrammingCapacity ore and changes nothing. Otherwise it takes min(free
		/// space, rock at spot) from the location, adds the location's extra delay, holds for that
		/// time and marks the location OK. Example: 3500 free and 2000 available gives a load of
		/// 2000.
		/// </summary>
		internal double Load(int spot, int transportAlternative, bool OnlyCalculation)
		{
			RockInfo ri = null;
			bool FragmentationBlastInfo;

			if(OnlyCalculation)
			{
				// used for calculation for constant, full loading time...
				ri = new RockInfo(RockTypeEnum.Ore, 100);
				ri.AddAmount(this.TrammingCapacity);
			}
			else
			{
				ri = this.WorkLocation.GetRockAtLoc(true, spot, out FragmentationBlastInfo);
			}
			if(ri == null)
			{
				return 0.0D;
			}
			long LoadAmount = this.GetLoadAmountLeft(ri.GetFillFactor(false));
			if(LoadAmount > ri.Amount)
			{
				LoadAmount = ri.Amount;
			}
			
			double LoadTime = this.GetLoadTime(ri.Fragmentation, LoadAmount, OnlyCalculation);
			if(!OnlyCalculation)
			{
				LoadTime += this.WorkLocation.ExtraLoadingTimeInSeconds;            // All locations can have extra loading delays...
				this.m_CurrentLoad = this.WorkLocation.FetchAmount(LoadAmount, spot, transportAlternative);
				this.Hold(LoadTime);
				
				this.WorkLocation.State = LocationStateEnum.OK;
			}

			return LoadTime;
		}

		/// <summary>
		/// Base time is the distribution's average for calculations and a random sample otherwise,
		/// raised by Loadability percent; for example, 100 with fragmentation 20 gives 120. With no
		/// distribution the result is 0.
		/// </summary>
		private double GetLoadTime(int Loadability, long tonnage, bool calculation)
		{
			DistributionInfo di = this.LoadTimes.GetDistribution(-1);
			double timeToLoad = 0;
			if(di != null)
			{
				if(calculation)
				{
					timeToLoad = di.GetAverageValue();
				}
				else
				{
					timeToLoad = di.GetNextValue();
				}
			}
			timeToLoad += timeToLoad*(Loadability*0.01);
			return timeToLoad;
		}

		/// <summary>
		/// Setting a new location updates the backfill state before the base assignment. A
		/// master-assisted location clears backfill loading unless it is a backfill location where
		/// the vehicle picks the destination. When backfill switching is on, moving to a backfill
		/// plant sets BackfillLoading and leaving one clears it. Setting null while backfill
		/// loading sends the truck back to look for work, starting at its old location.
		/// </summary>
		public override MineLocation WorkLocation
		{
			get
			{
				return base.WorkLocation;
			}
			set
			{
				if(value != base.WorkLocation)
				{
					if(value != null && value.CurrentActivityStatus.MasterVehiclesNeeded > 0)
					{
            // Because && binds tighter than ||, the flags are cleared when the first rock is not
            // backfill, or whenever the location does not let the vehicle pick its destination.
            if(value.RockData.RockInfoList.Count > 0 && value.RockData.RockInfoList[0].RockType != RockTypeEnum.BackFill || !value.VehicleDecidesDestination)
            {
              this.BackfillLoading = false;
              this.VehicleDecidedDestination = null;
            }

					  bool FragmentationBlastInfo;
						RockInfo ri = value.GetRockAtLoc(true, -1, out FragmentationBlastInfo);
						if(ri == null)
            {
                System.Collections.Generic.List<MineVehicle> ls = null;
                ls = Simulator.Instance.Works.GetVehicleListWorkAtLocation(value, ActivityTypeEnum.LoadingTransport, 
                  ObjectTypeEnum.Master);
    
                if(ls != null)
                {
                  LoaderVehicle tempLoader = (LoaderVehicle)ls[0];
                  ri = tempLoader.CurrentLoad.GetAmount(tempLoader.CurrentLoad.Amount);                  
                }
						}
					}
					else if(this.CheckBackfillAfterDumpPercentage > 0)
					{
            // Moving to a location that is not a backfill plant, away from a different current
            // location, ends any backfill loading.
            if(value != null && value.Type != BaseLocation.LocationTypeEnum.BackFillPlant)
            {
              if(value == null || value != this.WorkLocation && this.WorkLocation != null)
              {
                // Okay, now we are not currently backfill loading. 
                this.BackfillLoading = false;
                this.VehicleDecidedDestination = null;
              }
            }
            else if(value == null || this.WorkLocation != null && this.WorkLocation.Type == BaseLocation.LocationTypeEnum.BackFillPlant)
            {              
              // Leaving backfill work: the old location is dropped from memory first, so Look4Work
              // runs with clean flags. Work is sought at the old location first, then anywhere.
              if(value == null && this.BackfillLoading)
              {
                MineLocation TempOldLocation = this.OldNonBackfillWorkLocation;
                // We are backfill loading and we are trying to get a new non-backfill location to handle. Should be possible, but possibly we will get into disconnected layout
                // later...                
                this.OldNonBackfillWorkLocation = null;  
                this.BackfillLoading = false;      
                
                // Check if we can handle and find new work if we are free:
                if(this.IsFree)
                {
                  if(TempOldLocation != null)
                  {
                    if(Simulator.Instance.Works.Look4Work(Process, TempOldLocation) == null)
                    {
                      Simulator.Instance.Works.Look4Work(Process, true, false);
                    }
                  }
                  else
                  {
                    Simulator.Instance.Works.Look4Work(Process, true, false);
                  }
                }
                
                // 041222 - We will not care if WE get work...
                if(base.WorkLocation != TempOldLocation && TempOldLocation != null)
                {
                  // This may however cause breakdowns of the system... OldLocation may now become stale...
                  // Old location may not be often, but after the emergency fixing of early December 2004 this is probable...
                  TempOldLocation.CheckAndInvalidateActivity(null, ID);
                }
                // Returns before the base assignment, so null is not written to base.WorkLocation
                // on this path.
                return;
              }
              this.OldNonBackfillWorkLocation = null;
            }            
            
            // Any assignment of a backfill plant marks the truck as backfill loading.
            if(value != null && value.Type == BaseLocation.LocationTypeEnum.BackFillPlant)
            {
              this.BackfillLoading = true;
            } 
					}
				}
				else
				{
					// 061109 - First time failure. We can have lost the backfill flag during one dump/load/dump iteration...
					if(this.CheckBackfillAfterDumpPercentage > 0)
					{
						if(value != null && value.Type == BaseLocation.LocationTypeEnum.BackFillPlant)
            {
              this.BackfillLoading = true;
            }        
					}
				}
				base.WorkLocation = value;
			}
		}		

		/// <summary>
		/// The closest backfill destination from a location for the rock, and the section to it.
		/// </summary>
		private MineLocation FindClosestBackfill(BaseLocation from, RockInfo ri, int area, LoadingTransportInfo lt, int alternative, out MineSection s)
		{
			DestinationInfoList tested = null;
			FoundLocationInfo fli = Simulator.Instance.Layout.FindClosestLocation(from, DestinationEnum.Backfill, lt, ri, area, true, alternative, this.Process, ref tested);
			s = fli.FoundSection;
			return fli.FoundLocation as MineLocation;
		}

		/// <summary>
		/// Hauls the current load and dumps it. For locations with a fixed destination, it first
		/// moves the reservation when the activity sends this rock elsewhere. It then records
		/// hauled tonnage, travels while measuring the distance, updates ton-km and run counts,
		/// dumps, settles the reservation and holds for the turnaround.
		/// </summary>
		private void DumpLogic()
		{			
			this.WorkPhase = WorkPhaseEnum.FromWorkLoc;
      
      if(!this.WorkLocation.VehicleDecidesDestination)
      {
        ActivityStatus a = this.LastActivityDone;
        MineLocation loc = a.GetTransportLoc(this.CurrentLoad.RockType, this.CurrentLocation);          
        
        if(loc != null && loc != this.destLoc)
        {          
          TransportMethodEnum tm = a.GetTransportMethod(this.CurrentLoad.RockType, this.CurrentLocation);
          // The reservation moves to the new destination when the transport is by truck or
          // loader-to-truck, or when the rock actually loaded differs from the one reserved. The
          // old claim is released before the new one is made, for the actual load amount.
          if(tm == TransportMethodEnum.Truck || tm == TransportMethodEnum.Loader2Truck || !this.ReservedRockType.Equals(this.CurrentLoad))
          {
            this.ReservedAmountAtDest -= this.destLoc.DecreaseReserved2Recieve(this.ReservedRockType, this.ReservedAmountAtDest);
            this.destLoc = loc;
            this.ReservedRockType = this.CurrentLoad;
            this.ReservedAmountAtDest = this.destLoc.Reserve2RecieveAmount(this.ReservedRockType, this.CurrentLoad.Amount);
          }
        }
      } 
      
			if(this.lTStatistic != null && Simulator.Instance.LoadingTransportCollector != null && 
				Simulator.Instance.LoadingTransportCollector.CollectRunning && this.WorkLocation is ILoadingTransportStatisticsPeriod && 
				this.lTSettings.HauledAmount)
			{
				this.lTStatistic.Add(LTStatisticSettings.StatTypeEnum.HauledAmount, this.WorkLocation.ID, this.CurrentLoad.Amount);
			}
      
			double dist = 0;							
			this.Travel(this.destLoc, false, out dist);
			this.WorkPhase = WorkPhaseEnum.Dumping;
			StatisticsCurrentTonkm += (dist/1000.0d)*((double)this.CurrentLoad.Amount/1000.0d);
			// Captured before dumping, because Dump2Location empties the load through DumpTime.
			long TonnageToDump = this.CurrentLoad.Amount;

			// Indexed by the rock type's integer value, with the same three-slot limit as
			// CurrentLoadedAmount.
			this.RunTurns[(int)CurrentLoad.RockType]++;
			
			// If we are backfilling and we dump at a recipient location, we may be need to move away from 
			// current location!
			if(this.destLoc.Type == BaseLocation.LocationTypeEnum.Recipient && this.CurrentLoad.RockType != RockTypeEnum.BackFill)
			{
				// Only non-backfill rock dumped at a Recipient makes the truck a candidate for
				// backfill loading in PerformAfterWork.
				this.DumpedToRecipient = true;
			}
			else
			{
				this.DumpedToRecipient = false;
			}			
      
			this.Dump2Location(this.destLoc, true);
      // ReportRecieve returns how much of the reservation the dump used; any remainder is released
      // just below.
      this.ReservedAmountAtDest -= this.destLoc.ReportRecieve(this.ReservedRockType, TonnageToDump);

      if(this.ReservedAmountAtDest > 0)
      {
        this.ReservedAmountAtDest -= this.destLoc.DecreaseReserved2Recieve(this.ReservedRockType, this.ReservedAmountAtDest);
      }
      this.Hold(GeneralSettings.TurnAroundTime);
		}
		
		/// <summary>
		/// Dumps the whole load at loc. UpdateHauledTonnage adds the load to the period's hauled
		/// amount and picks AddRock's second argument (0 with hauled tonnage, 1 without). At a
		/// recipient the truck needs a dump spot. If no spot turns up even after waiting, the next
		/// vehicle is woken and nothing is dumped, so the load stays on the truck.
		/// </summary>
		public void Dump2Location(MineLocation loc, bool UpdateHauledTonnage)
		{
			long tmpTons = this.CurrentLoad.Amount;
			
			if(this.lTStatistic != null && Simulator.Instance.LoadingTransportCollector != null && 
				Simulator.Instance.LoadingTransportCollector.CollectRunning && loc is ILoadingTransportStatisticsPeriod)
			{
				lTStatistic.Add(LTStatisticSettings.StatTypeEnum.DumpAmount, loc.ID, this.CurrentLoad.Amount);
			}
      
			if(UpdateHauledTonnage)
			{
				// Counted before dumping, so it is added even on the recipient path where no spot
				// is obtained.
				this.CurrentLoadedAmount[(int)this.CurrentLoad.RockType] += tmpTons;                
			}
      
			if(loc is RecipientLocation)
			{				
				RecipientLocation rl = (RecipientLocation)loc;
				int ResSpot = rl.ReserveDumpSpot();
				if(ResSpot == -1)
				{
					this.ChangeSubState(VehicleSubStateEnum.WaitingAtInLoc);
					rl.WaitList.Wait(this);
					this.ChangeSubState(VehicleSubStateEnum.None);

					// After waking, a dump spot is requested again only when the next state is
					// Killed or Ready.
					ObjectStateEnum VehicleState = this.GetNextState(false);
					if(VehicleState == ObjectStateEnum.Killed || VehicleState == ObjectStateEnum.Ready)
					{
						ResSpot = rl.ReserveDumpSpot();
					}
					if(ResSpot == -1)
					{
						rl.WaitList.Order();
					}
				}

        // debug
        if(this.Name == "Wagner 420-1")
        {
          // Diagnostic trace for one vehicle name only, printing each dump amount and the running
          // total.
          this.tot += this.CurrentLoad.Amount;
          SimCore.Scheduler.PrintMessage(string.Format("{0} dumpar {1} ton. Totalt:{2}", 
            this.Name, this.CurrentLoad.Amount, this.tot));
        }      

				if(ResSpot >= 0)
				{
					if(!UpdateHauledTonnage)
					{
						// Create new Rock void of hauledTonnage...
						loc.AddRock(this.CurrentLoad, 1);
					}
					else
					{
						// Create new Rock with hauledTonnage...
						loc.AddRock(this.CurrentLoad,0);
					}
					// The dump hold happens while the spot is still reserved; the spot is then
					// released and the next waiting vehicle woken.
					DumpTime(CurrentLoad.Amount);
					if(ResSpot >= 0)
					{
						rl.ReleaseDumpSpot(ResSpot);
      					rl.WaitList.Order();
					}
				}
			}
			else
			{
				if(!UpdateHauledTonnage)
				{
					// Create new Rock void of hauledTonnage...
					loc.AddRock(this.CurrentLoad, 1);
				}
				else
				{
					// Create new Rock with hauledTonnage...
					loc.AddRock(this.CurrentLoad,0);
				}
        
        // When the vehicle picks its own destination and that destination can no longer take this
        // rock, it is forgotten so CheckWork looks for a new one next time.
        if(this.WorkLocation.VehicleDecidesDestination && this.destLoc.CanRecieveRock(this.CurrentLoad, this.WorkLocation.Area, Guid.Empty, this.WorkLocation.WorkAreaType) != TransportDestinationStatus.OK)
        {
          // Ok, done with that location, no need to store...
          this.VehicleDecidedDestination = null;
        }
        
				DumpTime(CurrentLoad.Amount);
			}
		}
		
		/// <summary>
		/// Holds for a sampled dump time (zero without a distribution) before taking Tonnage out of
		/// the load, so the truck counts as loaded during the hold.
		/// </summary>
		private void DumpTime(long Tonnage)
		{
			DistributionInfo di = this.DumpTimes.GetDistribution(-1);
			double t = 0.0d;
			if(di != null)
			{
				t = di.GetNextValue();
			}
			this.Hold(t);
			CurrentLoad.FetchAmount(Tonnage);
		}

		/// <summary>
		/// After the work is done, this is called.
		/// </summary>
		protected override void PerformAfterWork()
		{
      // Runs after each job when backfill switching is on. A finished backfill job drops the flag
      // and returns to the remembered location by writing m_WorkLocation directly, which bypasses
      // the WorkLocation setter's logic. After a recipient dump, when backfill producers exist, a
      // draw at or below the percentage starts backfill loading; at 25 this happens about a
      // quarter of the time.
      if(this.CheckBackfillAfterDumpPercentage > 0)
      {
        if(this.BackfillLoading)
        {          
          this.BackfillLoading = false;
          if(this.OldNonBackfillWorkLocation != null)
          {
            this.m_WorkLocation = this.OldNonBackfillWorkLocation;
          }        
        }
        else if(this.DumpedToRecipient)
        {
          if(Simulator.Instance.Layout.AvailableBackfillProducers != null && Simulator.Instance.Layout.AvailableBackfillProducers.Count > 0 
            && this.destLoc.Type== BaseLocation.LocationTypeEnum.Recipient)
          {
            double r = MineVehicle.Distribution.Uniform(0, 100);
            if(r <= this.CheckBackfillAfterDumpPercentage)
            {
              this.BackfillLoading = true;
              // The current location is remembered so the truck can come back to it after the
              // backfill job.
              this.OldNonBackfillWorkLocation = this.WorkLocation;
            }
          }
        }
      }
		}			
				
		/// <summary>
		/// Should the vehicle use the "simple" speed model with speeds on flat and uphill.
		/// </summary>
		public bool UseEasySpeed
		{
			get
			{
				return this.useEasySpeed;
			}
			// Only changes which branch GetSpeedAtGrade takes; the Speeds table is kept in either
			// mode.
			set
			{
				this.useEasySpeed = value;
			}
		}
		
		/// <summary>
		/// When using simple speed model: The speed uphill loaded.
		/// </summary>
		public double SpeedUpLoaded
		{
			get
			{
				return this.speedUpLoaded;
			}
			set
			{
				// Zero and negative speeds are rejected, the same rule SetSpeeds applies to the
				// speed table.
				if(value <= 0)
				{
					throw new Exception("Speed up loaded must be above 0!");
				}
				this.speedUpLoaded = value;
			}
		}
		
		/// <summary>
		/// When using simple speed model: The speed downhill and flat loaded.
		/// </summary>
		public double SpeedFlatAndDownLoaded
		{
			get
			{
				return this.speedFlatAndDownLoaded;
			}
			set
			{
				if(value <= 0)
				{
					throw new Exception("Speed flat and down loaded must be above 0!");
				}
				this.speedFlatAndDownLoaded = value;
			}
		}

		public override LTStatisticSettings LTSettings
		{
			get
			{
				return this.lTSettings;
			}
			// Read by Init to decide whether lTStatistic is created, so changes take effect only
			// from the next Init.
			set
			{
				this.lTSettings = value;
			}
		}
		
		public LTStatistic LTStatistic
		{
			get
			{
				return this.lTStatistic;
			}
			set
			{
				this.lTStatistic = value;
			}
		}

		/// <summary>
		/// Requires lTStatistic to exist, which means Init ran with some option active. It starts
		/// new periods for the two statistic types this class records, DumpAmount and HauledAmount.
		/// </summary>
		public void NewLoadingTransportStatisticPeriod()
		{
			lTStatistic.NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.DumpAmount, 0);
			lTStatistic.NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.HauledAmount, 0);
		}
	}
}
