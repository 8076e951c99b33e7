using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    /// <summary>
    /// The data screens MainForm's ShowForm (CreateSetupForm) and CreateFormsForSimulationModel open on a new
    /// model: an edit made through each screen reaches what the screen saves to (the setup screens' save callback
    /// stands where MainForm sets the global list and writes it to the database). SaveData is how MainForm saves them.
    /// </summary>
    public class DataScreenTests
    {
        // MainForm's constructor sets its resource manager after the licence check; the screens read names from it.
        static SimulationModelInfo NewModel()
        {
            MainForm.rm = (System.Resources.ResourceManager)typeof(MainForm).Assembly.GetType("MineSimulator.MineSim")
                .GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
        }

        static Form Host(Control screen)
        {
            Form host = new Form { ClientSize = new System.Drawing.Size(900, 700) };
            screen.Dock = DockStyle.Fill;
            host.Controls.Add(screen);
            host.Show();
            Application.DoEvents();
            return host;
        }

        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>Clicks the button; the dialog of type TDialog it opens is answered by answer.</summary>
        static void Click<TDialog>(Control screen, string button, Action<TDialog> answer) where TDialog : Form
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    TDialog dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault();
                    if (dialog != null)
                    {
                        timer.Stop();
                        answer(dialog);
                        dialog.AcceptButton.PerformClick();
                    }
                };
                timer.Start();
                Find<Button>(screen, button).PerformClick();
            }
        }

        /// <summary>Types text into the first cell of the grid's add-new row, as a key press there starts the edit.</summary>
        static void TypeInNewRow(C1FlexGrid grid, string text)
        {
            grid.Select(grid.Rows.Count - 1, 0);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs(text[0]) });
            grid.Editor.Text = text;
            grid.FinishEditing();
        }

        static void ClickNew(Control screen, string name) => Click<InputForm>(screen, "buttonNew", f => Find<Control>(f, "textBoxAnswer").Text = name);

        [Fact]
        public void MaterialsScreenAddsAMaterial()
        {
            MaterialList saved = null;
            MaterialForm screen = new MaterialForm(NewModel().ModelData, ModelDataHolder.DefinedMaterials, list => saved = list);
            using (Host(screen))
            {
                ClickNew(screen, "Drill bit");
                Assert.True(screen.Dirty);
                screen.SaveData();
                Assert.Equal("Drill bit", saved.Cast<MaterialInfo>().Last().Name);
            }
        }

        // A drill material's panel edits reach the list the screen saves; the grinding interval is capped at the life length.
        [Fact]
        public void MaterialsScreenSavesTheDrillPanelsValues()
        {
            MaterialList defined = ModelDataHolder.DefinedMaterials, saved = null;
            ModelDataHolder.DefinedMaterials = new MaterialList { new MaterialDrillInfo(1, MaterialInfo.MaterialType.Drill) { Name = "Bit", LifeLengthDRM = 500, GrindingInterval = 100 } };
            try
            {
                MaterialForm screen = new MaterialForm(NewModel().ModelData, ModelDataHolder.DefinedMaterials, list => saved = list);
                using (Host(screen))
                {
                    Find<C1.Win.C1Input.C1NumericEdit>(screen, "textBoxLifeLength").Value = 300;
                    Find<C1.Win.C1Input.C1NumericEdit>(screen, "textBoxGrindingInterval").Value = 800;
                    screen.SaveData();
                    Assert.False(screen.Dirty);
                    MaterialDrillInfo bit = (MaterialDrillInfo)Assert.Single(saved);
                    Assert.Equal(new[] { 300, 300 }, new[] { bit.LifeLengthDRM, bit.GrindingInterval });
                }
            }
            finally
            {
                ModelDataHolder.DefinedMaterials = defined;
            }
        }

        [Fact]
        public void MineralsScreenAddsAMineralTypedInTheNewRow()
        {
            MineralList saved = null;
            MineralForm screen = new MineralForm(ModelDataHolder.DefinedMinerals, NewModel().ModelData, list => saved = list);
            using (Host(screen))
            {
                C1FlexGrid grid = Find<C1FlexGrid>(screen, "netFlexGridMinerals");
                TypeInNewRow(grid, "Gold");
                grid[1, 2] = 40.5;
                screen.SaveData();
                MineralInfo mineral = Assert.Single(saved);
                Assert.Equal("Gold", mineral.Name);
                Assert.Equal(40.5, mineral.ValuePerKiloInSetCurrency);
            }
        }

        [Fact]
        public void DisturbancesScreenAddsAConfiguration()
        {
            LightVehicleDisturbanceConfigurationList saved = null;
            LightVehicleDisturbanceForm screen = new LightVehicleDisturbanceForm(NewModel().ModelData, ModelDataHolder.DefinedLightVehicleDisturbances, list => saved = list);
            using (Host(screen))
            {
                ClickNew(screen, "Ramp traffic");
                Find<Button>(screen, "buttonAddNewTime").PerformClick();
                screen.SaveData();
                Assert.False(screen.Dirty);
                // A new time runs the whole day: its end shows as 24:00 and is kept as 86400 s.
                Assert.Equal(86400, Assert.Single(Assert.Single(saved, c => c.Name == "Ramp traffic")).EndTime);
            }
        }

        [Fact]
        public void AttributesScreenAddsAnAttribute()
        {
            AttributeList saved = null;
            AttributeForm screen = new AttributeForm(NewModel().ModelData, list => saved = list);
            using (Host(screen))
            {
                ClickNew(screen, "Zone");
                TypeInNewRow(Find<C1FlexGrid>(screen, "netFlexGridColours"), "North");
                Assert.True(screen.Dirty);
                screen.SaveData();
                Assert.False(screen.Dirty);
                AttributeDefinition zone = Assert.Single(saved);
                Assert.Equal("Zone", zone.Name);
                Assert.Equal("North", Assert.Single(zone.AttributeColours).Key);
            }
        }

        [Fact]
        public void PrecheckScreenSetsTheMinutesOfAnActivity()
        {
            ActivityPrecheckInfoListCollection saved = null;
            PrecheckConfigurationsForm screen = new PrecheckConfigurationsForm(NewModel().ModelData, list => saved = list);
            using (Host(screen))
            {
                ClickNew(screen, "Wash");
                ListBox available = Find<ListBox>(screen, "listBoxAvailableActivities");
                // Each activity type is offered once, whatever names the enum gives it.
                Assert.Equal(available.Items.Count, available.Items.Cast<object>().Select(a => a.ToString()).Distinct().Count());
                foreach (int activity in new[] { 0, available.Items.Count - 1 })
                {
                    available.SelectedIndex = activity;
                    Find<Button>(screen, "buttonAdd2Configuration").PerformClick();
                }
                Find<C1FlexGrid>(screen, "netFlexGridActivities")[1, 1] = 5.0;
                screen.SaveData();
                // Minutes are kept in seconds; an activity left at zero is dropped on saving.
                Assert.Equal(300, Assert.Single(Assert.Single(saved)).PrecheckAmount);
            }
        }

        [Fact]
        public void GeneralSettingsScreenSetsTheUnitOfTheModel()
        {
            ModelDataHolder model = NewModel().ModelData;
            GeneralSettingsForm screen = new GeneralSettingsForm(model);
            using (Host(screen))
            {
                GeneralSettings.UnitEnum other = model.Settings.Unit == GeneralSettings.UnitEnum.Metric ? GeneralSettings.UnitEnum.Imperial : GeneralSettings.UnitEnum.Metric;
                // The five work modes, each once though the enum has aliases.
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Find<ComboBox>(screen, "comboBoxWorkMode").Items.OfType<MineSimulator.Forms.WorkModeItem>().Where(i => i.PluginID == Guid.Empty).Select(i => i.ID));
                Find<ComboBox>(screen, "comboBoxUnits").SelectedIndex = (int)other;
                Assert.Equal(other, model.Settings.Unit);
                Assert.True(screen.Dirty);
                screen.SaveData();
                Assert.False(screen.Dirty);
            }
        }

        [Fact]
        public void FleetScreenAddsDefinedVehiclesToTheModel()
        {
            ModelDataHolder model = NewModel().ModelData;
            VehicleList defined = ModelDataHolder.DefinedVehicles;
            ModelDataHolder.DefinedVehicles = new VehicleList { DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Truck, "Truck", Guid.Empty) };
            try
            {
                FleetForm screen = new FleetForm(model, model.Settings.UseEasyShiftScheduling, model.Settings.UseEasyAvailability, name => { });
                using (Host(screen))
                {
                    Click<AddVehicles>(screen, "buttonAdd", d => Descendants(d).OfType<DataGridView>().First().Rows[0].Cells[1].Value = 2);
                    Assert.Equal(new[] { "Truck-1", "Truck-2" }, model.Vehicles.Cast<MineVehicle>().Select(v => v.Name));
                    Assert.True(screen.Dirty);
                    screen.SaveData();
                    Assert.False(screen.Dirty);
                }
            }
            finally
            {
                ModelDataHolder.DefinedVehicles = defined;
            }
        }

        // A disturbance time whose start cell holds text that is no time: the screen refuses to verify, and does so again
        // at the next verify (the first refusal cleared its edit mark, so the second passed and saved the half-read time).
        [Fact]
        public void DisturbancesScreenKeepsRefusingAnUnreadableStart()
        {
            LightVehicleDisturbanceForm screen = new LightVehicleDisturbanceForm(NewModel().ModelData, ModelDataHolder.DefinedLightVehicleDisturbances, list => { });
            using (Host(screen))
            {
                ClickNew(screen, "Ramp traffic");
                Find<Button>(screen, "buttonAddNewTime").PerformClick();
                C1FlexGrid times = Find<C1FlexGrid>(screen, "netFlexGridDisturbanceData");
                times[1, "Frequency"] = 600;
                times[1, 0] = "soon";
                string error;
                Assert.False(screen.Verify(out error));
                Assert.False(screen.Verify(out error));
            }
        }

        // A drift added to the layout while the material costs screen is open gets a column, and loses it when removed
        // (the screen never heard of the layout's drifts after it opened).
        [Fact]
        public void MaterialCostsScreenFollowsTheLayoutsDrifts()
        {
            ModelDataHolder model = NewModel().ModelData;
            MaterialCostForm screen = new MaterialCostForm(model);
            using (Host(screen))
            {
                C1FlexGrid grid = Find<C1FlexGrid>(screen, "netFlexGridCosts");
                int columns = grid.Cols.Count;
                SectionData drift = Drifts.Add(model.Layout, new Vertex(0, 0, 0), new Vertex(100, 0, 0));
                Assert.Equal(columns + 1, grid.Cols.Count);
                Assert.Same(drift, grid.Cols[columns].UserData);
                model.Layout.RemoveSection(drift);
                Assert.Equal(columns, grid.Cols.Count);
            }
        }
    }
}
