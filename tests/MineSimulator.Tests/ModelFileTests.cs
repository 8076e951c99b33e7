/*
 * Checks that a model saved through the save dialog and the storage layer comes back whole when
 * opened again through the open dialog. Each test gets its own scratch database, which Dispose
 * releases. Choose drives a real FileDialog, and the History entries it returns are what SaveData
 * and OpenData take. The test first changes a drift and a vehicle away from the haulage model's
 * values, so the reopened model can be compared with them field by field. It then builds the
 * opened model's screens on a host form and disposes of them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MineSimulator.Forms;
using SimBasics;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class ModelFileTests : IDisposable
    {
        private readonly ScratchDatabase db = new ScratchDatabase();

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Shows the file dialog as SaveDataAs/LoadDialog do, lets it be filled, presses OK and gives back what it chose.
        /// </summary>
        private static History[] Choose(FileDialog.DialogEnum type, History present, Action<FileDialog> fill)
        {
            // The dialog lists the histories stored in DataStorage, and its fourth argument is
            // true only when the type is Save.
            using (FileDialog dialog = new FileDialog(DataStorage.Instance.GetHistory(false), type, present, type == FileDialog.DialogEnum.Save, false))
            {
                dialog.Show();
                // Lets the shown dialog handle its pending window messages before fill changes its
                // controls.
                Application.DoEvents();
                fill(dialog);
                dialog.OK.PerformClick();
                // If OK does not close the dialog with OK, the test fails here rather than on an
                // empty or stale SaveInfoList.
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                return dialog.SaveInfoList.ToArray();
            }
        }

        // Saved as SaveData/StoreModel save a new model, opened as LoadDialog opens it: the opened
        // model has what was saved, a development drift its cycle and the settings of its Development
        // and Shotcrete pages too (they were lost), a vehicle the consumables of its Special page (lost).
        [Fact]
        public void SavedModelIsOpenedWithItsVehiclesAndLayout()
        {
            SimulationModelInfo modelInfo = SimulationTests.HaulingModel();
            SectionData drift = modelInfo.ModelData.Layout.Sections.Single(s => s.Name == "drift 1");
            drift.DevelopmentSection = true;
            drift.ActivityCycle = new ActivityCycle(Guid.Empty);
            drift.ActivityCycle.AddActivity(new Activity(ActivityTypeEnum.Drilling));
            drift.Area = 2;
            drift.MaxDrillLength = 2;
            DistributionInfo delay = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
            // 72 * 3600 = 259 200, which the reopened drift's start delay must hold as the double
            // 259 200.
            delay.ValueList[0] = 72 * 3600;
            drift.StartDelay = new DistributionInfoList(false);
            drift.StartDelay.AddToList(delay);
            drift.ActivityPrecheckConfiguration = Guid.NewGuid();
            drift.CementData = new[] { new CementInfo(Guid.NewGuid(), 1d) { Chans2Use = 100, LitresPerMeter = 100 } };
            MineVehicle loader = modelInfo.ModelData.Vehicles.Cast<MineVehicle>().First();
            loader.Consumables = new ConsumablesValues { ElectricityConsumptionPerWorkHour = 10 };
            History saveInfo = Choose(FileDialog.DialogEnum.Save, modelInfo.SaveInfo, d => d.Controls.Find("textBoxName", true)[0].Text = "Haulage")[0];
            // A model that has never been stored gets a history whose SaveID is -1.
            Assert.Equal(-1, saveInfo.SaveID);
            object outArg;
            string error;
            Assert.True(DataStorage.Instance.SaveData(db, new object[] { modelInfo.ModelData, saveInfo, false, false }, out outArg, out error), error);

            // An empty fill keeps the dialog's own selection, which must be the "Haulage" entry
            // just saved.
            History open = Choose(FileDialog.DialogEnum.Open, modelInfo.SaveInfo, d => { })[0];
            Assert.Equal("Haulage", open.Savename);
            Assert.True(DataStorage.Instance.OpenData(db, new object[] { open }, out outArg, out error), error);
            SimulationModelInfo opened = new SimulationModelInfo((ModelDataHolder)outArg, open.Savename);
            // Both name lists are sorted, so the order the storage returns vehicles in cannot fail
            // the test.
            Assert.Equal(modelInfo.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name).OrderBy(n => n), opened.ModelData.Vehicles.Cast<MineVehicle>().Select(v => v.Name).OrderBy(n => n));
            Assert.Equal(new[] { "drift 0", "drift 1" }, opened.ModelData.Layout.Sections.Select(s => s.Name).OrderBy(n => n));
            ProductionLocationData load = opened.ModelData.Layout.Locations.OfType<ProductionLocationData>().Single();
            Assert.Equal(20000, load.AmountPerTimeInKilos);
            Assert.Equal(modelInfo.ModelData.Settings.SimEndDate, opened.ModelData.Settings.SimEndDate);
            SectionData kept = opened.ModelData.Layout.Sections.Single(s => s.Name == "drift 1");
            // The expected array uses the same boxed types as the values read back (an int for
            // Area, doubles for MaxDrillLength and the delay), because elements of different types
            // are not counted as equal.
            Assert.Equal(new object[] { ActivityTypeEnum.Drilling, 2, 2d, 72 * 3600d, drift.ActivityPrecheckConfiguration, 100 }, new object[] { ((Activity)kept.ActivityCycle.Activities[0]).Type,
                kept.Area, kept.MaxDrillLength, kept.StartDelay.GetDistribution(Guid.Empty).ValueList[0], kept.ActivityPrecheckConfiguration, kept.CementData[0].LitresPerMeter });
            Assert.Equal(10, opened.ModelData.Vehicles.Cast<MineVehicle>().Single(v => v.Name == loader.Name).Consumables.ElectricityConsumptionPerWorkHour);

            // AddSimulationModel gives the opened model its screens (CreateFormsForSimulationModel); CloseModel disposes them.
            ModelDataHolder model = opened.ModelData;
            FleetForm fleet = new FleetForm(model, model.Settings.UseEasyShiftScheduling, model.Settings.UseEasyAvailability, null);
            opened.SubScreensForSimulation = new List<SubScreenBase> { new GeneralSettingsForm(model), new PlanningForm(model, opened.VisibleItemsLists),
                fleet, new VehicleCostForm(model), new MaterialCostForm(model) };
            using (Form host = new Form())
            {
                // The screens must sit on a shown form to get handles, so that their grids are
                // filled.
                host.Controls.AddRange(opened.SubScreensForSimulation.ToArray());
                host.Show();
                Application.DoEvents();
                C1.Win.C1FlexGrid.C1FlexGrid machines = (C1.Win.C1FlexGrid.C1FlexGrid)fleet.Controls.Find("machineTable", true)[0];
                // The data rows are the rows minus the fixed header rows, one for each of the
                // model's two vehicles.
                Assert.Equal(2, machines.Rows.Count - machines.Rows.Fixed);
                Assert.Equal(2, model.Layout.Sections.Count);
                foreach (SubScreenBase screen in opened.SubScreensForSimulation)
                {
                    screen.Parent.Controls.Remove(screen);
                    screen.Dispose();
                }
                // Checks every screen in the list, so a screen left out of the loop above would
                // fail the test.
                Assert.True(opened.SubScreensForSimulation.TrueForAll(s => s.IsDisposed));
            }
        }
    }
}
