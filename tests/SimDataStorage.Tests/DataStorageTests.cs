/*
 * Tests the database layer against a scratch MariaDB database that the ScratchDatabase fixture
 * creates once for DataStorageTests and drops afterwards, while StorageRulesTests checks smaller
 * rules without it. xUnit builds DataStorageTests anew for each test, and its constructor points
 * the DataStorage singleton at the scratch database. Tests build models with NewModel, store them
 * with Save, then check the result through storage calls or the fixture's raw SQL. The singleton
 * and ModelDataHolder libraries are static, so state a test changes, such as GlobalBoulder or an
 * unloaded database, is cleared by that test or by the next constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SimBasics;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace SimDataStorage.Tests
{
    /// <summary>
    /// The jobs of the database layer as the main window calls them, on a scratch MariaDB database.
    /// </summary>
    public class DataStorageTests : IClassFixture<ScratchDatabase>
    {
        readonly ScratchDatabase Db;
        readonly DataStorage Storage;

        public DataStorageTests(ScratchDatabase db)
        {
            Db = db;
            Storage = DataStorage.Instance;
            string error;
            Assert.True(Storage.SetDatabase(db.Settings, true, out error), error);
        }

        /// <summary>
        /// Builds a model with two vehicles, one named section, one loading bay and a shift. The
        /// shift goes into the static DefinedShiftSchedules library, not the model. The section's
        /// GUID is handed back so a test can find the section after reopening.
        /// </summary>
        static ModelDataHolder NewModel(out Guid sectionID)
        {
            ModelDataHolder model = SimulationModelManager.CreateNewModel(Guid.Empty);
            model.Vehicles.Add(DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Truck 1", Guid.NewGuid()));
            model.Vehicles.Add(DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Loader, "Loader 1", Guid.NewGuid()));
            SectionData section = new SectionData(model.Settings);
            section.Name = "Drift 1";
            sectionID = section.GUID;
            model.Layout.AddSection(section);
            model.Layout.AddObject(new LoadingBayLocationData { Name = "Bay 1" });
            Shift shift = new Shift(ShiftTypeEnum.Normal, Guid.NewGuid());
            shift.Name = "Day";
            ModelDataHolder.DefinedShiftSchedules.Add(shift);
            return model;
        }

        /// <summary>
        /// Saves the model as a new simulation and returns its History as GetHistory lists it,
        /// which carries the SaveID later calls use. Single throws if no save, or more than one in
        /// the shared database, has this name, so each caller passes its own name.
        /// </summary>
        History Save(ModelDataHolder model, string name)
        {
            History hist = new History(0, name, "Mine", "tester", DateTime.Today);
            object outArg;
            string error;
            // SaveData takes its inputs as an object array: the model, its History and two false
            // flags. It reports failure through its return value and error text, which becomes the
            // assert's message.
            Assert.True(Storage.SaveData(new StepCounter(), new object[] { model, hist, false, false }, out outArg, out error), error);
            return Storage.GetHistory(false).Single(h => h.Savename == name);
        }

        [Fact]
        public void NewDatabaseIsCreatedAtTheCurrentVersion()
        {
            // The fixture creates only an empty database, so the SysDBInfo table and its version
            // row come from the storage when it is first pointed at it.
            Assert.Equal(75, Convert.ToInt32(Db.Scalar("SELECT Version FROM SysDBInfo")));
            Assert.Equal(Db.Name, DataStorage.CurrentDataBase.DataBase);
        }

        [Fact]
        public void SimulationIsSavedListedOpenedRenamedAndRemoved()
        {
            Guid sectionID;
            History hist = Save(NewModel(out sectionID), "Two vehicles");

            object outArg;
            string error;
            StepCounter progress = new StepCounter();
            Assert.True(Storage.OpenData(progress, new object[] { hist }, out outArg, out error), error);
            ModelDataHolder opened = (ModelDataHolder)outArg;
            // Names are sorted before comparing, so the order the storage returns vehicles in does
            // not matter.
            Assert.Equal(new[] { "Loader 1", "Truck 1" }, opened.Vehicles.Cast<MineVehicle>().Select(v => v.Name).OrderBy(n => n));
            Assert.Equal("Drift 1", opened.Layout.Sections.Single(s => s.GUID == sectionID).Name);
            Assert.Equal("Bay 1", opened.Layout.Locations.OfType<LoadingBayLocationData>().Single().Name);
            Assert.Contains(ModelDataHolder.DefinedShiftSchedules, s => s.Name == "Day");
            // The last step reported must equal the announced total, so an open that stops
            // reporting early fails here.
            Assert.Equal(progress.Total, progress.Steps);

            hist.Savename = "Renamed";
            Storage.UpdateHistory(hist);
            Assert.Contains(Storage.GetHistory(false), h => h.SaveID == hist.SaveID && h.Savename == "Renamed");

            Storage.RemoveData(hist);
            Assert.DoesNotContain(Storage.GetHistory(false), h => h.SaveID == hist.SaveID);
            // The tables are found from the schema, not from a fixed list, so a table added later
            // is covered too. None may hold a row for the removed save.
            foreach (string table in TablesWithSaveID())
                Assert.Equal(0L, Convert.ToInt64(Db.Scalar(string.Format("SELECT COUNT(*) FROM {0} WHERE SaveID = {1}", table, hist.SaveID))));
        }

        [Fact]
        public void GlobalLibraryIsSavedAndLoaded()
        {
            // Materials live in the static DefinedMaterials library and are saved as a global
            // library, not with a simulation.
            Guid id = Guid.NewGuid();
            MaterialInfo material = new MaterialInfo(id, MaterialInfo.MaterialType.Cement);
            material.Name = "Test cement";
            ModelDataHolder.DefinedMaterials.Add(material);
            string error;
            Assert.True(Storage.SaveGlobal(GlobalsDataEnum.Materials, out error, null), error);

            // The in-memory library is emptied and the database reconnected, so the material can
            // only come back from what SaveGlobal stored.
            ModelDataHolder.DefinedMaterials = new MaterialList();
            Assert.True(Storage.SetDatabase(Db.Settings, true, out error), error);
            Assert.Equal("Test cement", ModelDataHolder.DefinedMaterials.FindMaterial(id).Name);
        }

        [Fact]
        public void SelectedSimulationAndGlobalsAreExportedAndImported()
        {
            Guid sectionID;
            ModelDataHolder model = NewModel(out sectionID);
            History hist = Save(model, "To export");
            string file = Path.GetTempFileName();
            SimulationsAndGlobalsInfo info = new SimulationsAndGlobalsInfo();
            // Some, with one selected SaveID, exports just that simulation, with the materials
            // library beside it. The progress callback is ignored.
            info.SimulationToSave = SimulationsAndGlobalsInfo.SimulationToSaveEnum.Some;
            info.SelectedSimulations.Add(hist.SaveID);
            info.SelectedGlobalsToExport.Add(GlobalsDataEnum.Materials);
            string error;
            Assert.True(Storage.ExportSyvoLiaExportFile(info, model, hist, file, (total, step, text) => { }, out error), error);

            int before = Storage.GetHistory(false).Count;
            // ReadImportInformation reports what the file holds, here one model and a materials
            // group. It returns null, with the reason in error, when it cannot read the file.
            ImportSimulationAndGlobalsInfo import = Storage.ReadImportInformation(file, out error);
            Assert.True(import != null, error);
            Assert.Equal(1, import.NumberOfSimulationModels);
            Assert.Contains(import, g => g.GlobalDataType == GlobalsDataEnum.Materials);
            Assert.True(Storage.ImportData(import, out error), error);
            // The imported copy is added beside the original save, so the listing grows by exactly
            // one.
            Assert.Equal(before + 1, Storage.GetHistory(false).Count);
            File.Delete(file);
        }

        /// <summary>
        /// Reading a Foreign object back through a binary formatter runs its OnDeserialized hook,
        /// which sets the static flag. The flag therefore shows whether any read created an
        /// instance.
        /// </summary>
        [Serializable]
        class Foreign
        {
            public static bool Created;
            [OnDeserialized] void Read(StreamingContext context) { Created = true; }
        }

        // An object of a type from outside the program, in an export file in place of the materials or in a saved
        // simulation's control objects, is refused: the import reports an error and neither read creates the object.
        [Fact]
        public void ForeignTypeInAnImportFileOrASaveIsNotCreated()
        {
            // BinaryFormatter writes each value as its own object, one after another. A Foreign
            // object follows the Materials tag where the library's data would be.
            string file = Path.GetTempFileName();
            using (FileStream fs = File.Create(file))
                foreach (object part in new object[] { "SyvoLia", 75, "3", 1, GlobalsDataEnum.Materials, new Foreign() })
                    new BinaryFormatter().Serialize(fs, part);
            string error;
            // The read must refuse the whole file, returning null with a non-empty error.
            Assert.Null(Storage.ReadImportInformation(file, out error));
            Assert.NotEqual("", error);
            File.Delete(file);

            Guid sectionID;
            History hist = Save(NewModel(out sectionID), "Foreign control object");
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, new Foreign());
            using (MySql.Data.MySqlClient.MySqlConnection conn = Db.Open(true))
            {
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(
                    "INSERT INTO ControlObjects (SaveID, ControllerData, Version) VALUES (@id, @data, 1)", conn);
                cmd.Parameters.AddWithValue("@id", hist.SaveID);
                // Each byte becomes the char with the same code, so the string holds one char per
                // serialized byte.
                cmd.Parameters.AddWithValue("@data", new string(ms.ToArray().Select(b => (char)b).ToArray()));
                cmd.ExecuteNonQuery();
            }
            object outArg;
            // Opening the save must still succeed. Created is never reset, so false here covers
            // both the import read and this open.
            Assert.True(Storage.OpenData(new StepCounter(), new object[] { hist }, out outArg, out error), error);
            Assert.False(Foreign.Created);
        }

        [Fact]
        public void BoulderDataIsStoredOnceWhenASimulationIsSavedAgain()
        {
            Guid sectionID;
            ModelDataHolder model = NewModel(out sectionID);
            // GlobalBoulder sits on the shared singleton, so it is set to null again below, before
            // the count.
            Storage.GlobalBoulder = new GlobalBoulderData { Enabled = true };
            Storage.GlobalBoulder.SetBoulderData(LocationEnum.Recipient, RockTypeEnum.Ore, new[] { 5, 30, 60 });
            History hist = Save(model, "Boulders");
            object outArg;
            string error;
            // The second save reuses the History from Save, so it writes to the same SaveID
            // without making a new simulation. Its boulder rows must not be stored a second time.
            Assert.True(Storage.SaveData(new StepCounter(), new object[] { model, hist, false, false }, out outArg, out error), error);
            Storage.GlobalBoulder = null;
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar(string.Format("SELECT COUNT(*) FROM GlobalBoulderData WHERE SaveID = {0}", hist.SaveID))));
        }

        // Saving the model's collector keeps the results' collector stored under the same save.
        [Fact]
        public void StatCollectorsOfModelAndResultsAreKeptApart()
        {
            Guid sectionID;
            ModelDataHolder model = NewModel(out sectionID);
            // The first save is made with no model collector.
            model.LoadingTransportStatInfo = null;
            History hist = Save(model, "Collectors");
            // A results' collector row, with OrderID 1 and interval 900, is written straight into
            // the table under the same save.
            Db.Execute(string.Format("INSERT INTO StatCollector (SaveID, OrderID, TimeInterval) VALUES ({0}, 1, 900)", hist.SaveID), true);
            model.LoadingTransportStatInfo = new LoadingTransportStatCollectorInfo { TimeBetweenMeasure = 600 };
            object outArg;
            string error;
            Assert.True(Storage.SaveData(new StepCounter(), new object[] { model, hist, false, false }, out outArg, out error), error);
            string sql = "SELECT TimeInterval FROM StatCollector WHERE SaveID = " + hist.SaveID + " AND OrderID = ";
            // After resaving with a collector of 600, OrderID 0 holds the model's 600 and OrderID
            // 1 still holds 900. The resave therefore rewrote only the model's row.
            Assert.Equal(new[] { 600, 900 }, new[] { Convert.ToInt32(Db.Scalar(sql + 0)), Convert.ToInt32(Db.Scalar(sql + 1)) });
        }

        [Fact]
        public void DatabaseSettingsAreSavedAndRead()
        {
            // The fixture pointed RegistryRoot at a test key, so the settings are written there
            // and read back.
            DataStorage.SaveDatabaseSettings(DataStorage.RegistryRoot, Db.Settings);
            DataStorage.DatabaseSettings read = DataStorage.LoadDatabaseSettings(DataStorage.RegistryRoot);
            Assert.Equal(DataStorage.DatabaseSettings.DatabaseTypeEnum.MySQL, read.DatabaseType);
            Assert.Equal(new[] { Db.Settings.Server, Db.Name, ScratchDatabase.User, ScratchDatabase.Password },
                new[] { read.Server, read.DataBase, read.User, read.Pwd });
        }

        [Fact]
        public void ConnectionErrorsAreReported()
        {
            string error;
            // Settings builds a new value on each read, so changing this copy leaves the fixture's
            // settings untouched.
            DataStorage.DatabaseSettings wrongServer = Db.Settings;
            // Names under the reserved .invalid domain never resolve, so the connection fails
            // before reaching any server.
            wrongServer.Server = "no-such-host.invalid";
            Assert.False(Storage.TestDatabaseConnection(wrongServer, out error));
            Assert.NotEqual("", error);

            DataStorage.DatabaseSettings wrongPassword = Db.Settings;
            wrongPassword.Pwd = "not the password";
            Assert.False(Storage.TestDatabaseConnection(wrongPassword, out error));
            Assert.NotEqual("", error);

            Assert.True(Storage.TestDatabaseConnection(Db.Settings, out error), error);
        }

        [Fact]
        public void UpdateFromAnUnreachableCentralDatabaseReportsIt()
        {
            DataStorage.DatabaseSettings central = Db.Settings;
            central.Server = "no-such-host.invalid";
            string error;
            Assert.False(Storage.UpdateFromCentralDB(GlobalsDataEnum.Vehicles, central, 0, out error));
            Assert.Contains("Could not connect to central database", error);
        }

        // Before the storage is initialized, an update from a central database refuses and merges no vehicle.
        [Fact]
        public void UpdateFromACentralDatabaseBeforeInitializationChangesNothing()
        {
            // The vehicle is stored in the database's vehicle library and then removed from the
            // in-memory list. A merge that did run would add it back and change the count.
            MineVehicle truck = DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Central truck", Guid.NewGuid());
            truck.VehicleCategory = 1;
            truck.ModifiedNotSaved = true;
            ModelDataHolder.DefinedVehicles.Add(truck);
            string error;
            Assert.True(Storage.SaveGlobal(GlobalsDataEnum.Vehicles, out error, null), error);
            ModelDataHolder.DefinedVehicles.Remove(truck);
            int before = ModelDataHolder.DefinedVehicles.Count;

            Storage.UnloadDatabase();
            // The scratch database itself is passed as the central one, so the refusal comes from
            // the unloaded storage and not from a failed connection.
            Assert.False(Storage.UpdateFromCentralDB(GlobalsDataEnum.Vehicles, Db.Settings, 0, out error));
            Assert.Contains("not initialized", error);
            Assert.Equal(before, ModelDataHolder.DefinedVehicles.Count);
        }

        // A first open that fails leaves the storage able to open its connection for the next job.
        [Fact]
        public void AFailedOpenLeavesTheConnectionUsable()
        {
            // OpenDatabaseConnection is private, so it is reached by reflection and given a
            // connection it cannot open.
            System.Reflection.MethodInfo open = typeof(DataStorage).GetMethod("OpenDatabaseConnection",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Port 1 on the database server refuses the open. The failure must come back as false,
            // since an exception would make Invoke throw.
            MySql.Data.MySqlClient.MySqlConnection refused = new MySql.Data.MySqlClient.MySqlConnection(
                string.Format("Server={0};Port=1;Uid={1};Pwd={2}", ScratchDatabase.Server, ScratchDatabase.User, ScratchDatabase.Password));
            Assert.False((bool)open.Invoke(Storage, new object[] { refused }));

            Guid sectionID;
            Save(NewModel(out sectionID), "After a failed open");
        }

        IEnumerable<string> TablesWithSaveID()
        {
            List<string> tables = new List<string>();
            using (MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(
                string.Format("Server={0};Uid={1};Pwd={2}", ScratchDatabase.Server, ScratchDatabase.User, ScratchDatabase.Password)))
            {
                conn.Open();
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(
                    "SELECT TABLE_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @db AND COLUMN_NAME = 'SaveID'", conn);
                cmd.Parameters.AddWithValue("@db", Db.Name);
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        tables.Add(reader.GetString(0));
            }
            // An empty list would let the removal check pass with nothing checked.
            Assert.NotEmpty(tables);
            return tables;
        }
    }

    /// <summary>
    /// The rules the jobs above rest on.
    /// </summary>
    public class StorageRulesTests
    {
        [Fact]
        public void HistoryAnswersToTheStorageNames()
        {
            // The constructor's first argument comes back as Simulation, and SavedOutput and
            // Output read the same flag. An empty save name must throw exactly Exception.
            History hist = new History(7, "Save", "Mine", "tester", DateTime.Today);
            hist.SavedOutput = true;
            Assert.True(hist.Output);
            Assert.Equal("tester", hist.UserName);
            Assert.Equal(7, hist.Simulation);
            Assert.Throws<Exception>(() => hist.Savename = "");
        }

        [Fact]
        public void GlobalsSpellingsNameOneLibrary()
        {
            Assert.Equal(GlobalsDataEnum.Materials, GlobalsDataEnum.eMaterialList);
            Assert.Equal(GlobalsDataEnum.ShiftSchedules, GlobalsDataEnum.SHIFT_SCHEDULE);
            Assert.NotEqual(GlobalsDataEnum.Vehicles, GlobalsDataEnum.Materials);
        }

        [Fact]
        public void EmptySettingsMeanTheDatabaseInUse()
        {
            Assert.Equal(DataStorage.DatabaseSettings.DatabaseTypeEnum.Default, DataStorage.DatabaseSettings.Empty.DatabaseType);
            Assert.Equal(DataStorage.DatabaseSettings.DatabaseTypeEnum.None, new DataStorage.DatabaseSettings().DatabaseType);
        }

        [Fact]
        public void MySqlProviderIsKnown()
        {
            Assert.NotNull(DatabaseFactory.CreateDatabase("MySql.Data.MySqlClient").CreateConnection());
        }

        [Fact]
        public void ImperialMineralGradeIsStoredInKilosPerTon()
        {
            GlobalSettings settings = new GlobalSettings();
            settings.Unit = GlobalSettings.UnitEnum.Imperial;
            // In imperial units, a mineral weight of 1.0 converts to 0.0343 kilos per ton to four
            // decimals, and converting back gives 1.0 to two decimals.
            Assert.Equal(0.0343, settings.Convert2MineralKilosPerTonFromMineralWeight(1.0), 4);
            Assert.Equal(1.0, settings.Convert2MineralWeightFromMineralKilosPerTon(settings.Convert2MineralKilosPerTonFromMineralWeight(1.0)), 2);
        }

        [Fact]
        public void OldMaterialInfosAreReadAsTheirOwnKinds()
        {
            // BindToTypeVersion1To2 maps each assembly and type name given to a current material
            // class.
            Assert.Equal(typeof(MaterialBoltInfo), DataStorage.Instance.BindToTypeVersion1To2("SimDataStorage", "SimDataStorage.GraphicBoltMaterialInfo"));
            Assert.Equal(typeof(MaterialCementInfo), DataStorage.Instance.BindToTypeVersion1To2("SimDataStorage", "SimDataStorage.GraphicCementMaterialInfo"));
            Assert.Equal(typeof(MaterialRodInfo), DataStorage.Instance.BindToTypeVersion1To2("SimDataStorage", "SimDataStorage.GraphicMaterialRodInfo"));
        }

        [Fact]
        public void ClonerBytesRoundTrip()
        {
            List<string> list = new List<string> { "a", "b" };
            Assert.Equal(list, (List<string>)Cloner.Deserialize(Cloner.Serialize(list)));
        }

        [Fact]
        public void CycleFiguresWithoutOldSharesEqualThemselves()
        {
            GrActivityCycleInformation aci = new GrActivityCycleInformation(null) { TotalProductionKilos = 1000 };
            Assert.True(aci.IsEqual(aci));
            // With a null constructor argument, IsEqual must hold for the same object and for
            // another with the same TotalProductionKilos.
            Assert.True(aci.IsEqual(new GrActivityCycleInformation(null) { TotalProductionKilos = 1000 }));
        }

        // An activity whose rows cannot be filled reports the failed save and leaves no row behind.
        [Fact]
        public void AFailedActivitySaveIsReportedAndLeavesNoRow()
        {
            System.Data.DataSet dataSet = new System.Data.DataSet();
            System.Data.DataTable activities = dataSet.Tables.Add("Activities");
            System.Data.DataColumn id = activities.Columns.Add("ID", typeof(int));
            id.AutoIncrement = true;
            // A seed and step of -1 number new rows -1, -2 and so on.
            id.AutoIncrementSeed = -1;
            id.AutoIncrementStep = -1;
            activities.Columns.Add("CycleID", typeof(int));
            // ThrowsAny accepts any exception type, and the table must stay empty afterwards, so
            // no partial row may remain.
            Assert.ThrowsAny<Exception>(() => new GraphicActivity().SaveToDatabase(null, dataSet, null, -1, -1, false));
            Assert.Equal(0, activities.Rows.Count);
        }

        // A material list written and read as owned data gives its drill materials back as drill materials.
        [Fact]
        public void DrillMaterialsInAMaterialListComeBackAsDrillMaterials()
        {
            GraphicMaterialList list = new GraphicMaterialList();
            list.Add(new GraphicDrillMaterialInfo(0, Guid.NewGuid(), GraphicMaterialInfo.MaterialType.Bit) { Diameter = 45 });
            list.Add(new GraphicMaterialInfo(0, Guid.NewGuid(), GraphicMaterialInfo.MaterialType.Bolt));
            Framework.Serialization.SerializationWriter writer = new Framework.Serialization.SerializationWriter();
            list.SerializeOwnedData(writer, null);
            GraphicMaterialList read = new GraphicMaterialList();
            read.DeserializeOwnedData(new Framework.Serialization.SerializationReader(writer.ToArray()), null);
            // IsType matches the exact type. The first item must come back as a drill material
            // with its diameter of 45, and the second as the plain base type, not a subclass.
            Assert.Equal(45, Assert.IsType<GraphicDrillMaterialInfo>(read[0]).Diameter);
            Assert.IsType<GraphicMaterialInfo>(read[1]);
        }
    }
}
