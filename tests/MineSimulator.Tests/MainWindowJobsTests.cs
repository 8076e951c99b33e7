using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using MineSimulator.Forms;
using Newtonsoft.Json;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace MineSimulator.Tests
{
    /// <summary>
    /// The main window's jobs from its buttons and keys, on a window built as its constructor builds it after the licence check.
    /// </summary>
    public class MainWindowJobsTests : IDisposable
    {
        private readonly ScratchDatabase db = new ScratchDatabase();

        public MainWindowJobsTests()
        {
            // The window's manager service on a port of its own (another test process may hold the usual one).
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            SimulationModelManager.ServerAddress = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Runs the job while a timer answers the dialogs it opens in the given order, as a user would; gives back
        /// each answered dialog's type and message.
        /// </summary>
        private static List<string> Answering(Action job, params Tuple<Type, Action<Form>>[] answers)
        {
            List<string> seen = new List<string>();
            Queue<Tuple<Type, Action<Form>>> left = new Queue<Tuple<Type, Action<Form>>>(answers);
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form f = left.Count == 0 ? null : Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible && left.Peek().Item1.IsInstanceOfType(o));
                    if (f != null)
                    {
                        seen.Add(f.GetType().Name + ": " + string.Join(" ", f.Controls.Find("labelText", true).Select(c => c.Text)));
                        Action<Form> answer = left.Dequeue().Item2;
                        f.BeginInvoke(answer, f);
                    }
                };
                timer.Start();
                job();
            }
            return seen;
        }

        private static Tuple<Type, Action<Form>> On<T>(Action<T> answer) where T : Form
        {
            return Tuple.Create<Type, Action<Form>>(typeof(T), f => answer((T)f));
        }

        /// <summary>
        /// Clicks the message box's button at the index (Yes, No, Cancel in that order).
        /// </summary>
        private static void Press(MessageDialog d, int index)
        {
            ((Button)d.Controls.Find("panelButtons", true)[0].Controls[index]).PerformClick();
        }

        /// <summary>
        /// Clicks the named button of a MessageBox.Show box (a form of its own under Mono).
        /// </summary>
        private static Tuple<Type, Action<Form>> OnMessageBox(string button)
        {
            return Tuple.Create<Type, Action<Form>>(typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic),
                f => f.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick());
        }

        private static void Click(MainForm form, string handler)
        {
            MainWindow.Call(form, handler, null, EventArgs.Empty);
        }

        private static SimulationModelInfo Current(MainForm form)
        {
            return (SimulationModelInfo)MainWindow.Get(form, "CurrentModel");
        }

        private static void FillSaveDialog(FileDialog d, string name)
        {
            d.Controls.Find("textBoxName", true)[0].Text = name;
            d.OK.PerformClick();
        }

        internal static void WaitFor(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < until && !done())
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// Starts the model's run as StartSimulation does once its licence check has passed (the HASP stand-in finds no
        /// key, so the Start button stops at the check); SimulationFinished unlocks the model at the end.
        /// </summary>
        internal static void RunBehindTheLicenceCheck(MainForm form, SimulationModelInfo model)
        {
            string msg;
            Guid id = SimulationModelManager.StartSimulation(model.ModelData,
                (SimBasics.StepDelegate)Delegate.CreateDelegate(typeof(SimBasics.StepDelegate), form, "StartStepCallback"),
                (SimulationModelManager.SimulationFinishedDelegate)Delegate.CreateDelegate(typeof(SimulationModelManager.SimulationFinishedDelegate), form, "SimulationFinished"),
                new SimulationStartInfo(true, false, Guid.Empty, true), out msg);
            Assert.True(id == model.ModelData.ModelID, msg);
            MainWindow.Call(form, "CreateOutputForms", model);
            MainWindow.Call(form, "LockInterface", model, LockTypeEnum.NoChanges);
        }

        /// <summary>
        /// Starts the model's run behind the licence check and waits until its clock has moved.
        /// </summary>
        private static void RunUnderWay(MainForm form, SimulationModelInfo model)
        {
            RunBehindTheLicenceCheck(form, model);
            WaitFor(() => SimulationModelManager.GetSimulationState(model.ModelData.ModelID) == SimulationStateEnum.Running && Simulator.Instance.CurrentSimulationTime > 0);
        }

        /// <summary>
        /// The haulage model of SimulationTests (six hours, two drifts, a loader and a truck) as the current model, as New
        /// gives a model and the user draws it.
        /// </summary>
        private static SimulationModelInfo Haulage(MainForm form)
        {
            SimulationModelInfo model = SimulationTests.HaulingModel();
            MainWindow.Call(form, "AddSimulationModel", model);
            return model;
        }

        [Fact]
        public void SaveWithAnEmptyNameIsReportedThroughTheMessageBox()
        {
            using (MainForm form = MainWindow.Create())
            {
                // Opening the manager service left no transaction for the database connections to join.
                Assert.Null(System.Transactions.Transaction.Current);
                List<string> seen = Answering(() => Click(form, "ribbonButtonSave_Click"),
                    On<FileDialog>(d => FillSaveDialog(d, "")), On<MessageDialog>(d => Press(d, 0)), On<FileDialog>(d => d.Cancel.PerformClick()));
                Assert.Equal(3, seen.Count);
                Assert.Contains("must be entered", seen[1]);
                Assert.Equal(-1, Current(form).SaveInfo.SaveID);
            }
        }

        [Fact]
        public void NewSaveAsOpenAndCloseKeepTheModelBoxInStep()
        {
            using (MainForm form = MainWindow.Create())
            {
                ComboBox box = ((Controls.ComboboxControlHost)MainWindow.Get(form, "comboboxControlHost1")).Combobox;
                Click(form, "ribbonButtonNew_Click");
                SimulationModelInfo model = Current(form);
                Assert.Equal(2, box.Items.Count);
                model.ModelData.Settings.SimStartDate = new DateTime(2024, 1, 1, 6, 0, 0);
                Answering(() => Click(form, "ribbonButtonSaveAs_Click"), On<FileDialog>(d => FillSaveDialog(d, "Haulage")));
                Assert.NotEqual(-1, model.SaveInfo.SaveID);

                Answering(() => Click(form, "ribbonButtonOpen_Click"), On<FileDialog>(d => d.OK.PerformClick()));
                SimulationModelInfo opened = Current(form);
                Assert.Equal("Haulage", opened.ModelName);
                Assert.Same(opened, box.SelectedItem);
                Assert.DoesNotContain(model, box.Items.Cast<object>());
                Assert.Equal(new DateTime(2024, 1, 1, 6, 0, 0), opened.ModelData.Settings.SimStartDate);

                Click(form, "ribbonButtonCloseModel_Click");
                Assert.Single(box.Items);
                Assert.Same(Current(form), box.SelectedItem);
            }
        }

        // After New the Start tab's Visualization group works on the new model's editor: White background turns its planning view white.
        [Fact]
        public void WhiteBackgroundAfterNewTurnsTheNewModelsViewWhite()
        {
            using (MainForm form = MainWindow.Create())
            {
                Click(form, "ribbonButtonNew_Click");
                RibbonGroup group = ((RibbonTab)MainWindow.Get(form, "ribbonTabStart")).Groups.Single(g => g.Tag != null);
                Ribbon3DCommandsTests.Press(group.Items.OfType<RibbonToggleButton>().Single(b => b.Text == "White background"));
                Extensions.DeveloperGUI gui = (Extensions.DeveloperGUI)MainWindow.Get(Current(form).SubScreensForSimulation.OfType<PlanningForm>().Single(), "DesignControl");
                Assert.Equal(System.Drawing.Color.White.ToArgb(), gui.ModelView.GetViews()[0].GetBackground().ToArgb());
            }
        }

        [Fact]
        public void StartStopsAtTheLicenceCheckAndARunModelStartsAgain()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                // The settings screen shows the dates without moving them to midnight (the run would end as it starts).
                Assert.Equal(TimeSpan.FromHours(6), model.ModelData.Settings.SimEndDate - model.ModelData.Settings.SimStartDate);
                // Without a key the program shows the message and ends from this thread.
                MainWindow.Set(form, "DoneThread", new Thread(() => { }));
                Click(form, "ribbonButtonStartSimulation_Click");
                Assert.Equal("No valid hardware key found!", MainWindow.Get(form, "message"));

                RunBehindTheLicenceCheck(form, model);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                Assert.True(((RibbonButton)MainWindow.Get(form, "ribbonButtonStartSimulation")).Enabled);
                model.ModelData.Results = null;
                List<string> seen = Answering(() =>
                {
                    Click(form, "ribbonButtonStartSimulation_Click");
                    WaitFor(() => model.ModelData.Results != null && ((RibbonButton)MainWindow.Get(form, "ribbonButtonStartSimulation")).Enabled);
                }, On<MessageDialog>(d => Press(d, 0)));
                Assert.Empty(seen);
            }
        }

        // The user closes the animation window of a finished run and presses Start: the model runs again.
        [Fact]
        public void StartAfterTheAnimationWindowOfAFinishedRunIsClosedRunsAgain()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                RunBehindTheLicenceCheck(form, model);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                ((Form)MainWindow.Get(form, "AnimationWindow")).Close();
                model.ModelData.Results = null;
                Click(form, "ribbonButtonStartSimulation_Click");
                WaitFor(() => model.ModelData.Results != null && ((RibbonButton)MainWindow.Get(form, "ribbonButtonStartSimulation")).Enabled);
            }
        }

        // The user closes the animation window while the model runs: the run goes on without it, Use animation stays on as its
        // button shows, and Stop ends the run.
        [Fact]
        public void StopEndsARunWhoseAnimationWindowWasClosed()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelData.Settings.SimEndDate = model.ModelData.Settings.SimStartDate.AddYears(1);
                RunUnderWay(form, model);
                ((Form)MainWindow.Get(form, "AnimationWindow")).Close();
                Assert.True(((RibbonToggleButton)MainWindow.Get(form, "ribbonButtonAnimation")).Pressed && (bool)MainWindow.Get(form, "Animation"));
                Ribbon3DCommandsTests.Click((RibbonButton)MainWindow.Get(form, "ribbonButtonStopSimulation"));
                WaitFor(() => SimulationModelManager.GetSimulationState(model.ModelData.ModelID) == SimulationStateEnum.Finished);
                Assert.True(SimulationModelManager.GetSimulatedTime(model.ModelData.ModelID) < 365 * 86400.0);
            }
        }

        // The "Starting simulation" window StartSimulation opens before the start is gone once the run has started.
        [Fact]
        public void StartingProgressWindowClosesOnceTheRunHasStarted()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                MainWindow.Set(form, "ProgressWindow", Activator.CreateInstance(typeof(MainForm).GetNestedType("ProgressClass", System.Reflection.BindingFlags.NonPublic), form, 8, "Starting simulation"));
                RunBehindTheLicenceCheck(form, model);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ProgressForm);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
            }
        }

        // The button shows pressed as the window is built: animation is on, and the first click turns it off.
        [Fact]
        public void UseAnimationFollowsItsButtonFromTheFirstClick()
        {
            using (MainForm form = MainWindow.Create())
            {
                RibbonToggleButton button = (RibbonToggleButton)MainWindow.Get(form, "ribbonButtonAnimation");
                Assert.True(button.Pressed && (bool)MainWindow.Get(form, "Animation"));
                Ribbon3DCommandsTests.Press(button);
                Assert.False(button.Pressed || (bool)MainWindow.Get(form, "Animation"));
            }
        }

        // At the window's 1600x1000 each item of the Start tab's groups lies inside its group's box, and each box on the tab.
        [Fact]
        public void StartTabItemsLieInsideTheirGroups()
        {
            using (MainForm form = MainWindow.Create())
            {
                form.Bounds = new System.Drawing.Rectangle(0, 0, 1600, 1000);
                Application.DoEvents();
                RibbonTab start = (RibbonTab)MainWindow.Get(form, "ribbonTabStart");
                Control page = (Control)MainWindow.Get(start, "View");
                foreach (RibbonGroup group in start.Groups.Where(g => g.Visible))
                {
                    Control box = (Control)MainWindow.Get(group, "View");
                    System.Drawing.Rectangle shown = box.RectangleToScreen(box.ClientRectangle);
                    Assert.True(page.RectangleToScreen(page.ClientRectangle).Contains(shown), group.Text);
                    foreach (Control item in group.Items.Where(i => i.Visible).Select(i => (Control)MainWindow.Get(i, "View")))
                        Assert.True(shown.Contains(item.RectangleToScreen(item.ClientRectangle)), group.Text + ": " + item.Text);
                }
            }
        }

        // At 1600x1000 Use animation, pressed as the window opens, is drawn otherwise than Record simulation, which is not.
        [Fact]
        public void PressedToggleIsDrawnPressed()
        {
            using (MainForm form = MainWindow.Create())
            {
                form.Bounds = new System.Drawing.Rectangle(0, 0, 1600, 1000);
                Application.DoEvents();
                System.Drawing.Color[] seen = new[] { "ribbonButtonAnimation", "ribbonButtonRecord" }.Select(name =>
                {
                    Control view = (Control)MainWindow.Get(MainWindow.Get(form, name), "View");
                    using (System.Drawing.Bitmap pixel = new System.Drawing.Bitmap(1, 1))
                    {
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(pixel))
                            g.CopyFromScreen(view.PointToScreen(new System.Drawing.Point(2, 2)), System.Drawing.Point.Empty, pixel.Size);
                        return pixel.GetPixel(0, 0);
                    }
                }).ToArray();
                Assert.True(((RibbonToggleButton)MainWindow.Get(form, "ribbonButtonAnimation")).Pressed);
                Assert.NotEqual(seen[0], seen[1]);
            }
        }

        // At 1600x1000 every screen's tab header lies inside the main window's docking tab, above the pages; a click on the
        // Production periodic statistics header shows that screen.
        [Fact]
        public void EveryTabHeaderLiesInsideTheDockingTab()
        {
            using (MainForm form = MainWindow.Create())
            {
                form.Bounds = new System.Drawing.Rectangle(0, 0, 1600, 1000);
                Application.DoEvents();
                C1.Win.C1Command.C1DockingTab tabs = (C1.Win.C1Command.C1DockingTab)MainWindow.Get(form, "c1DockingTab1");
                for (int i = 0; i < tabs.TabCount; i++)
                    Assert.True(new System.Drawing.Rectangle(0, 0, tabs.Width, tabs.SelectedTab.Top).Contains(tabs.GetTabRect(i)), tabs.TabPages[i].Text);
                int production = tabs.TabPages.Cast<C1.Win.C1Command.C1DockingTabPage>().ToList().FindIndex(p => SubScreenBase.FormTypeEnum.OutputProductionStatistics.Equals(p.Tag));
                MainWindow.Click(tabs, tabs.GetTabRect(production));
                WaitFor(() => tabs.SelectedIndex == production);
            }
        }

        // A second start runs the model afresh: its results hold that run's one period and open again with their screens.
        [Fact]
        public void ResultsSavedAfterASecondStartOpenAgain()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                RunBehindTheLicenceCheck(form, model);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                model.ModelData.Results = null;
                Click(form, "ribbonButtonStartSimulation_Click");
                WaitFor(() => model.ModelData.Results != null && ((RibbonButton)MainWindow.Get(form, "ribbonButtonStartSimulation")).Enabled);
                Answering(() => Click(form, "ribbonButtonSaveResults_Click"), On<FileDialog>(d => FillSaveDialog(d, "Results")));
                Assert.Single(Answering(() => Click(form, "ribbonButtonOpen_Click"), On<FileDialog>(d => d.OK.PerformClick()), OnMessageBox("OK")));
                SimulationModelInfo opened = Current(form);
                Assert.Equal("Results", opened.ModelName);
                Assert.Contains(opened.SubScreensForSimulation, s => s is Forms.OutputLoadingTransportStatisticsForm);
            }
        }

        // A model saved and opened again books its vehicles' six hours in a run, as a new model does.
        [Fact]
        public void ARunOfAnOpenedModelBooksTheVehiclesTime()
        {
            using (MainForm form = MainWindow.Create())
            {
                Haulage(form);
                Answering(() => Click(form, "ribbonButtonSaveAs_Click"), On<FileDialog>(d => FillSaveDialog(d, "Haul P")));
                Answering(() => Click(form, "ribbonButtonOpen_Click"), On<FileDialog>(d => d.OK.PerformClick()));
                SimulationModelInfo opened = Current(form);
                RunBehindTheLicenceCheck(form, opened);
                WaitFor(() => opened.InterfaceLocked == LockTypeEnum.None && opened.ModelData.Results != null);
                Assert.All(opened.ModelData.Results.Vehicles.Cast<MineVehicle>(), v => Assert.Equal(6 * 3600, v.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times.Sum()), 3));
            }
        }

        [Fact]
        public void SaveResultsOfANeverSavedModelSavesThemWithIt()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                RunBehindTheLicenceCheck(form, model);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                Answering(() => Click(form, "ribbonButtonSaveResults_Click"), On<FileDialog>(d => FillSaveDialog(d, "Results")));
                Assert.True(DataStorage.Instance.GetHistory(false).Single().SavedOutput);
            }
        }

        // Record simulation pressed, a run that ends by itself: once it has ended the recording thread has ended too, and the
        // record file holds the header with the run's end date and the vehicles' events.
        [Fact]
        public void RecordedRunEndsWithTheVehiclesEventsInTheFile()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                Ribbon3DCommandsTests.Press((RibbonToggleButton)MainWindow.Get(form, "ribbonButtonRecord"));
                RunBehindTheLicenceCheck(form, model);
                Extensions.SimRecorder recorder = (Extensions.SimRecorder)MainWindow.Get(form, "simRecorder");
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                Assert.False(((Thread)MainWindow.Get(recorder, "recordThread")).IsAlive);
                string file = (string)MainWindow.Get(recorder, "fn");
                using (FileStream stream = File.OpenRead(file))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    Extensions.SimRecHeader header = (Extensions.SimRecHeader)bf.Deserialize(stream);
                    Assert.Equal(model.ModelData.Settings.SimEndDate, header.EndDate);
                    Assert.True(header.EventCounter > 0);
                    Assert.All((List<SimEvent>)bf.Deserialize(stream), e => Assert.Equal(SimEvent.EventTypeEnum.Vehicle, e.EventType));
                }
                File.Delete(file);
            }
        }

        // Record simulation pressed, a run of a model other than the current one (New made another model current): the record
        // file's header holds the run model's name and dates, not those of the current model.
        [Fact]
        public void RecordedRunOfAnotherModelRecordsThatModel()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelName = "Haul A";
                Click(form, "ribbonButtonNew_Click");
                Ribbon3DCommandsTests.Press((RibbonToggleButton)MainWindow.Get(form, "ribbonButtonRecord"));
                RunBehindTheLicenceCheck(form, model);
                Extensions.SimRecorder recorder = (Extensions.SimRecorder)MainWindow.Get(form, "simRecorder");
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                string file = (string)MainWindow.Get(recorder, "fn");
                using (FileStream stream = File.OpenRead(file))
                {
                    Extensions.SimRecHeader header = (Extensions.SimRecHeader)new BinaryFormatter().Deserialize(stream);
                    Assert.Equal("Haul A", header.Comment);
                    Assert.Equal(model.ModelData.Settings.SimEndDate, header.EndDate);
                }
                File.Delete(file);
            }
        }

        // Record simulation pressed, a year's run with animation stopped under way: once the stopped run has ended, the record
        // file's header holds the run's dates (the Stop click ended the recording thread in a NullReferenceException, reading
        // the results the run did not have yet, and the header stayed unwritten).
        [Fact]
        public void StoppedRecordedRunHeadsItsFileWithItsDates()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelData.Settings.SimEndDate = model.ModelData.Settings.SimStartDate.AddYears(1);
                Ribbon3DCommandsTests.Press((RibbonToggleButton)MainWindow.Get(form, "ribbonButtonRecord"));
                RunUnderWay(form, model);
                Extensions.SimRecorder recorder = (Extensions.SimRecorder)MainWindow.Get(form, "simRecorder");
                Ribbon3DCommandsTests.Click((RibbonButton)MainWindow.Get(form, "ribbonButtonStopSimulation"));
                WaitFor(() => MainWindow.Get(form, "simRecorder") == null);
                string file = (string)MainWindow.Get(recorder, "fn");
                using (FileStream stream = File.OpenRead(file))
                {
                    Extensions.SimRecHeader header = (Extensions.SimRecHeader)new BinaryFormatter().Deserialize(stream);
                    Assert.Equal(model.ModelData.Settings.SimStartDate, header.StartDate);
                    Assert.InRange(header.EndDate, header.StartDate.AddSeconds(1), model.ModelData.Settings.SimEndDate.AddSeconds(-1));
                }
                File.Delete(file);
            }
        }

        // Record simulation pressed, a run of a model without results that ends in Error (a drift to develop without a cycle,
        // at simulated time 0), the recorder handed one batch of vehicle events as the 3D update process hands them: the
        // "Simulation" box tells the error and the record file's header is written again at the end, counting the batch (the
        // recording thread died there in a NullReferenceException, reading the results a failed run does not give).
        [Fact]
        public void RecordedRunEndingInErrorEndsItsRecording()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelData.Layout.Sections[0].DevelopmentSection = true;
                Ribbon3DCommandsTests.Press((RibbonToggleButton)MainWindow.Get(form, "ribbonButtonRecord"));
                Extensions.SimRecorder recorder = null;
                List<string> shown = Answering(() =>
                {
                    RunBehindTheLicenceCheck(form, model);
                    recorder = (Extensions.SimRecorder)MainWindow.Get(form, "simRecorder");
                    recorder.UpdateGraphics(new List<SimEvent> { new SimEvent(SimEvent.EventTypeEnum.Vehicle, SimEvent.SimEventEnum.Idle, Guid.NewGuid()) });
                    SpinWait.SpinUntil(() => ((List<SimEvent>)MainWindow.Get(recorder, "eventList")).Count == 0);
                    WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
                }, On<MessageDialog>(d => Press(d, 0)));
                Assert.Equal("MessageDialog: Object reference not set to an instance of an object", shown.Single());
                string file = (string)MainWindow.Get(recorder, "fn");
                using (FileStream stream = File.OpenRead(file))
                    Assert.Equal(1, ((Extensions.SimRecHeader)new BinaryFormatter().Deserialize(stream)).EventCounter);
                File.Delete(file);
            }
        }

        [Fact]
        public void StopEndsTheRunAndUnlocksTheModel()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelData.Settings.SimEndDate = model.ModelData.Settings.SimStartDate.AddYears(1);
                RunUnderWay(form, model);
                Click(form, "ribbonButtonStopSimulation_Click");
                Assert.Equal(LockTypeEnum.None, model.InterfaceLocked);
                WaitFor(() => SimulationModelManager.GetSimulationState(model.ModelData.ModelID) == SimulationStateEnum.Finished
                    && ((RibbonButton)MainWindow.Get(form, "ribbonButtonStartSimulation")).Enabled);
                Assert.True(Simulator.Instance.CurrentSimulationDate < model.ModelData.Settings.SimEndDate);
                // The stopped run's results hold each vehicle's times up to where it stopped.
                WaitFor(() => model.ModelData.Results != null);
                double[] booked = model.ModelData.Results.Vehicles.Cast<MineVehicle>().Select(v => v.StatisticsTimePerTimeTypePerPeriod.Sum(p => p.Times.Sum())).ToArray();
                Assert.True(booked[0] > 0);
                Assert.All(booked, t => Assert.Equal(booked[0], t, 3));
            }
        }

        // A run paused and then stopped lists on the production screen the months it ran, not the 360 planned. The manager's lock
        // is held over the Stop click, so the run's end is taken after the stop's change of state has been reported, as it was at times.
        [Fact]
        public void APausedRunStoppedListsTheMonthsItRan()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelData.Settings.SimEndDate = model.ModelData.Settings.SimStartDate.AddYears(30);
                RunUnderWay(form, model);
                Click(form, "ribbonButtonStartSimulation_Click");
                WaitFor(() => SimulationModelManager.GetSimulationState(model.ModelData.ModelID) == SimulationStateEnum.Paused);
                DateTime paused = Simulator.Instance.CurrentSimulationDate;
                lock (typeof(SimulationModelManager).GetField("LockObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                    Click(form, "ribbonButtonStopSimulation_Click");
                C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)model.SubScreensForSimulation.OfType<OutputProductionStatisticsForm>().Single().Controls.Find("netFlexGridPeriodicStatistics", true)[0];
                WaitFor(() => grid.Rows.Count > grid.Rows.Fixed);
                // A row for each month from January 2024 to the month it stopped in, and the total.
                Assert.Equal(grid.Rows.Fixed + 12 * (paused.Year - 2024) + paused.Month + 1, grid.Rows.Count);
            }
        }

        // With several simulations allowed (the window's multi-simulation level) a run opens the view and is listed in it.
        [Fact]
        public void RunningSimulationsViewListsTheRun()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                MainWindow.Set(form, "AllowSeveralSimulations", true);
                RunBehindTheLicenceCheck(form, model);
                C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)((Control)MainWindow.Get(form, "SimulationsRunning")).Controls.Find("netFlexGridSimulations", true)[0];
                Assert.Equal(model.ModelName, grid[grid.Rows.Fixed, "Name"]);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None);
            }
        }

        // The Clone button on a run the user paused: the run first goes on to its next report period's end (the
        // message box's Yes), closes the period and pauses there; the button then clones the model.
        [Fact]
        public void CloneOfARunPausedAtTheEndOfAReportPeriodKeepsTheDriftsAndGetsItsScreens()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                model.ModelData.Settings.ReportPeriod = ReportLengthEnum.OneDay;
                model.ModelData.Settings.SimEndDate = model.ModelData.Settings.SimStartDate.AddYears(1);
                RibbonButton clone = (RibbonButton)MainWindow.Get(form, "ribbonButtonCloneModel");
                RunUnderWay(form, model);
                // Paused by the user once the run is under way.
                Click(form, "ribbonButtonStartSimulation_Click");
                WaitFor(() => SimulationModelManager.GetSimulationState(model.ModelData.ModelID) == SimulationStateEnum.Paused && clone.Enabled);
                // A pause that fell on a period's end (a shift starts there) needs no question.
                if (!SimulationModelManager.IsSimulationPausedAtReportIntervalTime(model.ModelData.ModelID))
                    Assert.Single(Answering(() => Click(form, "ribbonButtonCloneModel_Click"),
                        On<Form>(d => d.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick())));
                WaitFor(() => SimulationModelManager.IsSimulationPausedAtReportIntervalTime(model.ModelData.ModelID) && clone.Enabled);
                // Paused at a day's end, with the days before it closed as periods of their own.
                Assert.Equal(0, (Simulator.Instance.CurrentSimulationDate - model.ModelData.Settings.SimStartDate).TotalSeconds % 86400);
                Assert.Equal(Enumerable.Range(0, Simulator.Instance.CurrentPeriod), model.ModelData.Vehicles.Cast<MineVehicle>().First().StatisticsTimePerTimeTypePerPeriod.Select(p => p.Period));

                Click(form, "ribbonButtonCloneModel_Click");
                SimulationModelInfo copy = Current(form);
                Assert.Equal("New model (1)", copy.ModelName);
                Assert.Equal(new[] { 500.0, 500.0 }, copy.ModelData.Layout.Sections.Select(s => Math.Round(s.GetLength())));
                Assert.Contains(copy.SubScreensForSimulation, s => s is PlanningForm);
                Assert.Equal(SimulationStateEnum.Initialized, SimulationModelManager.GetSimulationState(copy.ModelData.ModelID));
                SimulationModelManager.StopSimulation(model.ModelData.ModelID, Guid.Empty);
                WaitFor(() => SimulationModelManager.GetSimulationState(model.ModelData.ModelID) == SimulationStateEnum.Finished);
            }
        }

        // Each screen of the window as built and each setup screen its ribbon opens stands in a tab named for it.
        [Fact]
        public void EachScreensTabIsNamedForIt()
        {
            using (MainForm form = MainWindow.Create())
            {
                foreach (string button in new[] { "Vehicles", "FaceProfiles", "ActivityCycles", "ShiftSchedules", "RockProperties", "OperatorCosts",
                    "Materials", "Minerals", "Disturbances", "Attributes", "PrecheckConfigurations", "ControllerObjects" })
                    Click(form, "ribbonButton" + button + "_Click");
                List<string> names = ((C1.Win.C1Command.C1DockingTab)MainWindow.Get(form, "c1DockingTab1")).TabPages.Cast<C1.Win.C1Command.C1DockingTabPage>().Select(p => p.Text).ToList();
                Assert.Equal(Current(form).SubScreensForSimulation.Count, names.Count);
                Assert.DoesNotContain(names, string.IsNullOrEmpty);
                Assert.Equal(names, names.Distinct());
            }
        }

        [Fact]
        public void ControllerObjectsAreAddedRenamedRemovedAndSavedWithTheModel()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Current(form);
                Click(form, "ribbonButtonControllerObjects_Click");
                ControllerObjectsForm screen = model.SubScreensForSimulation.OfType<ControllerObjectsForm>().Single();
                Action<string, string> press = (button, name) => Answering(() => screen.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == button).PerformClick(),
                    On<InputForm>(f => { f.Controls.Find("textBoxAnswer", true)[0].Text = name; ((Button)f.Controls.Find("buttonOK", true)[0]).PerformClick(); }));
                press("New load amount controller", "Loader");
                press("Rename", "OreLimit");
                press("New work queue", "Queue");
                press("Remove", null);
                Assert.Equal(new[] { "OreLimit" }, model.ModelData.ControllerObjects.Cast<IControlObject>().Select(c => c.Name));

                Answering(() => Click(form, "ribbonButtonSave_Click"), On<FileDialog>(d => FillSaveDialog(d, "Controllers")));
                Answering(() => Click(form, "ribbonButtonOpen_Click"), On<FileDialog>(d => d.OK.PerformClick()));
                Assert.IsType<LoadAmountControlObject>(Current(form).ModelData.ControllerObjects.Cast<IControlObject>().Single(c => c.Name == "OreLimit"));
            }
        }

        // A load amount controller of 40 t over the dump and a second dump, set on the panel the screen shows beside its list:
        // the dump is closed after 40 t and the run hauls 40 t (no panel showed, and it hauled 160 t as without it).
        [Fact]
        public void LoadAmountControllerSetBesideTheListStopsTheHaulAtItsAmount()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                SimulationTests.OnDrift(model.ModelData, new RecipientLocationData { Name = "dump 2", Type = BaseLocation.LocationTypeEnum.Recipient }, 40);
                Click(form, "ribbonButtonControllerObjects_Click");
                ControllerObjectsForm screen = model.SubScreensForSimulation.OfType<ControllerObjectsForm>().Single();
                Answering(() => screen.Controls.OfType<Button>().Single(b => b.Text == "New load amount controller").PerformClick(),
                    On<InputForm>(f => { f.Controls.Find("textBoxAnswer", true)[0].Text = "OreLimit"; ((Button)f.Controls.Find("buttonOK", true)[0]).PerformClick(); }));
                ListBox existing = (ListBox)screen.Controls.Find("listBoxExistingLocations", true)[0];
                foreach (string dump in new[] { "dump", "dump 2" })
                {
                    existing.SelectedIndex = existing.FindStringExact(dump);
                    ((Button)screen.Controls.Find("buttonAdd", true)[0]).PerformClick();
                }
                Control amount = screen.Controls.Find("textBoxAmountWhenSwitch", true)[0];
                amount.Text = "40";
                MainWindow.Call(amount, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                MainWindow.Call(form, "SaveDirtyForms", model);
                RunBehindTheLicenceCheck(form, model);
                WaitFor(() => model.InterfaceLocked == LockTypeEnum.None && model.ModelData.Results != null);
                Assert.Equal(40000, model.ModelData.Results.Layout.Locations.Single(l => l.Name == "load").StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore]);
            }
        }

        // An empty name is refused with the setup screens' message and the name is asked again.
        [Fact]
        public void AnEmptyControllerNameIsRefused()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Current(form);
                Click(form, "ribbonButtonControllerObjects_Click");
                ControllerObjectsForm screen = model.SubScreensForSimulation.OfType<ControllerObjectsForm>().Single();
                List<string> seen = Answering(() => screen.Controls.OfType<Button>().Single(b => b.Text == "New load amount controller").PerformClick(),
                    On<InputForm>(f => { f.Controls.Find("textBoxAnswer", true)[0].Text = ""; ((Button)f.Controls.Find("buttonOK", true)[0]).PerformClick(); }),
                    OnMessageBox("OK"), On<InputForm>(f => ((Button)f.Controls.Find("buttonCancel", true)[0]).PerformClick()));
                Assert.Equal(3, seen.Count);
                Assert.Empty(model.ModelData.ControllerObjects);
            }
        }

        // The Vehicles screen's 3D model button (shown as MachineForm_Load shows it under licence object 23, the truck's
        // animation states listed as MainForm_Load allows them under their feature) shows a new truck's model view beside
        // the screen in a window wide enough, with its toolbar uncovered: Import object takes a DXF's face as the truck's
        // shape, Reset (Yes) gives the placeholder back, a click in the view picks nothing of it, and the state picked under
        // Object state is the one checked.
        [Fact]
        public void VehicleModelViewImportsResetsAndPicksAState()
        {
            // A polyface mesh: four corners and one face on them.
            string dxf = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            string[] corners = { "0\n20\n0\n30\n0", "4\n20\n0\n30\n0", "4\n20\n2\n30\n0", "0\n20\n2\n30\n2" };
            System.IO.File.WriteAllText(dxf, "0\nSECTION\n2\nENTITIES\n0\nPOLYLINE\n70\n64\n" + string.Concat(corners.Select(c => "0\nVERTEX\n10\n" + c + "\n70\n192\n"))
                + "0\nVERTEX\n10\n0\n20\n0\n30\n0\n70\n128\n71\n1\n72\n2\n73\n3\n74\n4\n0\nSEQEND\n0\nENDSEC\n0\nEOF\n");
            PelviNor.AdvancedFeatures.EnableVehicleAnimationStates = true;
            try
            {
                using (MainForm form = MainWindow.Create())
                {
                    // Wide enough for the view beside the screen's 820 pixels.
                    form.Width = 1200;
                    Click(form, "ribbonButtonVehicles_Click");
                    MachineForm screen = Current(form).SubScreensForSimulation.OfType<MachineForm>().Single();
                    Answering(() => ((Button)screen.Controls.Find("buttonNew", true)[0]).PerformClick(), On<NewMachine>(d =>
                    {
                        d.Controls.Find("textBoxMake", true)[0].Text = "TRK";
                        ComboBox types = (ComboBox)d.Controls.Find("comboBoxType", true)[0];
                        types.SelectedIndex = types.FindStringExact("Truck");
                        ((Button)d.AcceptButton).PerformClick();
                    }));
                    CheckBox button = (CheckBox)screen.Controls.Find("buttonObjectModel", true)[0];
                    // As MachineForm_Load shows it when licence object 23 is there.
                    button.Visible = true;
                    Assert.Empty(GuidesTests.Answering(() => MainWindow.Call(button, "OnClick", EventArgs.Empty), f => false, f => { }));
                    Controls.Object3DControl view = (Controls.Object3DControl)screen.Controls.Find("Object3DControl", true)[0];
                    ToolStrip bar = (ToolStrip)view.Controls.Find("c1ToolBar1", true)[0];
                    Assert.True(view.Visible && view.Width > 0);
                    Assert.DoesNotContain(view.Controls.Cast<Control>(), c => c != bar.Parent && c.Visible && c.Bounds.IntersectsWith(bar.Parent.Bounds));
                    Func<string, ToolStripItem> item = text => bar.Items.Cast<ToolStripItem>().Single(i => i.Text == text);

                    Answering(() => item("Import av object from DXF").PerformClick(), Tuple.Create<Type, Action<Form>>(typeof(CommonDialog).GetNestedType("DialogForm", System.Reflection.BindingFlags.NonPublic), d =>
                    {
                        d.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = dxf;
                        d.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                    }));
                    Assert.Single(view.TheVehicle.Vehicle3DModelData.VehicleGraphics.GetFaces());
                    Answering(() => item("Reset object's form").PerformClick(), OnMessageBox("Yes"));
                    Assert.Null(view.TheVehicle.Vehicle3DModelData.VehicleGraphics.GetFaces());
                    PelviNor.ViewPanel panel = view.ModelControl.ModelView.GetViews()[0];
                    PlanningDeleteTests.Click((Extensions.CommandListener)view.ModelControl.ModelView.GetListener(), panel, panel.Width / 2);

                    ToolStripDropDownButton states = (ToolStripDropDownButton)item("Choose state for object");
                    states.ShowDropDown();
                    states.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Broken").PerformClick();
                    states.ShowDropDown();
                    Assert.Equal(new[] { "Broken" }, states.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Text));
                    states.HideDropDown();
                }
            }
            finally
            {
                PelviNor.AdvancedFeatures.EnableVehicleAnimationStates = false;
                System.IO.File.Delete(dxf);
            }
        }

        // A wrong password leaves the program without a database; the right one, typed again for the same database, opens it.
        [Fact]
        public void DatabaseOpensWhenItsPasswordIsTypedAgain()
        {
            string database = DataStorage.CurrentDataBase.DataBase;
            System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)typeof(MainForm).Assembly
                .GetType("MineSimulator.SyvoLiaSettings").GetProperty("Default").GetValue(null);
            string location = (string)settings["DatabaseLocation"];
            DataStorage.DatabaseSettings registry = DataStorage.LoadDatabaseSettings(DataStorage.RegistryRoot);
            try
            {
                // The window opens on another database.
                using (new ScratchDatabase())
                using (MainForm form = MainWindow.Create())
                {
                    Action<string, Tuple<Type, Action<Form>>[]> choose = (password, more) => Answering(() => Click(form, "ribbonButtonDatabase_Click"),
                        new[] { On<Dialog_boxes.SettingsForm>(d =>
                        {
                            foreach (var box in new[] { Tuple.Create("textBoxServer", "127.0.0.1"), Tuple.Create("textBoxDatabase", database), Tuple.Create("textBoxUser", "minesim"), Tuple.Create("textBoxPassword", password) })
                                ((TextBox)MainWindow.Get(d, box.Item1)).Text = box.Item2;
                            d.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                        }) }.Concat(more).ToArray());
                    choose("wrong", new[] { OnMessageBox("OK") });
                    Assert.False(DataStorage.Instance.Initialized);
                    choose("minesim", new Tuple<Type, Action<Form>>[0]);
                    Assert.True(DataStorage.Instance.Initialized);
                    Assert.Equal(database, DataStorage.CurrentDataBase.DataBase);
                }
            }
            finally
            {
                settings["DatabaseLocation"] = location;
                settings.Save();
                DataStorage.SaveDatabaseSettings(DataStorage.RegistryRoot, registry);
            }
        }

        // The window initialises the work-manager plug-in with the model it loads; pointed at a server where no optimizer
        // listens (the stand-in's address is 127.0.0.1), the scheduler call reports the refusal.
        [Fact]
        public void SchedulerKeyWithNoOptimizerRunningKeepsTheProgram()
        {
            System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)typeof(IMOService.WorkManagement).Assembly
                .GetType("IMOService.IMOSettings").GetProperty("Default").GetValue(null);
            settings["BaseAddress"] = "127.0.0.2";
            try
            {
                using (MainForm form = MainWindow.Create())
                {
                    IMOService.WorkManagement plugin = (IMOService.WorkManagement)((List<SyvoLia.WorkManagement.IWorkManager>)MainWindow.Get(form, "WorkManagerPlugins"))[0];
                    Assert.Same(plugin, Current(form).ModelData.WorkManagerPlugin);
                    WaitFor(() => plugin.schedulerClient != null);
                    MainWindow.Call(form, "MainForm_KeyUp", form, new KeyEventArgs(Keys.F5 | Keys.Control | Keys.Alt));
                    Assert.Contains("refused", (string)MainWindow.Get(plugin.schedulerClient, "ErrorMessage"), StringComparison.OrdinalIgnoreCase);
                    plugin.schedulerClient.StopProcessing();
                }
            }
            finally
            {
                settings.Reload();
            }
        }

        // Segment length (Ctrl+F9), its rows sorted by two clicks on the Section header (drift 1 on top), with "abc" typed
        // as the top row's production length: OK shows the dialog's own message for drift 1 and the dialog stays open;
        // 700 typed instead goes to drift 1.
        [Fact]
        public void SegmentLengthReportsAProductionLengthThatIsNoNumber()
        {
            using (MainForm form = MainWindow.Create())
            {
                SimulationModelInfo model = Haulage(form);
                bool open = false;
                List<string> messages = GuidesTests.Answering(() => MainWindow.Call(form, "MainForm_KeyUp", form, new KeyEventArgs(Keys.F9 | Keys.Control)),
                    f => f is Dialog_boxes.SegmentLength, d =>
                    {
                        DataGridView grid = d.Controls[0].Controls.OfType<DataGridView>().Single();
                        foreach (SortOrder order in new[] { SortOrder.Ascending, SortOrder.Descending })
                        {
                            // Apart by more than the double-click time, as a user's two clicks.
                            Thread.Sleep(SystemInformation.DoubleClickTime);
                            MainWindow.Click(grid, grid.GetCellDisplayRectangle(0, -1, false));
                            WaitFor(() => grid.SortOrder == order);
                        }
                        grid.CurrentCell = grid[2, 0];
                        grid.BeginEdit(true);
                        grid.EditingControl.Text = "abc";
                        ((Button)d.AcceptButton).PerformClick();
                        open = d.Visible;
                        grid.EditingControl.Text = "700";
                        ((Button)d.AcceptButton).PerformClick();
                    });
                Assert.Equal(new[] { "The production length of drift 1 must be a number of zero or more." }, messages);
                Assert.True(open);
                Assert.Equal(new[] { 500.0, 700.0 }, model.ModelData.Layout.GetSectionList().Select(s => s.Length + s.ProductionDistanceDiff));
            }
        }

        // Runs in the work-manager plug-in's work mode (the plug-in's work method on the general settings screen,
        // each vehicle paired with the server's equipment through Match Vehicle) end with results: the haulage
        // model's, and with its second drift an LV heading for a drill rig (from the end of the first, where the
        // animated run takes it up) the next, whose requests and tasks are on the IMO server stand-in.
        [Fact]
        public void RunsInThePluginsWorkModeEndWithResultsAndLeaveTheHeadingsTasksOnTheServer()
        {
            IMOServer.Server server = new IMOServer.Server(80);
            server.Start();
            server.SetEquipment("[{\"Name\":\"Loader\"},{\"Name\":\"Truck\"},{\"Name\":\"Drill\"}]");
            try
            {
                using (MainForm form = MainWindow.Create())
                {
                    SimulationModelInfo model = Haulage(form);
                    SectionData drift = model.ModelData.Layout.Sections.Last();
                    drift.Name = "LV 100";
                    drift.ActivityCycle = new ActivityCycle(Guid.Empty) { Name = "Drilling" };
                    drift.ActivityCycle.AddActivity(new Activity(ActivityTypeEnum.Drilling, Guid.Empty));
                    MineVehicle loader = (MineVehicle)model.ModelData.Vehicles[0];
                    DrillrigVehicle drill = (DrillrigVehicle)DataStorage.CreateVehicle(MineVehicle.VehicleTypeEnum.Drillrig, "Drill", Guid.NewGuid());
                    drill.IdleLocationID = loader.IdleLocationID;
                    drill.ShiftScheduleGUID = loader.ShiftScheduleGUID;
                    drill.MechanicalAvailability = new Availability();
                    drill.AdvanceLength.ValueList[0] = 4;
                    model.ModelData.Vehicles.Add(drill);

                    IMOService.WorkManagement plugin = (IMOService.WorkManagement)model.ModelData.WorkManagerPlugin;
                    WaitFor(() => plugin.CommunicationState == SyvoLia.WorkManagement.CommunicationStateEnum.Connected);
                    // Each vehicle's row given the equipment of the same place in the list.
                    Answering(() => Ribbon3DCommandsTests.Click(((RibbonGroup)plugin.GetRibbonGroup()).Items.OfType<RibbonButton>().Single(b => b.Text == "Match Vehicle")),
                        On<IMOService.Form1>(d =>
                        {
                            foreach (DataGridViewRow row in ((DataGridView)d.Controls.OfType<TabControl>().Single().TabPages[1].Controls[0]).Rows)
                                row.Cells[1].Value = ((DataGridViewComboBoxCell)row.Cells[1]).Items[row.Index + 1];
                            d.AcceptButton.PerformClick();
                        }));
                    ComboBox modes = (ComboBox)model.SubScreensForSimulation.OfType<GeneralSettingsForm>().Single().Controls.Find("comboBoxWorkMode", true)[0];
                    modes.SelectedItem = modes.Items.OfType<Forms.WorkModeItem>().Single(i => i.Text == "DRAVEVIO work engine");
                    foreach (bool heading in new[] { false, true })
                    {
                        drift.DevelopmentSection = heading;
                        model.ModelData.Results = null;
                        Assert.Empty(GuidesTests.Answering(() =>
                        {
                            RunBehindTheLicenceCheck(form, model);
                            WaitFor(() => model.InterfaceLocked == LockTypeEnum.None && model.ModelData.Results != null);
                        }, f => false, f => { }));
                    }
                    using (WebClient client = new WebClient())
                        Assert.Equal(new[] { "LV 100.1", "LV 100.2", "LV 100.3", "LV 100.4", "LV 100.5" }, JsonConvert.DeserializeAnonymousType(
                            client.DownloadString("http://127.0.0.1/imo/api/OperatorStation/tasks/forequipmentandstatus/-1"), new[] { new { OrderNumber = "" } }).Select(t => t.OrderNumber));
                }
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
