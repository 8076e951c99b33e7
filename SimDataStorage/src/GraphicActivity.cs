/*
 * Wraps the base Activity as an activity the program can store, copy and check. It adds a database
 * ID that is carried through binary serialization, the owned-data writer/reader and database rows.
 * It also manages the activity's time distributions, either one distribution or one per face
 * profile, and keeps them in step with a face profile list. LoadFromDatabase and SaveToDatabase
 * exchange one activity row, its distribution rows and, for transport activities, a grid of
 * loading/transport settings. Verify adds destination checks for transport activities on top of
 * the base checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;

using Framework.Serialization;

using SyvoLia.Baseclasses;

using PelviNor;

namespace SimDataStorage
{
	/// <summary>
	/// Summary description for GraphicActivity.
	/// </summary>
	[Serializable]
	public class GraphicActivity : Activity, ISerializable, IActivity, IDatabaseStorage
	{
		/// <summary>
		/// Database ID of this activity. It is written by GetObjectData under "gaDBID" and by
		/// Serialize, and read back by the matching constructor and Deserialize.
		/// </summary>
		private int dbid;

		/// <summary>
		/// The parameterless form creates a Charging activity and leaves the time distribution type
		/// as the base sets it.
		/// </summary>
		public GraphicActivity() : base(ActivityTypeEnum.Charging){}
		/// <summary>
		/// Unlike the useFaceProfiles constructor, this one applies the work time distribution type
		/// from the global settings through the ActivityTimeType setter.
		/// </summary>
		public GraphicActivity(ActivityTypeEnum type): base(type)
		{
			this.ActivityTimeType = (DistributionInfo.DistributionEnum) DataStorage.Instance.Settings.WorkTimeDistributionType;
		}

		/// <summary>
		/// Replaces the activity times with a fresh list whose face-profile mode is given by the
		/// caller; the settings' distribution type is not applied here.
		/// </summary>
		public GraphicActivity(ActivityTypeEnum type, bool useFaceProfiles): base(type)
		{
			this.ActivityTimes = new DistributionInfoList(useFaceProfiles);
		}
		
		/// <summary>
		/// Sets the name and then the settings' distribution type, in the same way as the
		/// single-argument constructor.
		/// </summary>
		public GraphicActivity( ActivityTypeEnum type, int id, string name) : base(type, id)
		{
			this.ActivityName = name;
			this.ActivityTimeType = (DistributionInfo.DistributionEnum) DataStorage.Instance.Settings.WorkTimeDistributionType;
		}  

		#region Serialization of non static information		
		/// <summary>
		/// Binary deserialization constructor; the base restores its own fields first, then the
		/// "gaDBID" key written by GetObjectData is read.
		/// </summary>
		protected GraphicActivity(SerializationInfo info, StreamingContext context) : base (info, context) 
		{			
			this.DBID = info.GetInt32("gaDBID");
		}

		/// <summary>
		/// Because the class lists ISerializable again in its base list, the interface maps to this
		/// public method rather than the base one, so the database ID is added after the base data.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);			
			info.AddValue("gaDBID", this.DBID);
		}

		/// <summary>
		/// Creates a deep copy of this activity, ie it must copy the activity and all its descendants.
		/// </summary>
		public IActivity Clone()
		{
			// Stays null when serialization or deserialization fails, so callers get null instead
			// of an exception in that case.
			GraphicActivity toReturn = null;

			//Use binary serialization to create a copy of the objects.

			MemoryStream myStream = new MemoryStream();
			// The copy is only as deep as binary serialization reaches, so every object the
			// activity refers to has to be serializable.
			BinaryFormatter bFormatter = new BinaryFormatter();  

			try
			{
				// Serializing this object also passes through GetObjectData above, so the copy
				// keeps its DBID.
				bFormatter.Serialize(myStream, this);

				myStream.Position = 0; //Sets the position back to the beginning.
				
				// The cast holds because the runtime type is restored by the formatter; a subclass
				// instance comes back as that subclass.
				toReturn = (GraphicActivity) bFormatter.Deserialize(myStream);
				myStream.Close();	
			}
			catch(Exception e)
			{
				// On failure the stream is closed if it is still open, and only the message is
				// written to the console.
				if(myStream != null && myStream.CanRead)
					myStream.Close();
				Console.WriteLine(e.Message);
			}

			return toReturn;
		}

        /// <summary>
        /// The FaceProfile ids for list might have been changed which means that all FaceProfiles connected to a activity
        /// that do not exist anymore must be removed from the activity, and all new faces have to be added.
        /// </summary>
        /// <param name="list"></param>
        public virtual void FaceProfileListChanged(GraphicFaceProfileList list)
        {
            // Only applies when times are kept per face profile; with a single distribution
            // nothing is changed.
            if (this.TimePerFaceProfile)
            {
                GraphicFaceProfile face = null;
                //First remove faceprofiles that are not used anymore
                if (this.ActivityTimes != null)
                {
                    // Each used face ID is checked against the new list; the index returned
                    // through ii is not used, only whether a profile was found.
                    int[] nowUsedFaceIDs = this.ActivityTimes.GetFaceProfiles();
                    if (nowUsedFaceIDs != null)
                    {
                        int ii = 0;
                        for (int i = 0; i < nowUsedFaceIDs.Length; i++)
                        {
                            // A face ID that the list no longer contains loses its distribution,
                            // for example IDs {3, 5} against a list holding only 5 removes 3.
                            if (list.FindProfile(nowUsedFaceIDs[i], out ii) == null)
                                this.ActivityTimes.Remove4Face(nowUsedFaceIDs[i]);
                        }
                    }
                }

                //Add faceprofiles that do not exist
                if (list.Count > 0 && this.ActivityTimes == null) //Create the activity times
                {
                    // A list is only created when there is at least one face to add; with an empty
                    // list and no times, the loop below does not run.
                    this.ActivityTimes = new DistributionInfoList();
                }
                // Second pass: every face in the list that has no entry yet gets a new default
                // distribution.
                for (int i = 0; i < list.Count; i++)
                {
                    face = list[i];
                    if (!this.ActivityTimes.FaceProfileExist(face.ID)) //add the face in the list
                    {
                        // New entries take the list's current distribution type, so all faces
                        // share one type.
                        DistributionInfo.DistributionEnum dt = this.ActivityTimes.DistributionType;
                        GraphicDistributionInfo gdi2 = new GraphicDistributionInfo(dt);
					    this.ActivityTimes.Add(face.ID, face.GUID, gdi2); 
                    }
                }
            }
        }
		#endregion

		public override bool Equals(object obj)
		{
			// Null and objects of other types are unequal; otherwise the base comparison decides.
			if(obj == null)
                return false;
            if (!(obj is GraphicActivity))
                return false;           
            return base.Equals(obj);
		}

		/// <summary>
		/// Delegates to the base so that objects equal under the base comparison also share a hash
		/// code.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Verify(out string Error)
		{
			// The base check runs first and may already have written messages into Error.
			bool toReturn = base.Verify(out Error);
			// Destination checks only run when the base check passed and the activity transports
			// material.
			if(toReturn && (this.Type == ActivityTypeEnum.TransportMaterial)) //Check that the destinations are verified and correct.
			{
				int i, j;
				LocationData gl = null;
                // Two alternatives are checked (first index 0 and 1), and the second index runs
                // over the rock-type columns of LTInfo.
                for (i = 0; i < 2; i++)
				{
					for(j = 0; j < LTInfo.GetLength(1); j++)
					{
						// Set ids are location ids and must exist in the layout and not be
						// disabled. An empty id for a location destination means none is chosen.
						// Other destination kinds, such as backfill, are accepted without a check.
						if(LTInfo[i,j].TransportDestinationID != Guid.Empty)
						{
							// The location is looked up in the current layout of the global
							// DataStorage; a missing location is reported as an unset destination.
							gl = DataStorage.Instance.Layout.FindLocation(LTInfo[i,j].TransportDestinationID);
							if(gl == null)
								Error += "The destination for " + ((SyvoLia.Baseclasses.RockTypeEnum)j).ToString() + ", alternative " + (i+1).ToString() + " is not set. Set the destination and try again!\n";
                            else if (gl.GetSpace().GetPosition().IsDisabled())
								Error += "The destination for " + ((SyvoLia.Baseclasses.RockTypeEnum)j).ToString() + ", alternative " + (i+1).ToString() + " is disabled. Change the destination and try again!\n";
						}
						else if(LTInfo[i,j].TransportDestinationType == DestinationEnum.Location)
							Error += "The destination for " + ((SyvoLia.Baseclasses.RockTypeEnum)j).ToString() + ", alternative " + (i+1).ToString() + " is not set. Set the destination and try again!\n";
					}
				}
			}
			// The result depends only on whether Error is still empty, so any appended message,
			// for example "alternative 2 is disabled", makes it false.
			if(Error == "")
			{
				return true;
			}
			return false;
		}		

		/// <summary>
		/// Only affects transport activities: column 2 of both alternatives is set to direct
		/// transport to backfill, which Verify does not check against the layout.
		/// </summary>
		public void SetBackfill()
		{
			if(this.Type == ActivityTypeEnum.TransportMaterial)
			{
				base.LTInfo[0,2].TransportMethod = TransportMethodEnum.Direct;
				base.LTInfo[1,2].TransportMethod = TransportMethodEnum.Direct;
				base.LTInfo[0,2].TransportDestinationType = DestinationEnum.Backfill;
				base.LTInfo[1,2].TransportDestinationType = DestinationEnum.Backfill;
			}
		}

		/// <summary>
		/// Copies each listed face's Active flag onto the matching entry of the activity times;
		/// with no activity times, nothing happens.
		/// </summary>
		public void SetActiveFaceProfiles(GraphicFaceProfileList activeFaceStates)
		{
			for(int i = 0; i < activeFaceStates.Count; i++)
			{
				if(this.ActivityTimes != null)
				{
					this.ActivityTimes.SetActiveState(activeFaceStates[i].ID, activeFaceStates[i].Active);
				}
			}	
		}

		/// <summary>
		/// Adds a default distribution with default values. Use functions such as PertValue to change the distribution information
		/// </summary>
		public void AddDistribution(DistributionInfo.DistributionEnum type, GraphicFaceProfile faceProfile, bool development)
		{
			//Only add if the activity uses activity times or doesn't need vehicles

			GraphicDistributionInfo grDi = new GraphicDistributionInfo(type); //Default values
			// Development times go into ActivityTimes keyed by face profile; production times go
			// into ActivityTimesForProduction without a face.
			if (development)
			{
				if (base.ActivityTimes == null)
				{
					// An activity that needs a vehicle but does not use its own activity time gets
					// no list, and the distribution is dropped.
					if (this.VehicleNeeded && !this.UseActivityTime)
						return;
					// The development list is created in face-profile mode.
					base.ActivityTimes = new DistributionInfoList(true);
				}

				if (base.ActivityTimes != null)
					base.ActivityTimes.Add(faceProfile.ID, faceProfile.GUID, grDi); 
			}
			else
			{
				// Same rule as above for the production list, which is created without face
				// profiles.
				if (base.ActivityTimesForProduction == null)
				{
					if (this.VehicleNeeded && !this.UseActivityTime)
						return;
					base.ActivityTimesForProduction = new DistributionInfoList(false);
				}

				// Production entries carry face ID -1 and an empty Guid, since they are not tied
				// to a face.
				if (base.ActivityTimesForProduction != null)
					base.ActivityTimesForProduction.Add(-1, Guid.Empty, grDi);
			}
		}

		/// <summary>
		/// Removes a distribution function
		/// </summary>
		/// <param name="di"></param>
        public void RemoveDistribution(GraphicDistributionInfo di, GraphicFaceProfile face, bool development)
		{
			// Chooses the list by the development flag; the chosen list is expected to exist
			// already.
			if (development)
				base.ActivityTimes.RemoveDistribution((DistributionInfo) di, face);
			else
				base.ActivityTimesForProduction.RemoveDistribution((DistributionInfo)di, face);
		}

		#region Properties
		
		/// <summary>
		/// Hides the base member with new and forwards both get and set to it.
		/// </summary>
		public new int[] AmountPerTurnInPercent 
		{
			get{return base.AmountPerTurnInPercent;}
			set{base.AmountPerTurnInPercent = value;}
		}

		public int DBID
		{
			get{return dbid;}
			set{dbid = value;} 
		}

		/// <summary>
		/// The getter reads the type from ActivityTimes, so it expects that list to exist; the
		/// setter applies one type to both lists.
		/// </summary>
		public virtual DistributionInfo.DistributionEnum ActivityTimeType
		{
			get{return base.ActivityTimes.DistributionType;}
			set
			{
                // With no list yet, one is created in face-profile mode unless the activity needs
                // a vehicle and does not use activity time. In that case the setter returns before
                // the production list is touched, so neither list changes.
                if (base.ActivityTimes == null)
                {
                    if (this.VehicleNeeded && !this.UseActivityTime)
                        return;
                    base.ActivityTimes = new DistributionInfoList(true);
                }

                if (base.ActivityTimes != null)
                    base.ActivityTimes.SetDistributionType(value);
                if (base.ActivityTimesForProduction != null)
                    base.ActivityTimesForProduction.SetDistributionType(value);
			}
		}

		/// <summary>
		/// Virtual and fixed at 0 here.
		/// </summary>
		public virtual int ActivityLevel
		{
			get{return 0;}
		}

		public bool TimePerFaceProfile
		{
			get
			{ //Return true if the activity don't use distributions or use face profiles
				// Having no activity times at all counts as per-face mode.
				if(base.ActivityTimes == null || base.ActivityTimes.UseFaceProfiles)
					return true;
				return false;
			}
			set
			{
				// Setting the current value again does nothing, so existing distributions survive
				// a repeated set.
				if(value != this.TimePerFaceProfile) //The value has been changed
				{
					// The old entries are cleared before the mode switches, so no distribution
					// values carry over between modes.
					if(base.ActivityTimes != null)
						base.ActivityTimes.Clear();
					
					if(value == false)
					{ //Distribution
						// The old list is kept only to read its distribution type; see the comment
						// below.
						DistributionInfoList oldTimes = base.ActivityTimes;
						base.ActivityTimes  = new DistributionInfoList(false);
						// The new single distribution takes the current type, read from the old
						// cleared list when there was one.
						DistributionInfo distribution = new GraphicDistributionInfo((oldTimes != null ? oldTimes : base.ActivityTimes).DistributionType);
						base.ActivityTimes.Add(distribution);
					}
					else //Face times
					{				
						// The new list is filled from the globally defined face profiles.
						// FaceProfileListChanged only adds entries when TimePerFaceProfile reads
						// true for this new list.
						base.ActivityTimes  = new DistributionInfoList();						
                        this.FaceProfileListChanged(DataStorage.Instance.DefinedFaceProfiles);						
					}
				}
			}
		}

        /// <summary>
        /// These four properties simply forward to the base members of the same name.
        /// </summary>
        public bool PerformAtMaster
        {
            get { return base.PerformAtMaster; }
            set { base.PerformAtMaster = value; }
        }

        public bool CanRunInParallel
        {
            get { return base.CanRunInParallel; }
            set { base.CanRunInParallel = value; }
        }

        public int Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public ActivityTypeEnum Type
        {
            get { return base.Type; }
        }
		#endregion
		
		#region IOwnedDataSerializable
		/// <summary>
		/// The base data is written first and this class's data after it; DeserializeOwnedData
		/// reads in the same order.
		/// </summary>
		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			this.Serialize(writer, context);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			this.Deserialize(reader, context);
		}
        
        #region Database
        /// <summary>
        /// Writes a leading short value and then the database ID; Deserialize must read exactly
        /// these in the same order.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1);
			//Begin MyData
			writer.WriteOptimized(this.dbid);
			//End MyData			
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			// Reads the leading short value and discards it.
			reader.ReadOptimizedInt16();
			//Begin MyData
			this.dbid = reader.ReadOptimizedInt32();
			//End MyData
		}
		#endregion

        #endregion

        #region IDataBaseStorage
        /// <summary>
        /// Fills this activity from an activity row, then loads its distribution rows and, for
        /// transport activities, its loading/transport rows. The column names must match those
        /// written by SaveToDatabase. The dataRow parameter is reused for the child rows.
        /// </summary>
        public virtual void LoadFromDatabase(System.Data.Common.DbConnection dc, System.Data.DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, out bool info)
        {
            // Always left false; the method reports nothing through it.
            info = false;
            if (dataRow != null)
            {
                // The activity's row ID selects its child rows in the queries below.
                int dbid = Convert.ToInt32(dataRow[DBTables.ActivitiesTable + ".ID"]);
                DistributionInfo.DistributionEnum distributionType = DistributionInfo.DistributionEnum.Unknown;

                this.UseActivityTime = Convert.ToBoolean(dataRow["UseActivityTime"]);
                this.VehicleNeeded = Convert.ToBoolean(dataRow["VehicleNeeded"]);
                this.ExtraSetting = Convert.ToBoolean(dataRow["ExtraSetting"]);
                this.TransportDestinationMustExist = Convert.ToBoolean(dataRow["TransportDestMustExist"]);
                bool activityTimesExist = Convert.ToBoolean(dataRow["ActivityTimesExist"]);
                this.AllowOnlyOtherVehicles = Convert.ToBoolean(dataRow["AllowOtherVehicles"]);
                this.PerformAtMaster = Convert.ToBoolean(dataRow["PerformAtMaster"]);
                this.CanRunInParallel = Convert.ToBoolean(dataRow["CanRunInParallell"]);
                base.Type = (ActivityTypeEnum)Convert.ToInt16(dataRow["ActivityType"]);
                this.Interval = Convert.ToInt32(dataRow["IntervalValue"]);
                this.ExtraTime = Convert.ToDouble(dataRow["ExtraTime"]);
                this.ActivityName = Convert.ToString(dataRow["ActivityName"]);
                // The stored integer TypeID is converted through OldTypeID together with the
                // activity type.
                this.activityTypeID = OldTypeID(base.Type, Convert.ToInt32(dataRow["TypeID"]));
                this.DrillLengthWithoutVehicle = Convert.ToDouble(dataRow["DrillLength"]);
                this.Chans2PerformActivity = Convert.ToInt32(dataRow["ChansToPerform"]);
                this.MinMetersFromFace = Convert.ToInt32(dataRow["MetersFromFace"]);

                DbDataAdapter da = null;
                
                if (activityTimesExist)
                {
                    // The type is set before ActivityTimes is replaced on the next lines. The type
                    // actually kept is the one applied from ActivityTimesDistributionType after
                    // the rows are loaded.
                    this.ActivityTimeType = (DistributionInfo.DistributionEnum)Convert.ToInt32(dataRow["ActivityTimeType"]);
                    bool useFaceProfiles = Convert.ToBoolean(dataRow["UseFaceProfiles"]);
                    this.ActivityTimes = new DistributionInfoList(useFaceProfiles);
                    distributionType = (DistributionInfo.DistributionEnum)Convert.ToInt32(dataRow["ActivityTimesDistributionType"]);
                    // The shared table is emptied before Fill so rows of a previously loaded
                    // activity do not mix with this one's.
                    if (dataSet.Tables.Contains(DBTables.ActivityTimesTable))
                        dataSet.Tables[DBTables.ActivityTimesTable].Clear();
                    da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ActivityID = {1}", DBTables.ActivityTimesTable, dbid), dc);
                    da.Fill(dataSet, DBTables.ActivityTimesTable);

                    DistributionInfo di = null;
                    if (dataSet.Tables[DBTables.ActivityTimesTable].Rows.Count > 0)
                    {
                        for (int row = 0; row < dataSet.Tables[DBTables.ActivityTimesTable].Rows.Count; row++)
                        {
                            dataRow = dataSet.Tables[DBTables.ActivityTimesTable].Rows[row];
                            di = new GraphicDistributionInfo((DistributionInfo.DistributionEnum)Convert.ToInt32(dataRow["DistributionType"]));

                            // Value columns are numbered from 1, so ValueList[0] comes from
                            // "Value1". How many are read depends on the distribution type.
                            for (int v = 0; v < di.ValueList.Length; v++)
                            {
                                di.ValueList[v] = Convert.ToDouble(dataRow[string.Format("Value{0}", v + 1)]);
                            }

                            // In face-profile mode each row is attached to the face stored in its
                            // FaceID and FaceGuid columns; otherwise rows are added in table
                            // order.
                            if (this.ActivityTimes.UseFaceProfiles)
                            {
                                DistributionInfoList.FaceInfo fi = new DistributionInfoList.FaceInfo(-1, Guid.Empty);
                                fi.ID = Convert.ToInt32(dataRow["FaceID"]);
                                fi.GUID = new Guid(Convert.ToString(dataRow["FaceGuid"]));
                                fi.Active = Convert.ToBoolean(dataRow["FaceActive"]);
                                this.ActivityTimes.Add(fi.ID, fi.GUID, di);
                            } 
                            else                            
                                this.ActivityTimes.Add(di);                                
                        }
                    }
                    this.ActivityTimes.SetDistributionType(distributionType);
                }

                if (this.Type == ActivityTypeEnum.TransportMaterial)
                {

                    // Cleared for the same reason as the activity times table above.
                    if (dataSet.Tables.Contains(DBTables.LTInfoMainTable))
                        dataSet.Tables[DBTables.LTInfoMainTable].Clear();
                    this.lTInfo = new LoadingTransportInfoList();
                    // Both transport tables are joined by activity ID and sorted by OrderID so
                    // that the rows arrive in the order SaveToDatabase numbered them.
                    da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0},{1} WHERE {0}.ActivityID = {2} AND {1}.ActivityID = {2} ORDER BY OrderID", DBTables.LTInfoMainTable, DBTables.LTInfoTable, dbid), dc);
                    da.Fill(dataSet, DBTables.LTInfoMainTable);

                    if (dataSet.Tables[DBTables.LTInfoMainTable].Rows.Count > 0)
                    {
                        int ltIndex = 0;
                        int orderIndex = 0;

                        // The must-exist flag is taken from the first joined row.
                        dataRow = dataSet.Tables[DBTables.LTInfoMainTable].Rows[0];
                        this.LTInfo.TransportDestinationMustExist = Convert.ToBoolean(dataRow["TransportDestMustExist"]);
                        for (int row = 0; row < dataSet.Tables[DBTables.LTInfoMainTable].Rows.Count; row++)
                        {
                            dataRow = dataSet.Tables[DBTables.LTInfoMainTable].Rows[row];
                            // OrderID modulo 2 gives the alternative. The column only advances
                            // after alternative 1. For example, OrderIDs 0, 1, 2, 3 fill [0,0],
                            // [1,0], [0,1], [1,1].
                            orderIndex = Convert.ToInt32(dataRow["OrderID"]);
                            orderIndex = orderIndex % 2;

                            // Stored destinations are integers and are turned into destination
                            // Guids by OldDestinationID.
                            LTInfo[orderIndex, ltIndex].TransportDestinationID = LoadingTransportInfo.OldDestinationID(Convert.ToInt32(dataRow["TransportDest"]));
                            LTInfo[orderIndex, ltIndex].TransportMethod = (TransportMethodEnum)Convert.ToInt32(dataRow["TransportMethod"]);
                            LTInfo[orderIndex, ltIndex].OnlyWithinSameArea = Convert.ToBoolean(dataRow["SameArea"]);
                            if (orderIndex == 1)
                                ltIndex++;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Appends one activity row under the parent cycle, then distribution rows and transport
		/// rows that all refer to it. It returns the new row's ID. Nothing is written to the
		/// database here; only the DataSet tables are filled.
		/// </summary>
		public int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
		{
            int i, id = 0;
            DataRow addedRow = null;
            try
            {
                
                dataRow = dataSet.Tables[DBTables.ActivitiesTable].NewRow();
                dataSet.Tables[DBTables.ActivitiesTable].Rows.Add(dataRow);
                addedRow = dataRow;
                // The ID is read after the row is added to the table, so the table supplies the
                // value; it becomes the ActivityID for all child rows below and the return value.
                id = Convert.ToInt32(dataRow["ID"]);
                dataRow["CycleID"] = parentID;

                dataRow["UseActivityTime"] = this.UseActivityTime;
                dataRow["VehicleNeeded"] = this.VehicleNeeded;
                dataRow["ExtraSetting"] = this.ExtraSetting;
                dataRow["TransportDestMustExist"] = this.TransportDestinationMustExist;
                // Records whether activity times exist; LoadFromDatabase reads distribution rows
                // only when this is true.
                dataRow["ActivityTimesExist"] = !(this.ActivityTimes == null);
                dataRow["AllowOtherVehicles"] = this.AllowOnlyOtherVehicles;
                dataRow["PerformerIDsExist"] = !(this.AllowedPerformerIDs == null);
                dataRow["PerformAtMaster"] = this.PerformAtMaster;
                dataRow["CanRunInParallell"] = this.CanRunInParallel;
                dataRow["ActivityType"] = this.Type;
                dataRow["IntervalValue"] = this.Interval;
                dataRow["ExtraTime"] = this.ExtraTime;
                dataRow["ActivityName"] = this.ActivityName;
                dataRow["TypeID"] = this.ActivityTypeID;
                dataRow["DrillLength"] = this.DrillLengthWithoutVehicle;
                dataRow["ChansToPerform"] = this.Chans2PerformActivity;
                dataRow["MetersFromFace"] = this.MinMetersFromFace;

                // The activity-level columns below are written to the activity row before dataRow
                // is reused for child rows.
                if (this.ActivityTimes != null)
                {
                    // Uses the ActivityTimeType getter, which is safe here because ActivityTimes
                    // is not null in this branch.
                    dataRow["ActivityTimeType"] = this.ActivityTimeType;
                    dataRow["UseFaceProfiles"] = this.ActivityTimes.UseFaceProfiles;
                    dataRow["ActivityTimesDistributionType"] = this.ActivityTimes.DistributionType;

                    if (this.ActivityTimes.Count > 0)
                    {                        
                        DistributionInfo di = null;
                        // In face-profile mode, face info i is written alongside distribution i,
                        // so both arrays are expected to be in the same order and length.
                        DistributionInfoList.FaceInfo[] fis = ActivityTimes.GetAllFaceProfileInfos();

                        for (i = 0; i < this.ActivityTimes.Count; i++)
                        {
                            di = this.ActivityTimes[i];

                            dataRow = dataSet.Tables[DBTables.ActivityTimesTable].NewRow();
                            dataSet.Tables[DBTables.ActivityTimesTable].Rows.Add(dataRow);
                            dataRow["ActivityID"] = id;
                            dataRow["DistributionType"] = di.DistributionType;
                            for (int v = 0; v < di.ValueList.Length; v++)
                            {
                                // Value columns are written one-based, matching the loading loop:
                                // ValueList[0] goes to "Value1".
                                dataRow[string.Format("Value{0}", v + 1)] = di.ValueList[v];
                            }
                            if (this.ActivityTimes.UseFaceProfiles)
                            {
                                dataRow["FaceID"] = fis[i].ID;                                
                                dataRow["FaceGuid"] = fis[i].GUID;
                                dataRow["FaceActive"] = fis[i].Active;
                            }
                        }
                    }
                }
                else
                {
                    // Without activity times, the three time columns get neutral values, and
                    // LoadFromDatabase skips them because ActivityTimesExist is false.
                    dataRow["ActivityTimeType"] = 0;
                    dataRow["UseFaceProfiles"] = false;
                    dataRow["ActivityTimesDistributionType"] = 0;
                }

                if (this.Type == ActivityTypeEnum.TransportMaterial)
                {                    
                    dataRow = dataSet.Tables[DBTables.LTInfoMainTable].NewRow();
                    dataSet.Tables[DBTables.LTInfoMainTable].Rows.Add(dataRow);
                    dataRow["ActivityID"] = id;
                    dataRow["TransportDestMustExist"] = this.LTInfo.TransportDestinationMustExist;
                    // The outer loop runs over columns and the inner over alternatives, so the
                    // rows are stored column by column.
                    for (i = 0; i < this.LTInfo.GetLength(1); i++)
                    {
                        for (int a = 0; a < this.LTInfo.GetLength(0); a++)
                        {                            
                            dataRow = dataSet.Tables[DBTables.LTInfoTable].NewRow();
                            dataSet.Tables[DBTables.LTInfoTable].Rows.Add(dataRow);
                            dataRow["ActivityID"] = id;
                            dataRow["SameArea"] = this.LTInfo[a, i].OnlyWithinSameArea;                            
                            dataRow["TransportDest"] = this.LTInfo[a, i].TransportDestinationID;
                            dataRow["TransportMethod"] = this.LTInfo[a, i].TransportMethod;
                            // OrderID is 2 × column + alternative. For example, column 1,
                            // alternative 1 gives 3, which LoadFromDatabase maps back to [1,1].
                            dataRow["OrderID"] = (2 * i) + a;                            
                        }
                    }                 
                }
            }
            catch (Exception ex)
            {
                // As in ActivityList, the partially filled activity row and its dependent rows are
                // removed, and the exception is passed on to the caller.
                if (addedRow != null && addedRow.RowState != DataRowState.Detached)
                {
                    // Delete on a row that was only added removes it from its table.
                    addedRow.Delete();
                }
                // The message is printed, and throw without an argument passes on the original
                // exception with its stack trace.
                Console.WriteLine(ex.Message);
                throw;
            }
            return id;
		}

        /// <summary>
        /// Creates columns and tables to a dataset
        /// </summary>           
        public void InitDataset(System.Data.Common.DbConnection dc, System.Data.DataSet dataSet, ref List<DataAdapterInfo> daList)
        {
        }
        #endregion

		
		#region IActivity
		/// <summary>
		/// The explicit IActivity members below forward unchanged to the base class.
		/// </summary>
		string IActivity.ActivityName 
		{ 
			get {return base.ActivityName;}
			set {base.ActivityName = value;} 
		}

		Guid IActivity.ActivityTypeID 
		{ 
			get{return base.ActivityTypeID;} 
		}

		DistributionInfoList IActivity.ActivityTimes 
		{ 
			get{return base.ActivityTimes;}
			set{base.ActivityTimes = value;} 
		}

		DistributionInfoList IActivity.ActivityTimesForProduction 
		{ 
			get{return base.ActivityTimesForProduction;}
			set{base.ActivityTimesForProduction = value;} 
		}

		bool IActivity.VehicleNeeded 
		{ 
			get{return base.VehicleNeeded;}
			set{base.VehicleNeeded = value;} 
		}
		
		bool IActivity.UseActivityTime 
		{ 
			get{return base.UseActivityTime;}
			set{base.UseActivityTime = value;} 
		}

		double IActivity.DrillLengthWithoutVehicle 
		{ 
			get{return base.DrillLengthWithoutVehicle;}
			set{base.DrillLengthWithoutVehicle = value;} 
		}

		ActivityTimeTypeEnum IActivity.ActivityTimePerDistance 
		{ 
			get{return base.ActivityTimePerDistance;}
			set{base.ActivityTimePerDistance = value;} 
		}		

		int IActivity.Interval 
		{ 
			get{return base.Interval;}
			set{base.Interval = value;} 
		}

		double IActivity.ExtraTime 
		{ 
			get{return base.ExtraTime;}
			set{base.ExtraTime = value;} 
		}

		bool IActivity.ExtraSetting 
		{ 
			get{return base.ExtraSetting;}
			set{base.ExtraSetting = value;} 
		}	

		LoadingTransportInfoList IActivity.LTInfo 
		{ 
			get{return base.LTInfo;}
			set{base.LTInfo = value;} 
		}

		List<Guid> IActivity.AllowedPerformerIDs 
		{ 
			get{return base.AllowedPerformerIDs;}
			set{base.AllowedPerformerIDs = value;} 
		}

		bool IActivity.TransportDestinationMustExist 
		{ 
			get{return base.TransportDestinationMustExist;}
			set{base.TransportDestinationMustExist = value;} 
		}

		IntervalTypeEnum IActivity.IntervalType 
		{ 
			get{return base.IntervalType;}
			set{base.IntervalType = value;} 
		}

		int IActivity.Chans2PerformActivity 
		{ 
			get{return base.Chans2PerformActivity;}
			set{base.Chans2PerformActivity = value;} 
		}

		bool IActivity.AlwaysDoUndoneLength
		{	 
			get{return base.AlwaysDoUndoneLength;}
			set{base.AlwaysDoUndoneLength = value;} 
		}

		int IActivity.Phases
		{ 
			get{ return base.Phases;}
		}

		bool IActivity.GetIfMasterVehiclesAreNeeded(int optInCategory, RockTypeEnum rockType)
		{
			return base.GetIfMasterVehiclesAreNeeded (optInCategory, rockType);
		}

		bool IActivity.GetIfSlaveVehiclesAreNeeded(int optInCategory, RockTypeEnum rockType)
		{
			return base.GetIfSlaveVehiclesAreNeeded (optInCategory, rockType);
		}

		#endregion
        
        /// <summary>
        /// Fixed drawing colors per activity. The first eight follow the order given in the
        /// comments, and the remaining entries carry no label.
        /// </summary>
        public static Color[] ActivityColors = new Color[]
			{
				Color.FromArgb(184, 183, 00),   //Drilling activity
				Color.FromArgb(138, 184, 00),	//scaling
				Color.FromArgb(186, 46, 00),	//Bolting				
				Color.FromArgb(245, 184, 00),   //shotfiring
				Color.FromArgb(51, 102, 255),   //Transport material
				Color.FromArgb(00, 184, 138),	//Clean up 
				Color.FromArgb(00, 138, 184),	//Shotcrete						
				Color.FromArgb(00, 184, 92),	//Survey
				Color.FromArgb(153, 102, 0),
				Color.FromArgb(214, 143, 0),
				Color.FromArgb(184, 183,  0),
				Color.FromArgb(128, 153,  0),
				Color.FromArgb(153, 102,  0),			
				Color.FromArgb(150, 100, 100),		
				Color.FromArgb(170, 90, 90),		
				Color.FromArgb(85, 107, 47),       
				Color.FromArgb(10, 200, 20),       
				Color.FromArgb(50, 100, 20),       
				Color.FromArgb(100, 255, 20),      
				Color.FromArgb(255, 102, 204),     
				Color.FromArgb(139, 00, 139),		 
				Color.FromArgb(255, 05, 05)		
		};	
	}
}
