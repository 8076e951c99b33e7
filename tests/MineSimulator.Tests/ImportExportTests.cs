using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MineSimulator.Export;
using SimBasics;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class ImportExportTests : IDisposable
    {
        private readonly ScratchDatabase db = new ScratchDatabase();
        private readonly List<string> messages = new List<string>();

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Hosts the guide as the ribbon's Import/Export buttons do, chooses the format and walks its steps: each step
        /// is filled, then Next/Finish is pressed. The message boxes the guide shows are closed and their captions kept.
        /// </summary>
        private void Walk(ImportWizardControl wizard, ImportExportFormat format, params Action<Control>[] steps)
        {
            using (Form parentForm = new Form())
            using (Timer closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        messages.Add(box.Text);
                        box.Close();
                    }
                };
                closer.Start();
                parentForm.Controls.Add(wizard);
                wizard.AddImportFormat(format);
                parentForm.Show();
                Button next = wizard.Controls.OfType<Button>().First(b => b.Text == "Next >");
                next.PerformClick();
                foreach (Action<Control> fill in steps)
                {
                    Application.DoEvents();
                    fill(wizard.Controls.OfType<Panel>().Single().Controls[0]);
                    next.PerformClick();
                }
            }
        }

        // A saved simulation exported through the export guide and imported through the import guide, with the
        // formats and steps MainForm gives them: the imported copy has its vehicles, drifts and locations.
        [Fact]
        public void ExportedSimulationIsImportedAgain()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            modelInfo.SaveInfo = new History(-1, "Haulage", "Mine", "tester", DateTime.Today);
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { modelInfo.ModelData, modelInfo.SaveInfo, false, false }, out outArg, out error), error);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sef");

            Walk(new ExportWizardControl(), new ImportExportFormat("Export simulations and global data", "", (byte)ImportExportFormat.ComplexityEnum.Intermediate,
                (byte)ImportExportFormat.PopularityEnum.Many, new List<int>(),
                (format, step) => step > 0 ? null : new ExportSimulationsAndGlobalsStep1Control(DataStorage.Instance.GetHistory(false)),
                (ImportExportDataHolder info, ImportExportFormat format, int step, out string e) => DataStorage.Instance.ExportSyvoLiaExportFile(
                    (SimulationsAndGlobalsInfo)info.UserData, modelInfo.ModelData, modelInfo.SaveInfo, info.FileName, (total, s, text) => { }, out e)),
                step1 =>
                {
                    step1.Controls.Find("textBoxExportFile", true)[0].Text = file;
                    ((RadioButton)step1.Controls.Find("radioButtonCurrentSimulation", true)[0]).Checked = true;
                });
            Assert.True(File.Exists(file), string.Join("; ", messages));

            Walk(new ImportWizardControl(), new ImportExportFormat("Import simulations and global data", "", (byte)ImportExportFormat.ComplexityEnum.Intermediate,
                (byte)ImportExportFormat.PopularityEnum.Many, new List<int>(),
                (format, step) => step == 0 ? new ImportSimulationsAndGlobalsStep1Control() : step == 1 ? (IImportExportStep)new ImportSimulationsAndGlobalsStep2Control(DataStorage.Instance.GetHistory(false)) : null,
                (ImportExportDataHolder info, ImportExportFormat format, int step, out string e) =>
                {
                    if (step > 0)
                        return DataStorage.Instance.ImportData((ImportSimulationAndGlobalsInfo)info.UserData, out e);
                    info.UserData = DataStorage.Instance.ReadImportInformation(info.FileName, out e);
                    return info.UserData != null && string.IsNullOrEmpty(e);
                }),
                step1 => step1.Controls.Find("textBoxImportFile", true)[0].Text = file, step2 => { });
            File.Delete(file);
            History imported = DataStorage.Instance.GetHistory(false).Single(h => h.SaveID != modelInfo.SaveInfo.SaveID);
            Assert.True(DataStorage.Instance.OpenData(db, new object[] { imported }, out outArg, out error), error);
            ModelDataHolder model = (ModelDataHolder)outArg;
            Assert.Equal(modelInfo.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name), model.Vehicles.Cast<MineVehicle>().Select(v => v.Name));
            Assert.Equal(new[] { "drift 0 500", "drift 1 500" }, model.Layout.Sections.Select(s => s.Name + " " + s.GetLength()).OrderBy(n => n));
            Assert.Equal(new[] { "dump", "hp", "load" }, model.Layout.Locations.Select(l => l.Name).OrderBy(n => n));
        }
    }
}
