/*
 * Keeps the editable settings of a cement station in the layout model and turns them into a
 * simulation cement station. The settings are the working hours, the MTBF and MTTR, the fill-speed
 * mode and a per-cement fill speed list. They can be stored by .NET serialization, which reads
 * three format versions, or by database rows. In the database they are split over the base object
 * row, a station row joined by ObjectID and shotcrete rows keyed by MasterID. CreateSimLocation
 * reads the current field values, so it sees whatever the last load or edit left there.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SimDataStorage {
    [Serializable]
    public class GraphicCementStation : BaseGraphicLocation, ISerializable {

        /// <summary>
        /// One entry per cement type: a material Guid plus its fill speed. It stays null when
        /// nothing has been loaded or set, and CreateSimLocation and Verify handle that case.
        /// </summary>
        public GraphicCementInfo [] CementInfo;
        public bool	WorkAlways = true;
        public bool	UseUnlimitedFillSpeed = true;

        /// <summary>
        /// The day starts at 6 hours and ends at 18 hours, in seconds. Deserialization and database
        /// loads write this field directly, so the day-range check in StartTime is skipped on those
        /// paths.
        /// </summary>
        private double 				startTime = 6*SECONDSINHOUR;
        private double				endTime = 18*SECONDSINHOUR; // a day made up of 1 hour = SECONDSINHOUR
        private double				mtbf = 40*SECONDSINHOUR;	// 40 hours
        /// <summary>
        /// Whole seconds, unlike mtbf. Loads keep this one-hour default when the stored value is
        /// missing or zero.
        /// </summary>
        private int					mttr = SECONDSINHOUR;		// 1 hour

        /// <summary>
        /// Set canRecieveRock to false so no rock can be routed into the station.
        /// </summary>
        public GraphicCementStation() : base(LocationTypeEnum.CementStation) {
            this.AllowNoRock();
            this.LocationSpecificType = LocationEnum.CementStation;
            this.GraphicResource = "SimDataStorage.cementstation.DXF";
            this.canRecieveRock = false;
        }
        #region Serialize/Deserialize

        protected GraphicCementStation(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            AllowNoRock();
            LocationSpecificType = LocationEnum.CementStation;
            // Pick the field layout by the version number stored with the data. An unknown version
            // throws and stops the deserialization.
            int gcsVersion = info.GetInt32("gcsVersion");
            switch(gcsVersion) {
                case 1:
                    WorkAlways = info.GetBoolean("gcsWorkAlways");
                    startTime = info.GetDouble("gcsStartTime");
                    endTime = info.GetDouble("gcsEndTime");
                    UseUnlimitedFillSpeed = info.GetBoolean("gcsUnlimitedFill");
                    UseAvailability = info.GetBoolean("gcsUseMTBF");
                    mtbf = info.GetDouble("gcsMTBF");
                    double fillSpeed = info.GetDouble("gcsFillSpeed");
                    // Version 1 held only one fill speed and no cement list, so it is wrapped here
                    // in a one-element list with no material.
                    CementInfo = new GraphicCementInfo [] { new GraphicCementInfo(Guid.Empty, fillSpeed) };
                    canRecieveRock = false;
                    break;

                case 2:
                    WorkAlways = info.GetBoolean("gcsWorkAlways");
                    startTime = info.GetDouble("gcsStartTime");
                    endTime = info.GetDouble("gcsEndTime");
                    UseUnlimitedFillSpeed = info.GetBoolean("gcsUnlimitedFill");
                    UseAvailability = info.GetBoolean("gcsUseMTBF");
                    mtbf = info.GetDouble("gcsMTBF");
                    // If the cement list cannot be read, the failure is swallowed and CementInfo
                    // stays null. Verify then reports missing shotcrete data when a limited fill
                    // speed is used.
                    try {
                        CementInfo = (GraphicCementInfo [])info.GetValue("gcsCement", typeof(GraphicCementInfo []));
                    } catch {
                    }
                    break;

                // Unlike version 2, this version does not read gcsUseMTBF here, and a failure to
                // read the cement list is not caught.
                case 3:                         // Added MTTR
                    WorkAlways = info.GetBoolean("gcsWorkAlways");
                    startTime = info.GetDouble("gcsStartTime");
                    endTime = info.GetDouble("gcsEndTime");
                    UseUnlimitedFillSpeed = info.GetBoolean("gcsUnlimitedFill");
                    mtbf = info.GetDouble("gcsMTBF");

                    CementInfo = (GraphicCementInfo [])info.GetValue("gcsCement", typeof(GraphicCementInfo []));
                    // Data without a gcsMTTR entry keeps the one-hour default.
                    try {
                        mttr = info.GetInt32("gcsMTTR");
                    } catch { }
                    break;

                default:
                    throw new Exception("Not supported version for graphic cement station class!");
            }
        }
        /// <summary>
        /// Declared with new, so it hides the base method instead of overriding it. It always
        /// writes version 3, which the constructor above reads in case 3.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);

            info.AddValue("gcsVersion", 3);
            info.AddValue("gcsWorkAlways", WorkAlways);
            info.AddValue("gcsStartTime", startTime);
            info.AddValue("gcsEndTime", endTime);
            info.AddValue("gcsUnlimitedFill", UseUnlimitedFillSpeed);
            info.AddValue("gcsMTBF", mtbf);
            info.AddValue("gcsMTTR", mttr);
            info.AddValue("gcsCement", CementInfo);
        }
        #endregion
        /// <summary>
        /// Copies every setting onto a new simulation station and keeps it in SimLocation. Cement
        /// Guids are mapped to material IDs through the defined materials.
        /// </summary>
        public override BaseLocation CreateSimLocation() {
            SyvoLia.Baseclasses.CementStation cementStation = new SyvoLia.Baseclasses.CementStation();
            this.SetSimLocationProperties(cementStation);
            cementStation.UseAvailability = this.UseAvailability;
            cementStation.MTTR = mttr;
            cementStation.MTBF = this.mtbf;
            cementStation.WorkAlways = this.WorkAlways;
            cementStation.StartTime = this.startTime;
            cementStation.EndTime = this.endTime;
            cementStation.UseUnlimitedFillSpeed = UseUnlimitedFillSpeed;
            if (CementInfo != null) {
                // Example: two entries, where the second Guid is not a defined material, give
                // CementFillInfo[1] = (-1, its fill speed). When CementInfo is null,
                // CementFillInfo is left unset.
                cementStation.CementFillInfo = new CementTypeInfo[CementInfo.Length];
                GraphicMaterialInfo mat = null;
                for (int i = 0; i < CementInfo.Length; i++) {
                    // Find cement type from Guid
                    mat = DataStorage.Instance.DefinedMaterials.FindMaterial(CementInfo[i].CementGuid);
                    if (mat == null) { // Could not find material!
                        cementStation.CementFillInfo[i] = new CementTypeInfo(-1, CementInfo[i].FillSpeed);
                    } else {
                        cementStation.CementFillInfo[i] = new CementTypeInfo(mat.ID, CementInfo[i].FillSpeed);
                    }
                }
            }
            this.SimLocation = cementStation;
            return cementStation;
        }
        public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error) {
            error = "";
            // The base sets error. The shotcrete check only runs when the base returned true.
            bool retValue = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
            if (retValue == true) {
                if (UseUnlimitedFillSpeed == false) {
                    if (this.CementInfo == null)
                        error += "Cement station doesn't have any shotcrete data!";
                }
            }
            // The result comes from the error text alone, so any added message makes Verify return
            // false.
            if (error == "")
                return true;
            return false;
        }
        #region properties
        public double StartTime {
            get {
                return startTime;
            }
            set {
                // The accepted range is 0 to 24 hours in seconds, with both ends allowed. Nothing
                // here checks that the start is before the end.
                if (value < 0 || value > (SECONDSINHOUR * 24)) {
                    throw new Exception("Start time for cement station must be within a day!");
                }
                startTime = value;
            }
        }
        public double EndTime {
            get {
                return endTime;
            }
            set {
                if (value < 0 || value > (SECONDSINHOUR * 24)) {
                    throw new Exception("End time for cement station must be within a day!");
                }
                endTime = value;
            }
        }
        public double MTBF {
            get {
                return mtbf;
            }
            set {
                // Availability can only change while the simulator is idle. A zero or negative
                // value throws.
                if (Simulator.Instance.State != Simulator.SimulationState.IDLE) {
                    throw new Exception("Cement station availability cannot be set! Simulation has started!");
                }
                if (value <= 0) {
                    throw new Exception("The mtbf for cement station must be above 0!");
                }
                mtbf = value;
            }
        }
        public int MTTR {
            get {
                return mttr;
            }
            set {
                if (Simulator.Instance.State != Simulator.SimulationState.IDLE) {
                    throw new Exception("Cement station availability cannot be set! Simulation has started!");
                }
                if (value <= 0) {
                    throw new Exception("The mttr for cement station must be above 0!");
                }
                mttr = value;
            }
        }
        #endregion
        #region Database
        public override void LoadFromDatabase(DbConnection dc,
                                                     DataSet dataSet,
                                                     DataRow dataRow,
                                                     int saveID,
                                                     int parentID,
                                                     out bool error) {
            error = false;
            // The base load fills MeanTimeToRepair from the object row before it is read below.
            base.LoadFromDatabase(dc, dataSet, dataRow, saveID, parentID, out error);
            // The MTTR is kept in the object row's MeanTimeToRepair column; a row saved without it
            // holds 0 there, and the station keeps the one-hour default.
            if (MeanTimeToRepair > 0) {
                mttr = MeanTimeToRepair;
            }
            if (dataRow != null) {
                int id = Convert.ToInt32(dataRow["ID"]);
                // Clear the table first so that Rows[0] below is this station's row and not one
                // left over from an earlier load. At least one matching row must exist, or the
                // index throws.
                if (dataSet.Tables.Contains(DBTables.CementStationTable)) {
                    dataSet.Tables[DBTables.CementStationTable].Clear();
                }
                string strSql = string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.CementStationTable, id);
                DbDataAdapter daGraphicCementStation = DatabaseFactory.CreateDataAdapter(strSql, dc);
                daGraphicCementStation.Fill(dataSet, DBTables.CementStationTable);
                dataRow = dataSet.Tables[DBTables.CementStationTable].Rows[0];
                WorkAlways = Convert.ToBoolean(dataRow["WorkAlways"]);
                startTime = Convert.ToDouble(dataRow["StartTime"]);
                endTime = Convert.ToDouble(dataRow["EndTime"]);
                UseUnlimitedFillSpeed = Convert.ToBoolean(dataRow["UseUnlimitedFillSpeed"]);
                mtbf = Convert.ToDouble(dataRow["Mtbf"]);
                if (dataSet.Tables.Contains(DBTables.ShotcreteTable)) {
                    dataSet.Tables[DBTables.ShotcreteTable].Clear();
                }
                // Shotcrete rows are matched on the ID property, not the row ID read above. When
                // no rows match, CementInfo keeps its current value.
                strSql = string.Format("SELECT * FROM {0} WHERE MasterID = {1}", DBTables.ShotcreteTable, ID);
                DbDataAdapter daShotcrete = DatabaseFactory.CreateDataAdapter(strSql, dc);
                daShotcrete.Fill(dataSet, DBTables.ShotcreteTable);
                if (dataSet.Tables[DBTables.ShotcreteTable].Rows.Count > 0) {
                    DataRow myRow = null;
                    CementInfo = new GraphicCementInfo[dataSet.Tables[DBTables.ShotcreteTable].Rows.Count];
                    for (int i = 0; i < dataSet.Tables[DBTables.ShotcreteTable].Rows.Count; i++) {
                        myRow = dataSet.Tables[DBTables.ShotcreteTable].Rows[i];
                        CementInfo[i] = new GraphicCementInfo();
                        // Each entry writes the shared error flag, so the flag reports only the
                        // last entry loaded.
                        CementInfo[i].LoadFromDatabase(dc, dataSet, myRow, saveID, ID, out error);
                    }
                }
            }
        }

        public override int SaveToDatabase(DbConnection dc,
                                                  DataSet dataSet,
                                                  DataRow dgRow,
                                                  int saveID,
                                                  int parentID,
                                                  bool saveOutput) {
            // The base save returns the object ID. The station row links to it through ObjectID.
            // The MTTR goes in the object row's MeanTimeToRepair column, as other locations keep
            // theirs.
            MeanTimeToRepair = mttr;
            // MeanTimeToRepair is set before this call, so the base save writes it into the object
            // row.
            int returnValue = base.SaveToDatabase(dc, dataSet, dgRow, saveID, parentID, saveOutput);

            try {
                // The row is added before it is filled. It is linked to the object by the ID that
                // the base save returned.
                dgRow = dataSet.Tables[DBTables.CementStationTable].NewRow();
                dataSet.Tables[DBTables.CementStationTable].Rows.Add(dgRow);
                dgRow["ObjectID"] = returnValue;
                dgRow["WorkAlways"] = WorkAlways;
                dgRow["StartTime"] = startTime;
                dgRow["EndTime"] = endTime;
                dgRow["UseUnlimitedFillSpeed"] = UseUnlimitedFillSpeed;
                dgRow["Mtbf"] = mtbf;
                if (CementInfo != null) {
                    for (int i = 0; i < CementInfo.Length; i++) {
                        // Each shotcrete entry gets a null row, so it creates its own row. The ID
                        // property is passed as the parent, which LoadFromDatabase later matches
                        // on MasterID.
                        CementInfo[i].SaveToDatabase(dc, dataSet, null, saveID, ID, saveOutput);
                    }
                }
            } catch (Exception e) {
                // Any failure while writing the station or shotcrete rows is only printed. The
                // object ID is still returned.
                Console.WriteLine(e.Message);
            }
            return returnValue;
        }
        /// <summary>
        /// Called first time we create the data structure for cement station data
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="daList"></param>
        public override void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList) {
            base.InitDataset(dc, dataSet, ref daList);
            // The comparer reads this static string, so it must be set before Find. The table is
            // set up only once per adapter list.
            DBInfoComparer.CompareString = DBTables.CementStationTable;
            if (daList.Find(DBInfoComparer.Compare) == null) {
                // ObjectID = -1 matches no rows. The adapter supplies the schema and the command
                // builder, not data.
                DbDataAdapter daCementStation = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.CementStationTable, -1), dc);
                daCementStation.TableMappings.Add(DBTables.CementStationTable, DBTables.CementStationTable);
                daList.Add(new DataAdapterInfo(DBTables.CementStationTable, daCementStation));
                DatabaseFactory.CreateCommandBuilder(daCementStation);

                daCementStation.FillSchema(dataSet, SchemaType.Source);

                // FillSchema adds the table as "Table", so it is renamed before any lookup by the
                // station table name.
                dataSet.Tables["Table"].TableName = DBTables.CementStationTable;
                // New local rows get IDs -1, -2, and so on, which cannot clash with positive
                // database IDs. RowUpdated is attached next to handle the ID of each row as it is
                // written.
                dataSet.Tables[DBTables.CementStationTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.CementStationTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(daCementStation, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                daCementStation.Fill(dataSet, DBTables.CementStationTable);

                // The base call at the top runs first. This relation needs the objects table to be
                // in the dataset already.
                DataRelation r = new DataRelation("CS2O", dataSet.Tables[DBTables.ObjectsTable].Columns["ID"], dataSet.Tables[DBTables.CementStationTable].Columns["ObjectID"]);
                dataSet.Relations.Add(r);
            }
        }


        #endregion
    }
}
