/*
 * Models a BTP location in the graphic layout and turns it into a simulation BTP. Its top transfer
 * passes are not stored for good. GetAssignedTopTransferPasses rebuilds the list from the layout
 * each time: it takes every TTP whose EndLocationID equals this ID and orders them by ascending Z.
 * Along that order each pass's MaximumCapacityKilo is cumulative, so a pass's own share is its
 * capacity minus the previous pass's, and -1 means unlimited. GetAmount4ThisLocationOnlyInKilo,
 * SetMaximumAmount and Verify all rely on that layout. The add and remove methods only change
 * EndLocationID and then rebuild the list, and CreateSimLocation rebuilds it again before copying
 * it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PelviNor;
using System.Data;
using System.Data.Common;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	/// <summary>
	/// Serialized through ISerializable: GetObjectData writes a version number, and the protected
	/// constructor reads the values back according to that version.
	/// </summary>
	[Serializable()]
	public class GraphicBTP : BaseGraphicLocation, ISerializable
	{
        /// <summary>
        /// Contains all Graphic Top Transfer passes that is configured to make this location
        /// available
        /// </summary>
        public List<GraphicTransferPassInfo> TransferPassConfiguration = new List<GraphicTransferPassInfo>();

        /// <summary>
        /// Loading and transport activity of this location; CreateSimLocation hands the simulation
        /// location a clone of it, and serialization stores it under key grbtpLT.
        /// </summary>
        internal GraphicActivity loadingAndTransportActivity = new GraphicActivity(ActivityTypeEnum.BTP, false);
    #region Construction
        /// <summary>
        /// Sets up a location that receives no rock: canRecieveRock is false, the Fuzzy rock type
        /// is switched off and AllowNoRock is called. The activity is marked as backfill and timed
        /// per distance.
        /// </summary>
        public GraphicBTP() : base(LocationTypeEnum.BTP)
		{
			this.LocationSpecificType = LocationEnum.BTP;
			GraphicResource = "SimDataStorage.Resources.Raise_bottom.dxf";
			loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.TimePerMeterOrKilometer;
			canRecieveRock = false;
			this.AllowedRockTypeToRecieve[(int)RockLayer.RockTypeEnum.Fuzzy] = false;
			loadingAndTransportActivity.SetBackfill();
			base.AllowNoRock();
		}
    #endregion

    #region ISerializable methods
        /// <summary>
        /// Deserializing constructor. AllowNoRock is applied again here because the default
        /// constructor does not run on this path. Only stream version 1 is read; any other version
        /// throws.
        /// </summary>
        protected GraphicBTP(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			this.AllowNoRock();
			this.LocationSpecificType = LocationEnum.BTP;
			int inputVerion = info.GetInt32("gBTPVer");
			switch(inputVerion)
			{
				case 1:
					this.loadingAndTransportActivity = (GraphicActivity)info.GetValue("grbtpLT", typeof(GraphicActivity));
					break;
				default:
					throw (new Exception("Not supported version for graphic loading bay location class!"));
			}
		}

  		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			// Must match a case accepted by the deserializing constructor; a higher number needs a
			// new case there.
			const int OBJECT_VERSION = 1;
			info.AddValue("gBTPVer", OBJECT_VERSION);
			info.AddValue("grbtpLT", (object)this.loadingAndTransportActivity);
		}
  	#endregion
		
	#region Component Methods 
        /// <summary>
        /// Orders locations by ascending Z for List.Sort. Both Z values are truncated to int before
        /// subtracting, so 12.9 and 12.1 compare equal (12 - 12 = 0), and their relative order is
        /// not fixed.
        /// </summary>
        public static int CompareZDepth(BaseGraphicLocation x, BaseGraphicLocation y)
		{
			int X, Y;

			X = (int)x.GetSpace().GetPosition().coord[2];
			Y = (int)y.GetSpace().GetPosition().coord[2];

			return(X-Y);	
		} 

        /// <summary>
        /// Builds the runtime BTP from the base properties, a clone of the activity and the two
        /// work flags. It then adds one TransferPassInfo per assigned pass, in Z order, holding the
        /// pass's ID and cumulative capacity. The pass list is first refreshed from the global
        /// layout, so the copy reflects current EndLocationID values.
        /// </summary>
        public override BaseLocation CreateSimLocation()
        {
            BTP loc = new BTP();
            this.SetSimLocationProperties(loc);

            loc.LoadingAndTransportActivity = (Activity)loadingAndTransportActivity.Clone();
            loc.CheckForNewWorkWhenDone = this.CheckForNewWorkWhenDone;
            loc.AllowTransportAlways = this.AllowTransportAlways;
            GetAssignedTopTransferPasses(null);
            TransferPassInfo info = null;
            for (int i = 0; i < TransferPassConfiguration.Count; i++)
            {
                info = new TransferPassInfo(TransferPassConfiguration[i].Location.ID, TransferPassConfiguration[i].Location.MaximumCapacityKilo);
                loc.TransferPassConfiguration.Add(info);
            }

			// A boulder model is attached only when global boulder handling is enabled and has an
			// entry for this location type; its events go to the new location's BoulderEvent.
			if(DataStorage.Instance.GlobalBoulder != null && DataStorage.Instance.GlobalBoulder.Enabled == true)
			{
				GlobalBoulderInfo gbi = DataStorage.Instance.GlobalBoulder.FindInfo(this.LocationSpecificType);
				if(gbi != null)
				{
					loc.BoulderData = new Boulder(gbi.OreData, gbi.WasteData, true, DataStorage.Instance.GlobalBoulder.FixAutomatically, new Boulder.BoulderEventDelegate(loc.BoulderEvent));
				}
			}

            this.SimLocation = loc;
            return loc;
        }
  
		/// <summary>
		/// No property dialog exists for this location; callers get null.
		/// </summary>
		public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
		{
			return null;
		}

        /// <summary>
        /// After the base remapping, every alternative's ore and waste transport destination equal
        /// to fromID is changed to toID; other rock types in LTInfo are not touched.
        /// </summary>
        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            if (this.LoadingAndTransportActivity != null)
            {
                for (int i = 0; i < Activity.Alternatives; i++)
                {
                    if (this.LoadingAndTransportActivity.LTInfo[i, (int)RockLayer.RockTypeEnum.Ore].TransportDestinationID == fromID)
                    {
                        this.LoadingAndTransportActivity.LTInfo[i, (int)RockLayer.RockTypeEnum.Ore].TransportDestinationID = toID;
                    }
                    if (this.LoadingAndTransportActivity.LTInfo[i, (int)RockLayer.RockTypeEnum.Waste].TransportDestinationID == fromID)
                    {
                        this.LoadingAndTransportActivity.LTInfo[i, (int)RockLayer.RockTypeEnum.Waste].TransportDestinationID = toID;
                    }
                }
            }
        }

        /// <summary>
        /// Error text accumulates, and the result is true only when error ends up empty.
        /// </summary>
        public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out String error)
        {
            bool ok = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
            if (ok)
            {
                // Its output replaces whatever text the base call left in error.
                this.loadingAndTransportActivity.Verify(out error);
                this.GetAssignedTopTransferPasses(null);
                if (this.TransferPassConfiguration.Count == 0)
                {
                    error += String.Format("{0} must contain at least one top transfer pass!\n", this.description);
                }
                else
                {
                    // Walks the passes in Z order. A limited capacity (>= 0) is rejected when the
                    // previous pass was unlimited or had a larger cumulative capacity. Unlimited
                    // passes are not checked themselves but set lastCapacity to -1. Example: [100,
                    // 250, -1] passes, [300, 200] flags the second pass, [100, -1, 300] flags the
                    // third.
                    long lastCapacity = 0;
                    for (int i = 0; i < TransferPassConfiguration.Count; i++)
                    {
                        if (TransferPassConfiguration[i].Location.MaximumCapacityKilo >= 0)
                        {
                            if ((lastCapacity == -1) ||
                                (lastCapacity > TransferPassConfiguration[i].Location.MaximumCapacityKilo))
                            {
                                error += String.Format("{0} must have higher capacity than locations below it!\n", TransferPassConfiguration[i].Location.description);
                            }
                        }
                        lastCapacity = TransferPassConfiguration[i].Location.MaximumCapacityKilo;
                    }
                }
            }

            if (error == "")
                return true;
            return false;
        }
        
        /// <summary>
        /// Drops face-profile timing and returns to per-distance timing, the same mode the
        /// constructor sets.
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            this.loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            this.loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.TimePerMeterOrKilometer; 
        }
    #endregion
        
    #region Dedicated Methods
        public GraphicActivity LoadingAndTransportActivity { get { return this.loadingAndTransportActivity; } }
        /// <summary>
        /// Only conveyor transport is offered; each call returns a new array.
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get { return new TransportMethodEnum[] { TransportMethodEnum.Conveyor }; }
        }

        /// <summary>
        /// Assigns all top transfer passes above this loading bay to this location.
        /// </summary>
        public void GetAssignedTopTransferPasses(GraphicLayout ml)
        {
            if (ml == null)
                ml = DataStorage.Instance.Layout;
            List<BaseGraphicLocation> list = ml.FindLocations(LocationEnum.TTP);
            list.Sort(new Comparison<BaseGraphicLocation>(GraphicBTP.CompareZDepth));
            this.TransferPassConfiguration.Clear();
            GraphicTopTransferPass element = null;
            for (int i = 0; i < list.Count; i++)
            {
                element = (GraphicTopTransferPass)list[i];
                if (element.EndLocationID == this.ID)
                {
                    TransferPassConfiguration.Add(new GraphicTransferPassInfo(element));
                }
            }
        } 

        /// <summary>
        /// Returns one pass's own share of the cumulative capacity. It gives 0 when there are no
        /// passes or loc is not assigned, and -1 when loc is unlimited. Otherwise it gives loc's
        /// capacity minus the previous pass's. Example: cumulative [100, 250] gives 100 for the
        /// first pass and 150 for the second.
        /// </summary>
        public long GetAmount4ThisLocationOnlyInKilo(GraphicTopTransferPass loc)
        {
            if (this.TransferPassConfiguration.Count == 0)
            {
                return 0;
            }

            long amount = 0;
            int i = 0;
            // Linear scan for loc; if loc is not assigned, i ends at Count and no amount is
            // available for it.
            for (; (i < this.TransferPassConfiguration.Count && this.TransferPassConfiguration[i].Location.ID != loc.ID); i++) ;
            if (i >= this.TransferPassConfiguration.Count)
            {
                return 0;
            }

            if (this.TransferPassConfiguration[i].Location.MaximumCapacityKilo < 0)
                amount = -1;
            else if (i > 0)
                amount = this.TransferPassConfiguration[i].Location.MaximumCapacityKilo -
                            this.TransferPassConfiguration[i - 1].Location.MaximumCapacityKilo;
            else
                amount = this.TransferPassConfiguration[i].Location.MaximumCapacityKilo;

            return amount;
        }

        /// <summary>
        /// The refresh puts the new pass into its Z position rather than at the end.
        /// </summary>
        public void AddTopTransferPass(GraphicTopTransferPass loc)
        {
            loc.EndLocationID = this.ID;
            this.GetAssignedTopTransferPasses(null);
        }

        public void RemoveTopTransferPass(GraphicTopTransferPass loc)
        {
            // Detaching also resets the capacity to unlimited, so the pass keeps no cumulative
            // value from this location.
            loc.EndLocationID = -1;
            loc.MaximumCapacityKilo = -1;
            this.GetAssignedTopTransferPasses(null);
        }

        /// <summary>
        /// Sets a pass's own share and keeps the shares of the passes after it. With i &gt; 0,
        /// changes is the new share minus the old share, and the same delta is added to every later
        /// limited pass. Example: cumulative [100, 250, 400], setting the second pass to 200: old
        /// share 150, changes 50, result [100, 300, 450]. A negative amount makes this pass and all
        /// later ones unlimited, and a pass not in the list is ignored.
        /// </summary>
        public void SetMaximumAmount(GraphicTopTransferPass ttp, long amountInKilos)
        {
            int i = 0;
            for (; (i < this.TransferPassConfiguration.Count && this.TransferPassConfiguration[i].Location.ID != ttp.ID); i++) ;

            if (i < this.TransferPassConfiguration.Count)
            {
                long changes = -1;
                if (amountInKilos >= 0)
                {
                    if (i > 0)
                    {
                        changes = amountInKilos - 
                            (ttp.MaximumCapacityKilo - 
                            this.TransferPassConfiguration[i - 1].Location.MaximumCapacityKilo);
                        ttp.MaximumCapacityKilo += changes;
                    }
                    else
                    {
                        changes = amountInKilos - ttp.MaximumCapacityKilo;
                        ttp.MaximumCapacityKilo = amountInKilos;
                    }

                    for (int j = i + 1; j < this.TransferPassConfiguration.Count; j++)
                    {
                        if (TransferPassConfiguration[j].Location.MaximumCapacityKilo >= 0)
                            TransferPassConfiguration[j].Location.MaximumCapacityKilo += changes;
                    }
                }
                else
                {
                    ttp.MaximumCapacityKilo = -1;

                    for (int j = i + 1; j < this.TransferPassConfiguration.Count; j++)
                    {
                        TransferPassConfiguration[j].Location.MaximumCapacityKilo = -1;
                    }
                   
                }
            }
        }
    #endregion
    }
}
