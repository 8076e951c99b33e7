/*
 * Keeps a named activity cycle and its activities, and saves and restores it three ways: through
 * .NET binary serialization, through the versioned SerializationWriter/SerializationReader format,
 * and through DataSet tables tied to a database connection. The standard serialization constructor
 * and GetObjectData wrap the versioned format in one byte blob, and Clone makes a deep copy
 * through that same path. Activity lists of type Load_Haul_Dump force the interval type of
 * activities added to them to Constant. For database use, InitDataset must build the tables and
 * relations before SaveToDatabase fills rows or LoadActivityCycle reads a cycle back. Instance IDs
 * come from the shared SimCore.CUniqueID counter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Framework.Serialization;
namespace SimDataStorage
{
    /// <summary>
    /// Activity cycle that adds a name, a GUID, a face-profile flag and a run-time instance ID to
    /// the base cycle, and that can be stored in a DataSet.
    /// </summary>
    [Serializable]
    public class ActivityList : SyvoLia.Baseclasses.ActivityCycle, ISerializable, IDatabaseStorage
    {
        /// <summary>
        /// Display name, changed only through the Name setter or by deserialization; the setter
        /// checks each new value.
        /// </summary>
        private string m_Name = "New activity cycle";
        /// <summary>
        /// Stays Guid.Empty with the parameterless constructor until deserialization,
        /// LoadFromDatabase or GenerateNewGUID sets it.
        /// </summary>
        private Guid guid = Guid.Empty;
        /// <summary>
        /// Set to true by SetActiveFaceProfiles and carried through every save format.
        /// </summary>
        private bool UseActiveFaceProfiles = false;
        /// <summary>
        /// Stays -1 with the parameterless constructor; the other constructors, Clone and
        /// GenerateNewUniqueInstanceID take a value from the shared CUniqueID counter.
        /// </summary>
        public int UniqueInstanceID = -1;

        /// <summary>
        /// Base ID 1, an empty GUID and instance ID -1; used before LoadFromDatabase fills in the
        /// stored values.
        /// </summary>
        public ActivityList() : base(1)
        {
        }
        public ActivityList(int id, bool events, Guid newGuid) : base(id)
        {
            // An empty GUID passed in asks for a fresh one, so a newly built cycle never keeps
            // Guid.Empty.
            if (newGuid == System.Guid.Empty)
            {
                guid = System.Guid.NewGuid();
            }
            else
            {
                guid = newGuid;
            }
            UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
        }
        /// <summary>
        /// Deserialization constructor called by BinaryFormatter; the base fields are restored
        /// first, then this class's own fields, by format version.
        /// </summary>
        protected ActivityList(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            int version = 0;
            // A stream without "alVersion" throws from GetInt32; the exception is swallowed so
            // that version stays 0, the oldest layout.
            try
            {
                version = info.GetInt32("alVersion");
            }
            catch
            {
            }
            switch (version)
            {
                case 0:
                    //old way 
                    m_Name = info.GetString("alName");
                    // The old layouts hold no instance ID, so a new one is drawn from the counter.
                    UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
                    break;
                case 1:       //old way 
                    m_Name = info.GetString("alName");
                    UseActiveFaceProfiles = info.GetBoolean("alUseActiveFaces");
                    // A missing "alGUID" entry is not an error here; the cycle gets a new random
                    // GUID.
                    try
                    {
                        guid = (Guid)info.GetValue("alGUID", typeof(Guid));
                    }
                    catch
                    {
                        guid = System.Guid.NewGuid();
                    }
                    UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
                    break;
                // The current layout: one byte array that holds the fields written by Serialize,
                // read back by Deserialize.
                case 2:
                    byte[] data = (byte[])info.GetValue("galdata", typeof(byte[]));
                    //first deserialize own data
                    SerializationReader reader = new SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                // Any version above 2 is rejected, so a stream from a newer writer fails loudly.
                default:
                    throw (new Exception("Not supported version for activity list class!"));
            }
        }

        /// <summary>
        /// For serializtion
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data goes into the same SerializationInfo first; the serialization
            // constructor reads it back through base(info, context).
            base.GetObjectData(info, context);

            // Version 2 tells the serialization constructor to read the "galdata" blob.
            info.AddValue("alVersion", 2);

            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);
            info.AddValue("galdata", writer.ToArray());
            writer.Close();
        }

        /// <summary>
        /// Υποκατάστηση της αντίστοιχης Insert FaceProfileList,
        /// Implement new move order activity, in this way serialize do not brake
        /// </summary>
        public void Move(int fromIndex, int toIndex)
        {
            // The item is taken out before it is inserted again, so every index after fromIndex
            // moves down by one.
            IActivity tempAct = this[fromIndex];

            Remove((SyvoLia.Baseclasses.Activity)tempAct);

            // Corrects for that shift. With [A,B,C,D], Move(1,3) removes B to give [A,C,D], turns
            // toIndex into 2 and gives [A,C,B,D], so B lands just before the item that was at
            // index 3.
            if (fromIndex < toIndex)
            {
                toIndex--;
            }

            // A target of -1 means append: the item goes after the last remaining activity.
            if (toIndex == -1)
            {
                toIndex = this.Activities.Count;
            }

            //Insert it in new place 
            this.Activities.Insert(toIndex, (SyvoLia.Baseclasses.Activity)tempAct);
        }

        /// <summary>
        /// Add array of activities
        /// </summary>
        public void AddRange(IActivity[] c)
        {
            // Unlike AddActivity, this forces Constant on every activity in a Load_Haul_Dump list,
            // Spot ones too, and appends straight to Activities without going through AddActivity.
            for (int i = 0; i < c.Length; i++)
            {
                if (ActivityListType == ActivityListTypeEnum.Load_Haul_Dump)
                {
                    ((SyvoLia.Baseclasses.Activity)c[i]).IntervalType = SyvoLia.Baseclasses.Activity.IntervalTypeEnum.Constant;
                }

                Activities.Add((SyvoLia.Baseclasses.Activity)c[i]);
            }
        }
        /// <summary>
        /// Deep copy
        /// </summary>
        public ActivityList Clone(int uniqueInstanceID)
        {
            // Stays null if serialization or deserialization throws; the caller then gets null
            // back.
            ActivityList newAL = null;

            MemoryStream testMS = new MemoryStream();
            BinaryFormatter bin = new BinaryFormatter();
            try
            {
                // Serializing goes through GetObjectData, so the copy gets new objects built from
                // the version-2 blob.
                bin.Serialize(testMS, this);

                testMS.Position = 0;
                newAL = (ActivityList)bin.Deserialize(testMS);

                // -1 draws a new ID from the counter, 0 keeps the ID the copy restored (the
                // source's own, since the blob is written in version 5), and any other value is
                // used as given; Clone(42) yields a copy with UniqueInstanceID 42.
                switch (uniqueInstanceID)
                {
                    case -1:
                        newAL.UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
                        break;
                    case 0:
                        {
                            //do not change ad just copy
                        }
                        break;
                    default:
                        newAL.UniqueInstanceID = uniqueInstanceID;
                        break;
                }

                testMS.Close();
            }
            catch (Exception e)
            {
                // Closes the stream on failure too; the error is only written to the console and
                // is not thrown again.
                if (testMS != null && testMS.CanRead)
                {
                    testMS.Close();
                }
                Console.WriteLine(e.Message);
            }

            return newAL;
        }

        /// <summary>
        /// Update the activity active state 
        /// </summary>
        public void SetActiveFaceProfiles(GraphicFaceProfileList activeFaceStates)
        {
            int instanceID = 0;
            // Checks each profile against each activity: with 2 profiles and 3 activities, 6
            // updates are tried.
            for (int i = 0; i < activeFaceStates.Count; i++)
            {
                for (instanceID = 0; instanceID < Count; instanceID++)
                {
                    //Fix 3.3.2.0
                    if (this[instanceID].ActivityTimes != null)
                    {
                        //update active property
                        if (!this[instanceID].ActivityTimes.SetActiveState(activeFaceStates[i].ID, activeFaceStates[i].Active))
                        {
                            //if does not contain this value and is active 
                            //we should must to add a default value
                            if (activeFaceStates[i].Active)
                            {
                                // The new default entry uses the same distribution type as the
                                // activity's other times.
                                SyvoLia.Baseclasses.DistributionInfo.DistributionEnum activityType = this[instanceID].ActivityTimes.DistributionType;
                                GraphicDistributionInfo distr = new GraphicDistributionInfo(activityType);
                                this[instanceID].ActivityTimes.Add(activeFaceStates[i].ID, activeFaceStates[i].GUID, distr);
                            }
                        }
                    }
                }
            }

            // Set even when the profile list is empty or no activity changed.
            UseActiveFaceProfiles = true;
        }

        /// <summary>
        /// Linear search in list order; returns the first activity whose type and level both match,
        /// or null if none does.
        /// </summary>
        public IActivity FindActivityOfLevel(SyvoLia.Baseclasses.ActivityTypeEnum type, int level)
        {
            for (int i = 0; i < base.Count; i++)
            {
                if ((this[i].Type == type) && (this[i].ActivityLevel == level))
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// It is faster than the copy constructor
        /// </summary>
        public void GenerateNewGUID()
        {
            // Gives this instance a new identity in place, without building a copy; GenerateNewID
            // from the base is called as well.
            guid = System.Guid.NewGuid();
            //this is only for ITS copy with new ID
            GenerateNewID();
        }

        /// <summary>
        /// New add function to custom manage Load and Haul fix to const
        /// </summary>
        public override void AddActivity(SyvoLia.Baseclasses.Activity act)
        {
            // Spot activities keep their interval type; every other activity added to a
            // Load_Haul_Dump list is forced to Constant before the base stores it.
            if (ActivityListType == ActivityListTypeEnum.Load_Haul_Dump && act.Type != SyvoLia.Baseclasses.ActivityTypeEnum.Spot)
            {
                act.IntervalType = SyvoLia.Baseclasses.Activity.IntervalTypeEnum.Constant;
            }
            base.AddActivity(act);
        }

        /// <summary>
        /// New insert function to custom manage Load and Haul fix to const
        /// </summary>
        public override void InsertActivity(int atIndex, SyvoLia.Baseclasses.Activity act)
        {
            // Same rule as AddActivity, applied before inserting at the given index.
            if (ActivityListType == ActivityListTypeEnum.Load_Haul_Dump && act.Type != SyvoLia.Baseclasses.ActivityTypeEnum.Spot)
            {
                act.IntervalType = SyvoLia.Baseclasses.Activity.IntervalTypeEnum.Constant;
            }

            base.InsertActivity(atIndex, act);
        }

        /// <summary>
        /// Forwards the new face profile list to each activity in order.
        /// </summary>
        internal void FaceProfileListChanged(GraphicFaceProfileList list)
        {
            //notify all activities
            try
            {
                // Any exception ends the loop and is swallowed, so activities after the one that
                // failed are not notified.
                for (int i = 0; i < Count; i++)
                {
                    this[i].FaceProfileListChanged(list);
                }
            }
            catch { }
        }

        /// <summary>
        /// newIndex is cast straight to the distribution enum, so it must be a valid enum value.
        /// </summary>
        internal void WorkTimeTypeChanged(int newIndex)
        {
            //notify all activities
            try
            {
                // Sets the same time type on each activity; an exception stops the loop and is
                // swallowed.
                for (int i = 0; i < Count; i++)
                {
                    this[i].ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)newIndex;
                }
            }
            catch { }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // A value rejected by CheckString throws and leaves the old name in place;
                // LoadFromDatabase also assigns through this setter.
                if (SimCore.CHelper.Instance.CheckString(value))
                {
                    m_Name = value;
                }
                else
                {
                    throw (new Exception("Activity cycle name is invalid!"));
                }
            }
        }

        /// <summary>
        /// Indexes the base Activities list directly; set casts to Activity, so another IActivity
        /// type throws InvalidCastException.
        /// </summary>
        public IActivity this[int index]
        {
            set
            {
                Activities[index] = (SyvoLia.Baseclasses.Activity)value;
            }
            get
            {
                return (IActivity)Activities[index];
            }
        }
        /// <summary>
        /// Expose the local variable
        /// </summary>
        public Guid GUID { get { return guid; } }


        /// <summary>
        /// It is used to Regenerate New ID after deserialization
        /// </summary>
        public void GenerateNewUniqueInstanceID()
        {
            // Draws a new counter value so that an instance restored from stored data does not
            // share its ID with the original.
            UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
        }

        #region Serialization ------------------------------------------------------------------
        /// <summary>
        /// Own data is written after the base data; DeserializeOwnedData must read it in that same
        /// order.
        /// </summary>
        public override void SerializeOwnedData(SerializationWriter writer, object context)
        {
            base.SerializeOwnedData(writer, context);
            Serialize(writer, context);
        }

        public override void DeserializeOwnedData(SerializationReader reader, object context)
        {
            base.DeserializeOwnedData(reader, context);
            Deserialize(reader, context);
        }
        private void Serialize(SerializationWriter writer, object context)
        {
            // Format version 5; Deserialize picks its layout from this first value.
            writer.WriteOptimized((short)5);

            writer.Write(m_Name);
            writer.Write(UseActiveFaceProfiles);
            writer.Write(guid);
            // Unlike the older layouts, version 5 stores the instance ID itself.
            writer.WriteOptimized(UniqueInstanceID);
        }
        private void Deserialize(SerializationReader reader, object context)
        {
            // Versions other than 1 to 5 read nothing further and leave the fields at their
            // current values.
            short version = reader.ReadOptimizedInt16();
            switch (version)
            {
                // Version 1 holds an ID before the name, which is read and discarded.
                case 1:
                    {
                        //skip old id
                        reader.ReadOptimizedInt32();

                        m_Name = reader.ReadString();
                        UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
                        break;
                    }
                // Versions 2 and 4 share one layout: name, flag and GUID, with a new instance ID.
                case 2:
                case 4:
                    {
                        m_Name = reader.ReadString();
                        UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();

                        UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
                        break;
                    }
                case 3:
                    {
                        m_Name = reader.ReadString();
                        UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        // Only version 3 holds the list type at this level.
                        ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();

                        UniqueInstanceID = SimCore.CUniqueID.Instance.GetID();
                        break;
                    }
                case 5:
                    {
                        m_Name = reader.ReadString();
                        UseActiveFaceProfiles = reader.ReadBoolean();
                        guid = reader.ReadGuid();
                        // The stored ID is restored, and SetMinID is called with it, which passes
                        // that stored ID to the shared counter.
                        UniqueInstanceID = reader.ReadOptimizedInt32();
                        SimCore.CUniqueID.Instance.SetMinID(UniqueInstanceID);
                        break;
                    }
            }
        }
        #endregion

        #region IDatabaseStorage Members

        /// <summary>
        /// Reads the cycle's own columns from dataRow, then builds one GraphicActivity from each
        /// row of the activities table; a null row reads nothing and leaves info false.
        /// </summary>
        public virtual void LoadFromDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
        {
            info = false;

            if (dataRow != null)
            {
                // The column is qualified with the cycle table name because the joined row from
                // LoadActivityCycle holds cycle and activity columns side by side.
                SetID(Convert.ToInt32(dataRow[DBTables.ActivityCycleTable + ".CycleID"]));
                Name = Convert.ToString(dataRow["Name"]);
                string templ = Convert.ToString(dataRow["GuidData"]);
                // new Guid(string) throws FormatException if the stored text is not a GUID.
                guid = new Guid(templ);

                UseActiveFaceProfiles = Convert.ToBoolean(dataRow["UseActiveFaceProfiles"]);
                ActivityListType = (ActivityListTypeEnum)Convert.ToInt16(dataRow["ListType"]);

                GraphicActivity tempActivity = null;

                // Every row in the activities table is treated as an activity of this cycle, so
                // the table must hold only this cycle's join result.
                for (int j = 0; j < dataSet.Tables[DBTables.ActivitiesTable].Rows.Count; j++)
                {
                    dataRow = dataSet.Tables[DBTables.ActivitiesTable].Rows[j];

                    //create new activity
                    tempActivity = new GraphicActivity();
                    // The activity gets this cycle's base ID as its parent, and info ends up
                    // holding the value from the last activity loaded.
                    tempActivity.LoadFromDatabase(dc, dataSet, dataRow, saveID, base.ID, out info);

                    //all activities in cycle
                    base.AddActivity(tempActivity);
                }
            }
        }
        /// <summary>
        /// Adds one cycle row, then one set of rows for each activity, and returns the cycle row's
        /// ID.
        /// </summary>
        public int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
        {
            int cycleID = 0;
            DataRow addedRow = null;
            try
            {
                // The row is added to the table before its ID is read, so the auto-increment
                // column has already given it a key.
                dataRow = dataSet.Tables[DBTables.ActivityCycleTable].NewRow();
                dataSet.Tables[DBTables.ActivityCycleTable].Rows.Add(dataRow);
                addedRow = dataRow;

                // With the seed -1 and step -1 set in InitDataset, the first new cycle row gets
                // -1, the next -2, and so on; that temporary key links the activity rows.
                cycleID = Convert.ToInt32(dataRow["ID"]);

                dataRow["SaveID"] = saveID;
                dataRow["Name"] = this.Name;
                dataRow["CycleID"] = base.ID;
                dataRow["GuidData"] = guid.ToString();
                dataRow["MasterID"] = parentID;
                dataRow["UseActiveFaceProfiles"] = this.UseActiveFaceProfiles;
                // Stored as the enum value; LoadFromDatabase reads it back with Convert.ToInt16.
                dataRow["ListType"] = this.ActivityListType;

                //save it activities
                for (int j = 0; j < Count; j++)
                {
                    ((GraphicActivity)this[j]).SaveToDatabase(dc, dataSet, null, saveID, cycleID, saveOutput);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, the partially filled cycle row and its dependent rows are
                // removed, and the exception is passed on to the caller.
                if (addedRow != null && addedRow.RowState != DataRowState.Detached)
                {
                    // A row that is already detached cannot be deleted, so only an attached row is
                    // removed.
                    addedRow.Delete();
                }
                Console.WriteLine(ex.Message);
                throw;
            }

            return cycleID;
        }

        /// <summary>
        /// Custom function to initiate table structure for storing Activity cycles
        /// All tables is used as dependents from parent table (for normalize database)
        /// </summary>
        public void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
        {
            //limit only for this table
            DBInfoComparer.CompareString = DBTables.ActivityCycleTable;

            // The static comparer matches on the cycle table name; if an adapter for it is already
            // listed, none of the five tables is set up again.
            if (daList.Find(DBInfoComparer.Compare) == null)
            {
                //Activity cycles
                DbDataAdapter dataAdapter;
                // The "WHERE ID = -1" query is used for the table schema and for attaching update
                // handling.
                dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.ActivityCycleTable + " WHERE ID = -1", dc);
                dataAdapter.TableMappings.Add(
                    DBTables.ActivityCycleTable, DBTables.ActivityCycleTable);
                daList.Add(new DataAdapterInfo(DBTables.ActivityCycleTable, dataAdapter));

                DbCommandBuilder dcb = DatabaseFactory.CreateCommandBuilder(dataAdapter);
                // FillSchema creates a table named "Table", which is renamed at once; the next
                // FillSchema in this method also creates a table with that name.
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.ActivityCycleTable;
                // Negative auto-increment keys (-1, -2, ...) are used for new rows until the
                // database assigns real ones.
                dataSet.Tables[DBTables.ActivityCycleTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ActivityCycleTable].Columns["ID"].AutoIncrementSeed = -1;

                dataAdapter.Fill(dataSet, DBTables.ActivityCycleTable);
                // Update events from this adapter go to DataStorage.RowUpdated on the same
                // connection.
                DatabaseFactory.AttachEvent(dataAdapter, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);

                //Activity
                dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.ActivitiesTable + " WHERE ID = -1", dc);
                dataAdapter.TableMappings.Add(
                    DBTables.ActivitiesTable, DBTables.ActivitiesTable);
                daList.Add(new DataAdapterInfo(DBTables.ActivitiesTable, dataAdapter));

                dcb = DatabaseFactory.CreateCommandBuilder(dataAdapter);
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.ActivitiesTable;
                dataSet.Tables[DBTables.ActivitiesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ActivitiesTable].Columns["ID"].AutoIncrementSeed = -1;

                dataAdapter.Fill(dataSet, DBTables.ActivitiesTable);
                DatabaseFactory.AttachEvent(dataAdapter, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);

                //Realtion
                DataRelation dataRelation = new DataRelation("A2AC",
                    dataSet.Tables[DBTables.ActivityCycleTable].Columns["ID"],
                    dataSet.Tables[DBTables.ActivitiesTable].Columns["CycleID"]);
                // Links each activity row to its cycle row through CycleID.
                dataSet.Relations.Add(dataRelation);

                //Activity times
                dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.ActivityTimesTable + " WHERE ID = -1", dc);
                dataAdapter.TableMappings.Add(
                    DBTables.ActivityTimesTable, DBTables.ActivityTimesTable);
                daList.Add(new DataAdapterInfo(DBTables.ActivityTimesTable, dataAdapter));

                dcb = DatabaseFactory.CreateCommandBuilder(dataAdapter);
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.ActivityTimesTable;
                dataSet.Tables[DBTables.ActivityTimesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.ActivityTimesTable].Columns["ID"].AutoIncrementSeed = -1;

                dataAdapter.Fill(dataSet, DBTables.ActivityTimesTable);
                DatabaseFactory.AttachEvent(dataAdapter, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);

                //Realtion
                dataRelation = new DataRelation("AT2A",
                    dataSet.Tables[DBTables.ActivitiesTable].Columns["ID"],
                    dataSet.Tables[DBTables.ActivityTimesTable].Columns["ActivityID"]);
                // Links time rows to their activity through ActivityID.
                dataSet.Relations.Add(dataRelation);

                //Activity: LTInfoMain
                dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.LTInfoMainTable + " WHERE ID = -1", dc);
                dataAdapter.TableMappings.Add(
                    DBTables.LTInfoMainTable, DBTables.LTInfoMainTable);
                daList.Add(new DataAdapterInfo(DBTables.LTInfoMainTable, dataAdapter));

                dcb = DatabaseFactory.CreateCommandBuilder(dataAdapter);
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.LTInfoMainTable;
                dataSet.Tables[DBTables.LTInfoMainTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.LTInfoMainTable].Columns["ID"].AutoIncrementSeed = -1;

                //Realtion
                dataRelation = new DataRelation("LTM2A",
                    dataSet.Tables[DBTables.ActivitiesTable].Columns["ID"],
                    dataSet.Tables[DBTables.LTInfoMainTable].Columns["ActivityID"]);
                // For the LTInfo tables the relation is added before Fill, and no RowUpdated
                // handler is attached.
                dataSet.Relations.Add(dataRelation);

                dataAdapter.Fill(dataSet, DBTables.LTInfoMainTable);

                //Activity: LTInfo
                dataAdapter = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.LTInfoTable + " WHERE ID = -1", dc);
                dataAdapter.TableMappings.Add(
                    DBTables.LTInfoTable, DBTables.LTInfoTable);
                daList.Add(new DataAdapterInfo(DBTables.LTInfoTable, dataAdapter));

                dcb = DatabaseFactory.CreateCommandBuilder(dataAdapter);
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.LTInfoTable;
                dataSet.Tables[DBTables.LTInfoTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.LTInfoTable].Columns["ID"].AutoIncrementSeed = -1;

                //Realtion
                dataRelation = new DataRelation("LT2A",
                    dataSet.Tables[DBTables.ActivitiesTable].Columns["ID"],
                    dataSet.Tables[DBTables.LTInfoTable].Columns["ActivityID"]);
                dataSet.Relations.Add(dataRelation);

                dataAdapter.Fill(dataSet, DBTables.LTInfoTable);
            }
        }
        /// <summary>
        /// Custom function to load ActivityList Cycle
        /// </summary>
        static public ActivityList LoadActivityCycle(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
        {
            info = false;
            ActivityList gal = null;

            // When the times table exists, old rows in the activities table are cleared so that
            // only this query's rows are read afterwards.
            if (dataSet.Tables.Contains(DBTables.ActivityTimesTable))
            {
                //delete prev data
                dataSet.Tables[DBTables.ActivitiesTable].Clear();
            }

            // Joins cycles to their activities, giving one row per activity with the cycle's
            // columns repeated; parentID and saveID are integers written straight into the SQL
            // text.
            DbDataAdapter da = DatabaseFactory.CreateDataAdapter("SELECT * FROM " + DBTables.ActivityCycleTable + "," + DBTables.ActivitiesTable +
                                                                  " WHERE " + DBTables.ActivityCycleTable + ".MasterID = " + parentID +
                                                                  " AND SaveID = " + saveID +
                                                                  " AND " + DBTables.ActivityCycleTable + ".ID = " + DBTables.ActivitiesTable + ".CycleID", dc);

            da.Fill(dataSet, DBTables.ActivitiesTable);

            if (dataSet.Tables[DBTables.ActivitiesTable].Rows.Count > 0)
            {
                // The first joined row supplies the cycle's own fields; LoadFromDatabase then
                // walks all rows for the activities.
                dataRow = dataSet.Tables[DBTables.ActivitiesTable].Rows[0];
                gal = new ActivityList();
                gal.LoadFromDatabase(dc, dataSet, dataRow, saveID, parentID, out info);
            }

            return gal;
        }

        #endregion
    }
}
