using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.C1Excel;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class GuidesTests : IDisposable
    {
        private ScratchDatabase db = new ScratchDatabase();
        private readonly MainForm main = MainWindow.Create();
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            main.Dispose();
            db.Dispose();
            File.Delete(file);
        }

        /// <summary>
        /// Runs the job, which opens a modal dialog, while two timers answer as a user would: one acts once on the first
        /// visible form the match picks, the other closes the message boxes (and the program's MessageDialog) and keeps their texts (two timers: under
        /// Mono a timer does not tick again while its own tick runs). A failure of the act closes the dialog and is
        /// thrown after the job.
        /// </summary>
        internal static List<string> Answering(Action job, Func<Form, bool> match, Action<Form> act)
        {
            List<string> messages = new List<string>();
            Exception failure = null;
            using (Timer closer = new Timer { Interval = 100 })
            using (Timer actor = new Timer { Interval = 100 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") || f is MessageDialog).ToList())
                    {
                        messages.Add(box is MessageDialog ? box.Controls.Find("labelText", true)[0].Text : (string)MainWindow.Get(box, "msgbox_text"));
                        box.Close();
                    }
                };
                actor.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                    if (dialog == null)
                        return;
                    actor.Stop();
                    try
                    {
                        act(dialog);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        dialog.Close();
                    }
                };
                closer.Start();
                actor.Start();
                job();
            }
            if (failure != null)
                throw new InvalidOperationException("Answering the dialog failed", failure);
            return messages;
        }

        /// <summary>
        /// Opens the guide with its ribbon button and walks the format's steps: each step is filled, then Next/Finish
        /// is pressed. Without a licence key the guide lists no format, so the format is added as the button adds it
        /// under a licence (with the window's step handlers). Gives back the texts of the message boxes shown.
        /// </summary>
        private List<string> Guide(string button, string format, string createStep, string performStep, params Action<Control>[] steps)
        {
            return Answering(() => MainWindow.Call(main, button, null, EventArgs.Empty), f => f.Text.EndsWith(" guide"), guide =>
            {
                ImportWizardControl wizard = guide.Controls.OfType<ImportWizardControl>().Single();
                wizard.AddImportFormat(new ImportExportFormat(format, "", (byte)ImportExportFormat.ComplexityEnum.Intermediate,
                    (byte)ImportExportFormat.PopularityEnum.Many, new List<int>(),
                    (CreateStepControlDelegate)Delegate.CreateDelegate(typeof(CreateStepControlDelegate), main, createStep),
                    (PerformStepDelegate)Delegate.CreateDelegate(typeof(PerformStepDelegate), main, performStep)));
                Button next = wizard.Controls.OfType<Button>().First(b => b.Text == "Next >");
                next.PerformClick();
                foreach (Action<Control> fill in steps)
                {
                    Application.DoEvents();
                    fill(wizard.Controls.OfType<Panel>().Single().Controls[0]);
                    next.PerformClick();
                }
                guide.Close();
            });
        }

        // Vehicles, face profiles and shift schedules exported as global data (no simulation) and imported through
        // the import guide into another database arrive there; a file that does not exist is reported by the step.
        [Fact]
        public void GlobalDataIsExportedAndImportedIntoAnotherDatabase()
        {
            ModelDataHolder.DefinedVehicles.Add(DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Export truck", Guid.NewGuid()));
            ModelDataHolder.DefinedFaceProfiles.Add(new FaceProfile(Guid.NewGuid()) { Name = "Export face" });
            ModelDataHolder.DefinedShiftSchedules.Add(new Shift(ShiftTypeEnum.Adjusted, Guid.NewGuid()) { Name = "Export shift", ExtraWorkerTime = 1800 });
            GlobalsDataEnum[] chosen = { GlobalsDataEnum.Vehicles, GlobalsDataEnum.FaceProfiles, GlobalsDataEnum.ShiftSchedules };
            List<string> messages = Guide("ribbonButtonExport_Click", "Export simulations and global data", "CreateExportStepGui", "PerformExport", step =>
            {
                step.Controls.Find("textBoxExportFile", true)[0].Text = file;
                foreach (CheckBox box in step.Controls.OfType<FlowLayoutPanel>().Single().Controls)
                    box.Checked = chosen.Contains((GlobalsDataEnum)box.Tag);
            });
            Assert.Equal(new[] { "Done." }, messages);

            db.Dispose();
            db = new ScratchDatabase();
            ModelDataHolder.DefinedShiftSchedules = new ShiftList();
            Assert.DoesNotContain(ModelDataHolder.DefinedVehicles.Cast<MineVehicle>(), v => v.Name == "Export truck");
            messages = Guide("ribbonButtonImport_Click", "Import simulations and global data", "CreateImportStepGui", "PerformImport",
                step => step.Controls.Find("textBoxImportFile", true)[0].Text = file + ".missing");
            Assert.Equal(new[] { "The supplied file does not exist!" }, messages);
            messages = Guide("ribbonButtonImport_Click", "Import simulations and global data", "CreateImportStepGui", "PerformImport",
                step => step.Controls.Find("textBoxImportFile", true)[0].Text = file, step => { });
            Assert.Equal(new[] { "Done." }, messages);
            // Shift schedules are kept with the models (not global data in the database): the shift schedules screen lists
            // the imported one by its name with its extra worker time; vehicles and face profiles are read back from the
            // other database.
            MainWindow.Call(main, "ribbonButtonShiftSchedules_Click", null, EventArgs.Empty);
            Control shifts = ((SimulationModelInfo)MainWindow.Get(main, "CurrentModel")).SubScreensForSimulation.OfType<ShiftScheduleForm>().Single();
            ListBox list = (ListBox)shifts.Controls.Find("listBoxShiftSchedules", true)[0];
            list.SelectedIndex = list.FindStringExact("Export shift");
            Assert.Equal("Export shift", list.Text);
            Assert.Equal("00:30", shifts.Controls.Find("textBoxExtraWorkerTime", true)[0].Text);
            ModelDataHolder.DefinedVehicles = new VehicleList();
            ModelDataHolder.DefinedFaceProfiles = new FaceProfileList();
            string error;
            Assert.True(DataStorage.Instance.SetDatabase((DataStorage.DatabaseSettings)MainWindow.Get(DataStorage.Instance, "DBSettings"), true, out error), error);
            Assert.Contains(ModelDataHolder.DefinedVehicles.Cast<MineVehicle>(), v => v.Name == "Export truck");
            Assert.Contains(ModelDataHolder.DefinedFaceProfiles.Cast<FaceProfile>(), f => f.Name == "Export face");
        }

        // The import guide closed with Cancel over a model with drifts, before and after its planning screen was first
        // shown: the planning screen's Planning page lists each drift once.
        [Fact]
        public void ImportGuideClosedOverAModelWithDrifts()
        {
            MainWindow.Call(main, "AddSimulationModel", SimulationTests.HaulingModel());
            Forms.PlanningForm planning = ((SimulationModelInfo)MainWindow.Get(main, "CurrentModel")).SubScreensForSimulation.OfType<Forms.PlanningForm>().Single();
            for (int i = 0; i < 2; i++)
            {
                Assert.Empty(Answering(() => MainWindow.Call(main, "ribbonButtonImport_Click", null, EventArgs.Empty), f => f.Text.EndsWith(" guide"),
                    guide => guide.Controls.OfType<ImportWizardControl>().Single().Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick()));
                ((TabControl)planning.Parent.Parent).SelectedTab = (TabPage)planning.Parent;
                ((TabControl)planning.Controls.Find("tabControlDesignMode", true)[0]).SelectedIndex = 1;
                Application.DoEvents();
                C1.Win.C1FlexGrid.C1FlexGrid sections = (C1.Win.C1FlexGrid.C1FlexGrid)planning.Controls.Find("netFlexGridSections", true)[0];
                Assert.Equal(new[] { "drift 0 (0)", "drift 1 (0)" }, Enumerable.Range(0, sections.Rows.Count).Select(r => sections.GetDataDisplay(r, 0)).Where(t => t.StartsWith("drift")));
            }
        }

        // "Export inputs" writes a sheet for each data type chosen in its step: the model's general settings and its
        // vehicles, a row each; with nothing chosen it writes nothing and says so.
        [Fact]
        public void InputsAreExportedASheetPerChosenDataType()
        {
            ModelDataHolder model = ((SimulationModelInfo)MainWindow.Get(main, "CurrentModel")).ModelData;
            model.Vehicles.Add(DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Loader, "Loader 1", Guid.NewGuid()));
            model.Vehicles.Add(DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Truck 1", Guid.NewGuid()));
            string book = file + ".xlsx";
            List<string> messages = Guide("ribbonButtonExport_Click", "Export inputs", "CreateExportStepGui", "PerformExport",
                step => step.Controls.Find("textBoxExportFile", true)[0].Text = book);
            Assert.Equal(new[] { "No data to export is chosen!" }, messages);
            Assert.False(File.Exists(book));

            messages = Guide("ribbonButtonExport_Click", "Export inputs", "CreateExportStepGui", "PerformExport", step =>
            {
                step.Controls.Find("textBoxExportFile", true)[0].Text = book;
                // Clicked as a user clicks them (the step keeps the data types its boxes' clicks choose).
                foreach (CheckBox box in step.Controls.OfType<CheckBox>())
                    typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
            });
            Assert.Equal(new[] { "Done." }, messages);
            C1XLBook written = new C1XLBook();
            written.Load(book);
            File.Delete(book);
            XLSheet settings = written.Sheets["GlobalData"];
            int start = Column(settings, "SimStartDate");
            Assert.Equal(model.Settings.SimStartDate, DateTime.FromOADate(Convert.ToDouble(settings[1, start].Value)));
            XLSheet vehicles = written.Sheets["VehicleData"];
            int name = Column(vehicles, "Name");
            Assert.Equal(new[] { "Loader 1", "Truck 1" }, new[] { vehicles[1, name].Text, vehicles[2, name].Text });
        }

        // The save dialog (Save as) and the file properties dialog report an empty name through the program's message
        // box and stay open.
        [Fact]
        public void SaveAndPropertiesDialogsReportAnEmptyName()
        {
            foreach (string button in new[] { "ribbonButtonSaveAs_Click", "ribbonButtonProperties_Click" })
            {
                List<string> messages = Answering(() => MainWindow.Call(main, button, null, EventArgs.Empty), f => f is FileDialog, f =>
                {
                    FileDialog dialog = (FileDialog)f;
                    dialog.Controls.Find("textBoxName", true)[0].Text = "";
                    dialog.OK.PerformClick();
                    Application.DoEvents();
                    Assert.True(dialog.Visible, button);
                    dialog.Cancel.PerformClick();
                });
                Assert.Equal(new[] { MainForm.rm.GetString("Dialog_labelName_Text") + " must be entered!\n" }, messages);
            }
        }

        private static int Column(XLSheet sheet, string caption)
        {
            return Enumerable.Range(0, sheet.Columns.Count).Single(c => sheet[0, c].Text == caption);
        }
    }
}
