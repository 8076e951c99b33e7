/*
 * Tests a work-management plug-in against a local IMO server and a headless optimizer service. A
 * class fixture hosts the optimizer once for the whole class, while each test instance starts its
 * own server, loads two equipment names into it and builds a model holding vehicles of the same
 * names. TestHost acts as the program's settings store, and TestSimulator and TestLocation give
 * the plug-in a clock the test sets and a single face. Most plug-in tests call Start, then Pair,
 * then SetSimulationModel and InitializeLocation before asking for work, and read a task's state
 * back through the server's details URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using C1.Win.C1Ribbon;
using IMOService;
using Newtonsoft.Json;
using SyvoLia.Baseclasses;
using SyvoLia.WorkManagement;
using Xunit;

namespace IMOService.Tests
{
    /// <summary>
    /// The headless optimizer stand-in on the port the plug-in names (8730), for all tests.
    /// </summary>
    public class OptimizerHost : IDisposable
    {
        /// <summary>
        /// Opened when xUnit builds the fixture, so the service is listening before the first test
        /// of the class runs.
        /// </summary>
        private ServiceHost host = new Dravevio.Imo.Client.HeadlessOptimizer.OptimizerService("http://127.0.0.1").Open("127.0.0.1");

        public void Dispose()
        {
            // Abort rather than Close, so tearing down does not wait on open channels.
            host.Abort();
        }
    }

    public class TestHost : IWorkManagerHost
    {
        /// <summary>
        /// Keyed by "moduleId/settingId"; public so a test can see what the plug-in stored, and
        /// shared across plug-ins made with the same host.
        /// </summary>
        public Dictionary<string, byte[]> Saved = new Dictionary<string, byte[]>();

        public void SaveSettings(string moduleId, string settingId, byte[] data)
        {
            Saved[moduleId + "/" + settingId] = data;
        }

        public byte[] ReadSettings(string moduleId, string settingId)
        {
            byte[] data;
            // Null when nothing was saved under that key, as for a first plug-in.
            return Saved.TryGetValue(moduleId + "/" + settingId, out data) ? data : null;
        }
    }

    public class TestSimulator : ISimulator
    {
        /// <summary>
        /// A clock the test moves by hand; the plug-in reads it through CurrentSimulationDate.
        /// </summary>
        public DateTime Now = new DateTime(2024, 3, 1, 6, 0, 0);
        public List<ISimulationLocationForPlugin> Locations = new List<ISimulationLocationForPlugin>();
        /// <summary>
        /// Counts CheckDispatchedTasksFromPlugin calls; time events are ignored, so only these
        /// calls are seen.
        /// </summary>
        public int DispatchChecks;

        public DateTime CurrentSimulationDate { get { return Now; } }
        public void AddTimeEvent(Guid callerId, uint identifyer, object userData, TimeEventCallbackDelegate callback, double timeToWait) { }
        public void RemoveTimeEvent(Guid callerId, uint identifyer) { }
        public void CheckDispatchedTasksFromPlugin() { DispatchChecks++; }
        /// <summary>
        /// Null for an id not added to Locations.
        /// </summary>
        public ISimulationLocationForPlugin GetLocation(Guid locId) { return Locations.FirstOrDefault(o => o.ID == locId); }
    }

    /// <summary>
    /// A face with a one-activity cycle named as the IMO production rule.
    /// </summary>
    public class TestLocation : ISimulationLocationForPlugin
    {
        /// <summary>
        /// A new id per instance, so two faces never share one.
        /// </summary>
        public Guid ID { get; } = Guid.NewGuid();
        public string LocationName { get; set; }
        /// <summary>
        /// The one activity is named "Drilling", matching the rule a test posts to the server.
        /// </summary>
        public ActivityCycleInfoForPlugin GetActivityCycleInfo(int startRound, int rounds) { return new ActivityCycleInfoForPlugin("Drilling", 1); }
        public ActivityInfoForPlugin GetCurrentActivityInfo() { return new ActivityInfoForPlugin(ID, 0, 0); }
        public string GetActivityName(ActivityInfoForPlugin ai) { return "Drilling"; }
    }

    public class WorkManagementTests : IClassFixture<OptimizerHost>, IDisposable
    {
        private const string Tasks = "http://127.0.0.1/imo/api/OperatorStation/tasks/";
        /// <summary>
        /// Port 80, where the Tasks URL points; xUnit makes a new class instance per test, so each
        /// test gets a fresh server and model.
        /// </summary>
        private IMOServer.Server server = new IMOServer.Server(80);
        private WorkManagement plugin;
        private ModelDataHolder model = new ModelDataHolder();
        private MineVehicle drill = new DrillrigVehicle(false, Guid.NewGuid()) { Name = "Drill 1", Type = MineVehicle.VehicleTypeEnum.Drillrig };
        private MineVehicle truck = new TruckVehicle(false, Guid.NewGuid()) { Name = "Truck 7", Type = MineVehicle.VehicleTypeEnum.Truck };
        private TestHost host = new TestHost();

        public WorkManagementTests()
        {
            model.Vehicles.Add(drill);
            model.Vehicles.Add(truck);
            server.Start();
            // The server's equipment list, in the order that gives Drill 1 IMO id 1 and Truck 7 id
            // 2.
            Call(Tasks + "enumerateequipment", "[{\"Name\":\"Drill 1\"},{\"Name\":\"Truck 7\"}]");
        }

        public void Dispose()
        {
            // Null in tests that never call Start.
            if (plugin != null)
                plugin.Close();
            server.Stop();
        }

        /// <summary>
        /// The plug-in's own settings (Form1 sets them in the program).
        /// </summary>
        private static WorkManagement.UserSettings Settings(WorkManagement wm)
        {
            // Reads the private "settings" field by reflection; a rename of that field makes this
            // throw.
            return (WorkManagement.UserSettings)typeof(WorkManagement).GetField("settings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wm);
        }

        private static string Call(string url, string body)
        {
            // A null body means a GET; otherwise the body goes up with UploadString's default
            // POST.
            using (WebClient client = new WebClient())
                return body == null ? client.DownloadString(url) : client.UploadString(url, body);
        }

        /// <summary>
        /// Starts a plug-in as the main window does and waits until it reaches the server.
        /// </summary>
        private WorkManagement Start()
        {
            plugin = new WorkManagement();
            // A fresh temp file per plug-in, so event logs of different tests do not mix.
            Settings(plugin).EventFile = Path.GetTempFileName();
            Settings(plugin).DelayAfterEachStartOrFinishTaskCall = 0;
            plugin.InitializePlugin(host, model);
            // Polls up to 100 times at 50 ms, about 5 s, for the connection.
            for (int i = 0; i < 100 && plugin.CommunicationState != CommunicationStateEnum.Connected; i++)
                Thread.Sleep(50);
            Assert.Equal(CommunicationStateEnum.Connected, plugin.CommunicationState);
            return plugin;
        }

        /// <summary>
        /// Pairs the fetched IMO equipment with the vehicles of the same name, as the Match Vehicle form does.
        /// </summary>
        private List<LinkInfo> Pair(WorkManagement wm)
        {
            List<LinkInfo> links;
            Assert.Equal(WorkManagement.DataStateEnum.Ok, wm.GetVehicleLinks(out links));
            foreach (LinkInfo li in links)
                li.SyvoLiaID = model.Vehicles.Cast<MineVehicle>().First(o => o.Name == li.ImoName).ID;
            return links;
        }

        [Fact]
        public void LoaderRuleFindsThePluginAndItsRibbonGroup()
        {
            // The rule of MainForm.LoadWorkManagerPlugins: public, non-abstract IWorkManager types with a parameterless constructor in the dlls of a folder.
            string folder = Path.GetDirectoryName(new Uri(typeof(WorkManagementTests).Assembly.CodeBase).LocalPath);
            List<Type> found = new List<Type>();
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try { types = Assembly.LoadFrom(file).GetExportedTypes(); }
                catch (Exception) { continue; }
                // Interfaces are abstract, so only concrete classes pass; files that fail to load
                // are skipped above.
                found.AddRange(types.Where(t => !t.IsAbstract && typeof(IWorkManager).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null));
            }
            Assert.Equal(new[] { "IMOService.WorkManagement" }, found.Select(t => t.FullName));

            // Made without InitializePlugin, so its state below is still None.
            IWorkManager wm = (IWorkManager)Activator.CreateInstance(found[0]);
            RibbonGroup group = (RibbonGroup)((WorkManagement)wm).GetRibbonGroup();
            Assert.Equal(new[] { "Settings", "Match Vehicle" }, group.Items.Cast<RibbonItem>().Select(o => o.Text));
            Assert.Equal(CommunicationStateEnum.None, wm.CommunicationState);
        }

        [Fact]
        public void EquipmentIsFetchedAndPairedWithTheModelsVehicles()
        {
            WorkManagement wm = Start();
            string error;
            // Unpaired equipment does not verify.
            Assert.False(wm.Verify(out error));

            List<LinkInfo> links = Pair(wm);
            Assert.Equal(new[] { "Drill 1", "Truck 7" }, links.Select(o => o.ImoName));
            // IMO ids follow the server's enumeration order.
            Assert.Equal(new[] { 1, 2 }, links.Select(o => o.ImoID));
            Assert.True(wm.Verify(out error), error);

            // The pairing is kept by the host and read back by the next plug-in.
            wm.Dirty = true;
            wm.Close();
            WorkManagement next = new WorkManagement();
            next.InitializePlugin(host, model);
            Assert.True(next.Verify(out error), error);
            next.Close();

            // With the truck inactive, the list without its link still verifies.
            truck.IsActive = false;
            links.RemoveAt(1);
            Assert.True(wm.Verify(out error), error);
        }

        [Fact]
        public void PluginDispatchesWorkToAVehicleAndReportsProgress()
        {
            // Tells the server that a Drilling task takes 3600 s and uses only Drill 1.
            Call("http://127.0.0.1/imo/api/TestOrchestrator/rule/Drilling", "[{\"Name\":\"Drilling\",\"Duration\":3600,\"Equipment\":[\"Drill 1\"]}]");
            WorkManagement wm = Start();
            Pair(wm);
            TestSimulator sim = new TestSimulator();
            TestLocation face = new TestLocation { LocationName = "Face1" };
            sim.Locations.Add(face);

            Assert.True(wm.SetSimulationModel(sim, sim.Now));
            wm.InitializeLocation(face, null);
            // The truck gets no work, since the rule names Drill 1 only.
            Assert.Null(wm.GetWorkLocationForVehicle(truck.ID));
            AssignedWorkInformation work = wm.GetWorkLocationForVehicle(drill.ID);

            Assert.NotNull(work);
            Assert.Equal(face.ID, work.WorkLocationID);
            DateTime[] planned = wm.GetPlannedDates(work);
            // The start is allowed 5 s of slack from the simulated clock.
            Assert.Equal(sim.Now, planned[0], TimeSpan.FromSeconds(5));
            Assert.Equal(3600, (planned[1] - planned[0]).TotalSeconds);
            string details = Tasks + "direct/details/" + work.AssignmentID;
            Assert.Equal("Dispatched", JsonConvert.DeserializeAnonymousType(Call(details, null), new { StatusDisplay = "" }).StatusDisplay);

            wm.StartTask(drill.ID, face);
            sim.Now = sim.Now.AddMinutes(50);
            // 600 s of additional work after 50 minutes: done 3000 of 3600 + 600 = 4200 s, about
            // 0.714, and the planned end moves 600 s later.
            wm.UpdateProgress(drill.ID, work, 600, AdditionalTimeTypeEnum.ReportAdditionalWorkTime, null);
            var task = JsonConvert.DeserializeAnonymousType(Call(details, null), new { StatusDisplay = "", PercentDone = 0m, EstimatedEnd = DateTime.MinValue, EquipmentId = 0 });
            Assert.Equal("Running", task.StatusDisplay);
            Assert.Equal(1, task.EquipmentId);
            Assert.Equal(3000.0 / 4200, (double)task.PercentDone, 3);
            Assert.Equal(planned[1].AddSeconds(600), task.EstimatedEnd);
            // The progress report triggers exactly one dispatch check.
            Assert.Equal(1, sim.DispatchChecks);

            sim.Now = task.EstimatedEnd;
            // False here, and the server then shows the task Finished and the vehicle has no work
            // left.
            Assert.False(wm.FinishTask(drill.ID, face));
            Assert.Equal("Finished", JsonConvert.DeserializeAnonymousType(Call(details, null), new { StatusDisplay = "" }).StatusDisplay);
            Assert.Null(wm.GetWorkInformationForVehicle(drill.ID));
        }

        [Fact]
        public void TaskOfAVehicleWithoutALinkStartsAndFinishes()
        {
            // No Pair, so the drill has no IMO link; both calls must still complete without
            // throwing.
            WorkManagement wm = Start();
            TestSimulator sim = new TestSimulator();
            TestLocation face = new TestLocation { LocationName = "Face1" };
            sim.Locations.Add(face);

            Assert.True(wm.SetSimulationModel(sim, sim.Now));
            wm.InitializeLocation(face, null);
            wm.StartTask(drill.ID, face);
            Assert.False(wm.FinishTask(drill.ID, face));
        }

        [Fact]
        public void OptimizerSchedulingCycleCompletes()
        {
            // A GET that has the server raise one Bolting request at Face2 for the optimizer to
            // schedule.
            Call("http://127.0.0.1/imo/api/TestOrchestrator/CreateRequest/Face2/Bolting/1", null);
            OptimizerClient client = new OptimizerClient("127.0.0.1", false, "", "");
            try
            {
                string error;
                Assert.True(client.Schedule(out error), error);
                Assert.Equal(HeadlessOptimizerWs.SchedulingResult.Success, OptimizerWcfServiceCallback.LastStatus.Status);
            }
            finally
            {
                // In finally, so the client's processing stops even when an assertion fails.
                client.StopProcessing();
            }
        }

        [Fact]
        public void ServerErrorIsReportedThroughServerErrorCallback()
        {
            WorkManagement wm = Start();
            Pair(wm);
            // Without this flag the test would not expect the error to reach the callback.
            Settings(wm).ShowMessageAfterServerError = true;
            List<string> errors = new List<string>();
            ManualResetEvent reported = new ManualResetEvent(false);
            wm.ServerErrorCallback = m => { lock (errors) errors.Add(m); reported.Set(); };
            TestSimulator sim = new TestSimulator();
            wm.SetSimulationModel(sim, sim.Now);
            // Stopped after SetSimulationModel, so the first server call InitializeLocation makes
            // is the one that fails.
            server.Stop();

            // Runs on a background thread so the test waits only for the first report, up to 10 s,
            // and the retries the message announces cannot keep the process alive.
            new Thread(() => wm.InitializeLocation(new TestLocation { LocationName = "Face3" }, null)) { IsBackground = true }.Start();
            Assert.True(reported.WaitOne(10000));
            lock (errors)
                Assert.StartsWith("Error when calling URL http://127.0.0.1/imo/api/time/get\nAnother try will be made in 20 seconds. Trials left:2", errors[0]);
        }
    }
}
