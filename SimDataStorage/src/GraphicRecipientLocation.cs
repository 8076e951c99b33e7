/*
 * Holds the editable settings of a recipient location and carries them into a simulation
 * RecipientLocation, a binary stream and dataset rows. Values move along three paths.
 * GetObjectData and the versioned constructor handle serialization. SaveToDatabase,
 * LoadFromDatabase and InitDataset handle the dataset tables. CreateSimLocation builds the runtime
 * copy and also resolves the shift schedule by GUID. In the emptying speed and the dump location
 * count, -1 stands for unlimited. While Events is true, the instance is subscribed to a static
 * GlobalSettings event that retypes the allowed-amount distributions. InitDataset must have
 * prepared the crusher table before SaveToDatabase adds rows to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	/// <summary>
	/// Serialized through ISerializable, currently written as stream version 2.
	/// </summary>
	[Serializable()]
	public class GraphicRecipientLocation : BaseGraphicLocation, ISerializable
	{

        /// <summary>
        /// Describes how the simulator should handle dumpings.
        /// </summary>
        public enum AllowEnum { UnlimitedAmount = 0, EasyRequest = 1, RequestSchedule = 2 };

        /// <summary>
        /// Describes how the simulator should handle dumpings.
        /// </summary>
        public AllowEnum AllowAmountMode;

        /// <summary>
        /// Description of dialog string.
        /// </summary>
        public string DialogString = "Buffer capacity/hour (tonne):";

        /// <summary>
        /// Production schedule for a recipienty. This one will only be used if we're using a production schedule to
        /// dump on a location and a location is defined as dump item.
        /// </summary>
        public GraphicProductionPlan RequestSchedule;

        /// <summary>
        /// -1 means unlimited; the property setter accepts -1 or any positive value.
        /// </summary>
        private int mEmptyKiloSpeedPerHour = -1;
        /// <summary>
        /// -1 means unlimited; the property setter accepts -1 or any positive value.
        /// </summary>
        private int mDumpLocations = -1;
        private double timeUntilOperational = 0.0;

        /// <summary>
        /// Length in seconds of the period that allowedAmountPerPeriod refers to.
        /// </summary>
        private double allowedAmountTimePeriod = 86400.0; //24 hours
        /// <summary>
        /// Distributions of the amount allowed per period; Verify inspects the one returned by
        /// GetDistribution(-1).
        /// </summary>
        private DistributionInfoList allowedAmountPerPeriod = new DistributionInfoList(false);
        /// <summary>
        /// Empty means no shift schedule; ShiftScheduleListChanged resets it to empty when the
        /// referenced schedule disappears.
        /// </summary>
        private Guid shiftScheduleGUID = Guid.Empty;

    #region Construction
        /// <summary>
        /// Setting Events here subscribes the new instance to the work time type event.
        /// </summary>
        public GraphicRecipientLocation() : base(LocationTypeEnum.Recipient)
		{
			this.LocationSpecificType = LocationEnum.Recipient;
			GraphicResource = "SimDataStorage.crusher.DXF";
			this.Events = true;
		}
    #endregion

    #region ISerializable methods
        /// <summary>
        /// Version 1 streams hold a bool instead of the mode, so they map only to UnlimitedAmount
        /// or EasyRequest, and they carry no shift schedule GUID. Any other version throws.
        /// </summary>
        protected GraphicRecipientLocation(SerializationInfo info, StreamingContext context) : 
			base(info, context)
		{
			this.LocationSpecificType = LocationEnum.Recipient;
			int inputVerion = info.GetInt32("grRecVersion");
			switch(inputVerion)
			{					
				case 1:
					// The empty catches make missing entries non-fatal. A failure in the outer
					// block skips every later read, and a failure in the inner block skips only
					// the rest of that block. Skipped fields keep their field initializer values,
					// for example a period of 86400.
					try
					{
						this.mEmptyKiloSpeedPerHour = info.GetInt32("grEmptySpeed");
						this.mDumpLocations = info.GetInt32("grDumpLocations");
						this.DialogString = info.GetString("grDialogString");

						try
						{
							this.timeUntilOperational = info.GetDouble("grTimeUntilOperational");
							bool allowUnlimited = info.GetBoolean("grAllowUnlimited");
							if(allowUnlimited == true)
								this.AllowAmountMode = AllowEnum.UnlimitedAmount;
							else
								this.AllowAmountMode = AllowEnum.EasyRequest;
							this.allowedAmountTimePeriod = info.GetDouble("grAllowTimePer");
							this.allowedAmountPerPeriod = (DistributionInfoList)info.GetValue("grAllowAmount", typeof(DistributionInfoList));
							this.RequestSchedule = (GraphicProductionPlan)info.GetValue("grReqSchedule", typeof(GraphicProductionPlan));
						}
						catch
						{
						}
					}
					catch
					{
					}

					break;
                case 2:
					try
					{
						this.mEmptyKiloSpeedPerHour = info.GetInt32("grEmptySpeed");
						this.mDumpLocations = info.GetInt32("grDumpLocations");
						this.DialogString = info.GetString("grDialogString");

						try
						{
							this.timeUntilOperational = info.GetDouble("grTimeUntilOperational");

							// The enum was stored boxed, so it is read back with GetValue and
							// cast.
							this.AllowAmountMode = (AllowEnum)info.GetValue("grAllowMode", typeof(AllowEnum));

							this.allowedAmountTimePeriod = info.GetDouble("grAllowTimePer");
							this.allowedAmountPerPeriod = (DistributionInfoList)info.GetValue("grAllowAmount", typeof(DistributionInfoList));
							this.RequestSchedule = (GraphicProductionPlan)info.GetValue("grReqSchedule", typeof(GraphicProductionPlan));
							this.shiftScheduleGUID = (Guid)info.GetValue("grSS", typeof(Guid));							
						}
						catch
						{
						}
					}
					catch
					{
					}

					break;
				default:
					throw (new Exception("Not supported version for graphic recipient location class!"));
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

            // Must match a case in the deserializing constructor.
            const int OBJECT_VERSION = 2;
			info.AddValue("grRecVersion", OBJECT_VERSION);
			info.AddValue("grEmptySpeed", this.mEmptyKiloSpeedPerHour);
			info.AddValue("grDumpLocations", this.mDumpLocations);
			info.AddValue("grDialogString", this.DialogString);
			
			info.AddValue("grTimeUntilOperational", this.timeUntilOperational);
            info.AddValue("grAllowMode", this.AllowAmountMode);
			info.AddValue("grAllowTimePer", this.allowedAmountTimePeriod);
			info.AddValue("grAllowAmount", this.allowedAmountPerPeriod);
			info.AddValue("grReqSchedule", this.RequestSchedule);
			info.AddValue("grSS", this.shiftScheduleGUID);
		}
  	#endregion

	#region Component Methods 
  		/// <summary>
  		/// Copies the settings onto a new RecipientLocation. The production plan is converted with
  		/// CreateSimObject only when one is set. Mean time between failures and time to repair are
  		/// copied only when UseAvailability is true.
  		/// </summary>
  		public override BaseLocation CreateSimLocation()
		{
			SyvoLia.Baseclasses.RecipientLocation oc = new SyvoLia.Baseclasses.RecipientLocation();

			this.SetSimLocationProperties(oc);

			oc.MaximumCapacity = (double)this.MaximumCapacityKilo;
			oc.EmptyKiloSpeedPerHour = this.mEmptyKiloSpeedPerHour;
			oc.DumpLocations = this.mDumpLocations;
			oc.TimeUntilOperational = this.timeUntilOperational;
			oc.AllowAmountMode = this.AllowAmountMode;
			oc.AllowedAmountPerPeriod = this.AllowedAmountPerPeriod;
			oc.AllowedAmountTimePeriod = this.AllowedAmountTimePeriod;
			if(this.RequestSchedule != null)
			{
				oc.RequestSchedule = this.RequestSchedule.CreateSimObject();
			}			
			oc.StartDelay = this.StartDelay;
			this.SimLocation = oc;

			if(UseAvailability == true)
			{
				oc.MeanValueBetweenFailure = MeanValueBetweenFailure;
				oc.MeanTimeToRepair = MeanTimeToRepair;
			}			

			// Defines a shift schedule

			if(!ShiftScheduleGUID.Equals(Guid.Empty))
			{
				GraphicShiftSchedule gss = DataStorage.Instance.DefinedShiftSchedules.FindShift(this.ShiftScheduleGUID);
				if(gss == null)
				{
					throw new Exception(String.Format("Cannot find the shift schedule for location {0}!", this.description));
				}

				if(!gss.ShiftExceptionGUID.Equals(Guid.Empty))
				{
					gss.Exceptions = (ShiftScheduleExceptions)DataStorage.Instance.ShiftExceptionsList.FindExceptions(gss.ShiftExceptionGUID);
				}
				gss.SetShiftExceptions(gss.Exceptions, (ShiftScheduleList)DataStorage.Instance.DefinedShiftSchedules);

				oc.AssignShiftSchedule(gss);
			}
			return oc;
		}

		/// <summary>
		/// The result is true only when error is empty. The amount checks run only after the base
		/// check passes and only in EasyRequest mode. The period must be above 0, and the
		/// distribution from GetDistribution(-1) must exist and hold at least one non-zero value;
		/// for example, values {0, 0, 5} pass and {0, 0, 0} fail.
		/// </summary>
		public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
		{
			error = "";
			bool ok = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
			if(ok == true)
			{
				if(this.AllowAmountMode == AllowEnum.EasyRequest)
				{											
					if(this.allowedAmountTimePeriod <= 0)
					{
						error += String.Format("At {0}: The receive schedule period must be above 0!\n", this.description);
					}
					GraphicDistributionInfo gdi = (GraphicDistributionInfo)allowedAmountPerPeriod.GetDistribution(-1);
					if(gdi == null)
					{
						error += String.Format("At {0}: No amount exist per receive period!", this.description);
					}
					else
					{
						int i = 0;
						
						// Stops at the first non-zero value, so i reaching NumberOfValues means
						// every value was zero.
						for(; ((i < gdi.NumberOfValues) && (gdi.ValueList[i] == 0)); i++);
						if(i >= gdi.NumberOfValues)
						{
							error += String.Format("At {0}: No amount exist per receive period!", this.description);
						}
					}

				}
			}
			if(error=="")
				return(true);
			else 
				return(false);
		}
  	#endregion

	#region Dedicated Methods
        /// <summary>
        /// Accepts -1 (unlimited) or a positive value. Zero and other negatives throw and leave the
        /// field unchanged.
        /// </summary>
        public int EmptyKiloSpeedPerHour
        {
            get { return this.mEmptyKiloSpeedPerHour; }
            set
            {
                if((value != -1) && (value <= 0))
                    throw(new Exception("The capacity per hour must be unlimited or above 0!"));

                this.mEmptyKiloSpeedPerHour = value; 
            }
        }

        /// <summary>
        /// Number of simultaneous dump locations
        /// </summary>
        public int DumpLocations
        {
            get { return this.mDumpLocations; }
            set
            {
                // Same rule as the emptying speed: -1 or a positive count, otherwise an exception
                // and no change.
                if((value != -1) && (value <= 0))
                    throw(new Exception("Dump locations must be unlimited or above 0!"));

                this.mDumpLocations = value; 
            }
        }

        /// <summary>
        /// Time until operational, in start up.
        /// </summary>
        public double TimeUntilOperational
        {
            get { return this.timeUntilOperational; }
            set
            {
                if(value < 0.0)
                    throw (new Exception("Time until operational must be 0 or above!"));
                this.timeUntilOperational = value;
            }
        }

        /// <summary>
        /// Time period in which the dumping location should fill the specified amount of material. Value in seconds.
        /// </summary>
        public double AllowedAmountTimePeriod
        {
            get { return this.allowedAmountTimePeriod; }
            set
            {
                // Zero and negative periods throw instead of being stored.
                if(value > 0.0)
                    this.allowedAmountTimePeriod = value;
                else
                    throw(new Exception("The time period for allowed amount must be above 0!"));
            }
        }

        /// <summary>
        /// Contains allowed amount of material to recieve.
        /// </summary>
        public DistributionInfoList AllowedAmountPerPeriod
        {
            get { return this.allowedAmountPerPeriod; }
            set
            {
                // A null assignment is ignored and the current list stays in place.
                if(value != null)
                {
                    this.allowedAmountPerPeriod = value;
                }
            }
        }

        /// <summary>
        /// Only a real change is acted on, so this property does not subscribe the handler twice.
        /// Because the event is static, a subscribed instance stays referenced by GlobalSettings
        /// until Events is set to false.
        /// </summary>
        public override bool Events
        {
            get
            {
                return base.Events;
            }
            set
            {
                if(this.events != value)
                {
                    base.Events = value;

                    if(value == true)
                    {
                        GlobalSettings.WorkTimeTypeChangedEvent += new GlobalSettings.WorkTimeTypeDelegate(GlobalSettings_WorkTimeTypeChangedEvent);
                    }
                    else
                    {
                        GlobalSettings.WorkTimeTypeChangedEvent -= new GlobalSettings.WorkTimeTypeDelegate(GlobalSettings_WorkTimeTypeChangedEvent);
                    }
                }
            }
        }

        private void GlobalSettings_WorkTimeTypeChangedEvent(int newIndex)
        {
            // newIndex is cast straight to DistributionEnum, so the event's index must follow that
            // enum's numbering.
            this.allowedAmountPerPeriod.SetDistributionType((DistributionInfo.DistributionEnum)newIndex);
        }

        /// <summary>
        /// Reads the crusher row, the constant-time distributions and an optional production plan,
        /// each selected by the object's ID.
        /// </summary>
        public override void LoadFromDatabase(DbConnection dc, System.Data.DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, out bool info)
        {
            info = false;

            base.LoadFromDatabase(dc, dataSet, dataRow, saveID, parentID, out info);

            if(dataRow != null)
            {
                int id = Convert.ToInt32(dataRow["ID"]);
                #region Load data from database.

                string instruction = "";

                // The shared dataset table is cleared first so that Rows[0] below is this object's
                // row; with no matching row, Rows[0] throws.
                if(dataSet.Tables.Contains(DBTables.CrusherTable))
                    dataSet.Tables[DBTables.CrusherTable].Clear();
                instruction = String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.CrusherTable, id);
                DbDataAdapter daCrusher = DatabaseFactory.CreateDataAdapter(instruction, dc);
                daCrusher.Fill(dataSet, DBTables.CrusherTable);
                dataRow = dataSet.Tables[DBTables.CrusherTable].Rows[0];

                this.mEmptyKiloSpeedPerHour = Convert.ToInt32(dataRow["EmptySpeed"]);
                this.mDumpLocations = Convert.ToInt32(dataRow["DumpLocations"]);
                this.timeUntilOperational = Convert.ToDouble(dataRow["TimeUntilOperational"]);

                this.AllowAmountMode = (AllowEnum)Convert.ToInt32(dataRow["AllowAmountMode"]);
                this.allowedAmountTimePeriod = Convert.ToDouble(dataRow["AllowedAmountTimePeriod"]);

                if(dataSet.Tables.Contains(DBTables.ObjectTimesTable))
                    dataSet.Tables[DBTables.ObjectTimesTable].Clear();
                instruction = String.Format("SELECT * FROM {0} WHERE ObjectID = {1} AND Type = {2}", DBTables.ObjectTimesTable,
                    id, (int)Activity.ActivityTimeTypeEnum.ConstantTime);
                DbDataAdapter daObjectTimes = DatabaseFactory.CreateDataAdapter(instruction, dc);
                daObjectTimes.Fill(dataSet, DBTables.ObjectTimesTable);

                // The distribution list is replaced only when rows exist; otherwise the current
                // list is kept. Each row fills Value1 to ValueN, where N is the length of the new
                // distribution's ValueList.
                if(dataSet.Tables[DBTables.ObjectTimesTable].Rows.Count > 0)
                {
                    allowedAmountPerPeriod = new DistributionInfoList(false);
                    GraphicDistributionInfo gdi = null;
                    for(int i = 0; i < dataSet.Tables[DBTables.ObjectTimesTable].Rows.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.ObjectTimesTable].Rows[i];
                        gdi = new GraphicDistributionInfo((DistributionInfo.DistributionEnum)Convert.ToInt32(dataRow["DistributionType"]));
                        for(int j = 0; j < gdi.ValueList.Length; j++)
                        {
                            gdi.ValueList[j] = Convert.ToDouble(dataRow[String.Format("Value{0}", j + 1)]);
                        }

                        this.allowedAmountPerPeriod.Add(gdi);
                    }
                }

                if(dataSet.Tables.Contains(DBTables.PlanDataTable))
                    dataSet.Tables[DBTables.PlanDataTable].Clear();
                instruction = String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.PlanDataTable, id);
                daObjectTimes = DatabaseFactory.CreateDataAdapter(instruction, dc);
                daObjectTimes.Fill(dataSet, DBTables.PlanDataTable);
                // The plan's load result overwrites info.
                if(dataSet.Tables[DBTables.PlanDataTable].Rows.Count > 0)
                {
                    this.RequestSchedule = new GraphicProductionPlan();
                    this.RequestSchedule.LoadFromDatabase(dc, dataSet, dataSet.Tables[DBTables.PlanDataTable].Rows[0], saveID, parentID, out info);
                }
                #endregion
            }
        }

        /// <summary>
        /// Adds rows to the dataset only, and every row uses the object ID returned by the base
        /// call. Any exception is printed to the console and swallowed, so ret is returned even
        /// when the crusher or child rows are incomplete.
        /// </summary>
        public override int SaveToDatabase(DbConnection dc, System.Data.DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, bool saveOutput)
        {
            int ret = base.SaveToDatabase(dc, dataSet, dataRow, saveID, parentID, saveOutput);
            try
            {
                dataRow = dataSet.Tables[DBTables.CrusherTable].NewRow();
                dataSet.Tables[DBTables.CrusherTable].Rows.Add(dataRow);
                // Read after the row is added, so this is the negative temporary ID from the
                // auto-increment seed. Child rows refer to the object ID instead, as the loader
                // expects.
                int crusherID = Convert.ToInt32(dataRow["ID"]);
                dataRow["ObjectID"] = ret;
                dataRow["EmptySpeed"] = this.mEmptyKiloSpeedPerHour;
                dataRow["DumpLocations"] = this.mDumpLocations;
                dataRow["TimeUntilOperational"] = this.timeUntilOperational;
                dataRow["AllowAmountMode"] = this.AllowAmountMode;
                dataRow["AllowedAmountTimePeriod"] = this.allowedAmountTimePeriod;

                if((this.allowedAmountPerPeriod != null) && (this.allowedAmountPerPeriod.Count > 0))
                {
                    DistributionInfo di = null;
                    for(int i = 0; i < this.allowedAmountPerPeriod.Count; i++)
                    {
                        di = this.allowedAmountPerPeriod[i];
                        dataRow = dataSet.Tables[DBTables.ObjectTimesTable].NewRow();
                        dataSet.Tables[DBTables.ObjectTimesTable].Rows.Add(dataRow);
                        dataRow["ObjectID"] = ret;
                        // Type is ConstantTime so that the filter in LoadFromDatabase finds these
                        // rows again.
                        dataRow["Type"] = (int)Activity.ActivityTimeTypeEnum.ConstantTime;
                        dataRow["DistributionType"] = di.DistributionType;
                        for(int j = 0; j < di.ValueList.Length; j++)
                            dataRow[String.Format("Value{0}", j + 1)] = di.ValueList[j];
                    }
                }
                
                if(this.RequestSchedule != null)
                {
                    // The plan is saved with this object's ID as its parent.
                    this.RequestSchedule.SaveToDatabase(dc, dataSet, null, saveID, ret, saveOutput);
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return(ret);
        }

        /// <summary>
        /// Registers a crusher adapter only once per daList. The lookup goes by table name through
        /// the static DBInfoComparer.CompareString, which therefore has to be set just before Find.
        /// </summary>
        public override void InitDataset(DbConnection dc, System.Data.DataSet dataSet, ref List<DataAdapterInfo> daList)
        {
            base.InitDataset (dc, dataSet, ref daList);
            DBInfoComparer.CompareString = DBTables.CrusherTable;
            if (daList.Find(new Predicate<DataAdapterInfo>(DBInfoComparer.Compare)) == null)
            {
                // This query becomes the adapter's select command, and FillSchema below takes the
                // table's shape from it.
                string instruction = String.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.CrusherTable, -1);
                DbDataAdapter daCrusher = DatabaseFactory.CreateDataAdapter(instruction, dc);
                daCrusher.TableMappings.Add(DBTables.CrusherTable, DBTables.CrusherTable);
                daList.Add(new DataAdapterInfo(DBTables.CrusherTable, daCrusher));
                // The command builder supplies the adapter's insert, update and delete commands
                // from its select command.
                DatabaseFactory.CreateCommandBuilder(daCrusher);
                // With SchemaType.Source no table mapping applies, so the table arrives named
                // Table and is renamed on the next line. This relies on no other table named Table
                // being in the dataset.
                daCrusher.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.CrusherTable;
                // A negative seed and step give new rows the IDs -1, -2 and so on, keeping them
                // apart from positive IDs loaded from the database.
                dataSet.Tables[DBTables.CrusherTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.CrusherTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(daCrusher, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                daCrusher.Fill(dataSet, DBTables.CrusherTable);
                // Create relations
                DataRelation dr = new DataRelation("C2O", dataSet.Tables[DBTables.ObjectsTable].Columns["ID"], 
                    dataSet.Tables[DBTables.CrusherTable].Columns["ObjectID"]);
                // The relation ties each crusher row to its Objects row, so the Objects table must
                // already be in the dataset; by default it also adds a foreign key constraint on
                // ObjectID.
                dataSet.Relations.Add(dr);
            }

            // The plan tables are set up on every call, even when the crusher adapter was already
            // registered.
            GraphicProductionPlan planObject = new GraphicProductionPlan();
            planObject.InitDataset(dc, dataSet, ref daList);
        }

        /// <summary>
        /// Clears the GUID when the new list no longer contains it, so CreateSimLocation does not
        /// throw for a deleted schedule.
        /// </summary>
        public override void ShiftScheduleListChanged(GraphicShiftScheduleList list)
        {
            if(!this.shiftScheduleGUID.Equals(Guid.Empty))
            {
                if(list.FindShift(this.shiftScheduleGUID) == null)
                {
                    this.shiftScheduleGUID = Guid.Empty;
                }
            }
        }


        /// <summary>
        /// No check is made here; an unknown GUID only surfaces when CreateSimLocation throws or
        /// ShiftScheduleListChanged clears it.
        /// </summary>
        public Guid ShiftScheduleGUID { get { return this.shiftScheduleGUID; } set { this.shiftScheduleGUID = value; } }
    #endregion
    }
}
