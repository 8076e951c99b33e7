using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using MineSimulator.Forms;
using PelviNor;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class PlanningFormTests
    {
        // As MainForm's CreateFormsForSimulationModel makes it for a new model; a line drawn in its
        // layout editor is a section of the model's layout.
        [Fact]
        public void LayoutEditorEditsTheModelsLayout()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Form form;
            PlanningForm planning = Ribbon3DCommandsTests.Open(modelInfo, out form);
            DeveloperGUI gui = FindGui(planning);
            Assert.Same(modelInfo.ModelData.Layout, gui.ModelContent);
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
            {
                listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, x, 100, 0));
                listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
                listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
            }
            Assert.Single(modelInfo.ModelData.Layout.Sections);
            form.Close();
        }

        // The planning screen's Objects tab lists the layout's objects with the default columns, priority and area,
        // beside the tree column.
        [Fact]
        public void ObjectsTabShowsTheDefaultColumns()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Form form;
            PlanningForm planning = Ribbon3DCommandsTests.Open(modelInfo, out form);
            ((TabControl)planning.Controls.Find("tabControlDesignMode", true)[0]).SelectedIndex = 2;
            Application.DoEvents();
            C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)planning.Controls.Find("netFlexGridObjects", true)
                .Single(g => g.Parent is PlanningPartObjects);
            Assert.Equal("Priority, Area", string.Join(", ", Enumerable.Range(1, grid.Cols.Count - 1).Select(i => ((FieldInfo)grid.Cols[i].UserData).FieldType)));
            form.Close();
        }

        // A drift drawn on the planning screen, Segments chosen in the editor's Select list and the
        // drift clicked: its segment is selected.
        [Fact]
        public void SegmentsLevelSelectsTheClickedSegment()
        {
            Form form;
            ViewPanel view;
            CommandListener listener;
            DeveloperGUI gui = EditorWithADrift(out form, out view, out listener);
            ToolStripDropDownButton menu = ((ToolStrip)gui.Controls.Find("c1ToolBarTop", true)[0]).Items.OfType<ToolStripDropDownButton>().Single(b => b.Text == "Select");
            menu.ShowDropDown();
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Segments").PerformClick();
            PlanningDeleteTests.Click(listener, view, 150);
            Assert.True(((SegmentedSection)gui.ModelContent.GetSection(0)).Contains(Assert.Single(gui.ModelContent.GetSelection().GetSections().Cast<Section>())));
            form.Close();
        }

        // Selection region on the editor's toolbar is checked, and a drag over part of a drift then selects nothing
        // (the region must hold the whole drift); pressed again, it is unchecked and the same drag selects the drift.
        [Fact]
        public void SelectionRegionTogglesWholeOrPartDrag()
        {
            Form form;
            ViewPanel view;
            CommandListener listener;
            DeveloperGUI gui = EditorWithADrift(out form, out view, out listener);
            ToolStrip bar = (ToolStrip)gui.Controls.Find("c1ToolBarTop", true)[0];
            ToolStripDropDownButton menu = bar.Items.OfType<ToolStripDropDownButton>().Single(b => b.Text == "Select");
            menu.ShowDropDown();
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Sections/Objects").PerformClick();
            ToolStripButton region = bar.Items.OfType<ToolStripButton>().Single(b => b.Text == "Selection region");
            foreach (bool on in new[] { true, false })
            {
                region.PerformClick();
                listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, 80, 80, 0));
                listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, 80, 80, 0));
                listener.MouseMoved(view, new MouseEventArgs(MouseButtons.Left, 0, 150, 120, 0));
                listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, 150, 120, 0));
                Assert.Equal(on, region.Checked);
                Assert.Equal(on ? 0 : 1, gui.ModelContent.GetSelection().SectionCount);
            }
            form.Close();
        }

        // Place new object on the layout: the New object window lists the objects by name; closed with its close box,
        // it leaves the Select list and Draw polyline on, and a click on a drift selects it again.
        [Fact]
        public void NewObjectWindowListsNamesAndItsCloseEndsPlacing()
        {
            Form form;
            ViewPanel view;
            CommandListener listener;
            DeveloperGUI gui = EditorWithADrift(out form, out view, out listener);
            ToolStripItem[] buttons = ((ToolStrip)gui.Controls.Find("c1ToolBarTop", true)[0]).Items.Cast<ToolStripItem>().ToArray();
            buttons.Single(b => b.Text == "Select section").PerformClick();
            buttons.Single(b => b.Text == "Place new object on the layout").PerformClick();
            Form window = form.OwnedForms.Single(f => f.Controls.OfType<ObjectControl>().Any());
            ListBox list = window.Controls.OfType<ObjectControl>().Single().Controls.OfType<ListBox>().Single();
            Assert.Contains("Crusher", list.Items.Cast<object>().Select(i => i.ToString()));
            window.Close();
            Assert.True(buttons.Single(b => b.Text == "Select").Enabled && buttons.Single(b => b.Text == "Draw polyline").Enabled);
            PlanningDeleteTests.Click(listener, view, 150);
            Assert.Equal(1, gui.ModelContent.GetSelection().SectionCount);
            form.Close();
        }

        // The main window's planning screen: the layout editor's top toolbar lies above its view, and no other part
        // of the editor covers any of it.
        [Fact]
        public void EditorToolbarLiesAboveTheView()
        {
            using (new ScratchDatabase())
            using (MainForm main = MainWindow.Create())
            {
                C1DockingTab tabs = (C1DockingTab)MainWindow.Get(main, "c1DockingTab1");
                tabs.SelectedIndex = tabs.TabPages.Cast<C1DockingTabPage>().ToList().FindIndex(p => SubScreenBase.FormTypeEnum.Planning.Equals(p.Tag));
                Application.DoEvents();
                SimulationModelInfo modelInfo = (SimulationModelInfo)MainWindow.Get(main, "CurrentModel");
                DeveloperGUI gui = FindGui((PlanningForm)modelInfo.SubScreensForSimulation.Single(s => s is PlanningForm));
                Control dock = gui.Controls.Find("c1ToolBarTop", true)[0].Parent;
                ViewPanel view = gui.ModelView.GetViews()[0];
                Assert.True(view.RectangleToScreen(view.ClientRectangle).Top >= dock.RectangleToScreen(dock.ClientRectangle).Bottom);
                Assert.DoesNotContain(gui.Controls.Cast<Control>(), c => c != dock && c.Visible && c.Bounds.IntersectsWith(dock.Bounds));
            }
        }

        // The main window's planning screen at 1600x1000 and at 1024x768: each item of the layout editor's bottom Display, Show,
        // Show/hide objects and Show transport destination toolbars lies inside the dock that holds them, or behind its
        // toolbar's overflow button there, and no toolbar lies over another; clicked through the X server at 1024x768,
        // Show/hide objects hides the layout's objects, then shows them, and Show transport destination turns the marking of
        // the next selection's destinations on, then off. The top toolbar's Select list shows its name.
        [Fact]
        public void EditorBottomToolbarsLieInsideTheirDock()
        {
            using (new ScratchDatabase())
            using (MainForm main = MainWindow.Create())
            {
                main.Bounds = new System.Drawing.Rectangle(0, 0, 1600, 1000);
                C1DockingTab tabs = (C1DockingTab)MainWindow.Get(main, "c1DockingTab1");
                tabs.SelectedIndex = tabs.TabPages.Cast<C1DockingTabPage>().ToList().FindIndex(p => SubScreenBase.FormTypeEnum.Planning.Equals(p.Tag));
                Application.DoEvents();
                SimulationModelInfo modelInfo = (SimulationModelInfo)MainWindow.Get(main, "CurrentModel");
                PlanningForm planning = (PlanningForm)modelInfo.SubScreensForSimulation.Single(s => s is PlanningForm);
                LocationData crusher = new LocationData { Name = "crusher" };
                modelInfo.ModelData.Layout.AddObject(crusher);
                Control dock = planning.Controls.Find("c1ToolBarBottom", true)[0].Parent;
                ToolStrip[] bars = new[] { "c1ToolBarBottom", "c1ToolBarShow", "c1ToolBarShowHide", "c1ToolBar2" }.Select(name => (ToolStrip)dock.Controls[name]).ToArray();
                foreach (System.Drawing.Size size in new[] { new System.Drawing.Size(1600, 1000), new System.Drawing.Size(1024, 768) })
                {
                    main.Bounds = new System.Drawing.Rectangle(System.Drawing.Point.Empty, size);
                    Application.DoEvents();
                    System.Drawing.Rectangle shown = dock.RectangleToScreen(dock.ClientRectangle);
                    foreach (ToolStrip bar in bars)
                    {
                        Assert.DoesNotContain(bars, other => other != bar && other.Bounds.IntersectsWith(bar.Bounds));
                        foreach (ToolStripItem item in bar.Items.Cast<ToolStripItem>().Where(i => i.Available))
                            Assert.True(shown.Contains(bar.RectangleToScreen((item.IsOnOverflow ? bar.OverflowButton : item).Bounds)), item.Text);
                    }
                }
                // Clicked in the window the X screen (1280x1024 under xvfb-run) shows whole.
                foreach (bool second in new[] { false, true })
                {
                    MainWindow.Click(bars[2], bars[2].Items[0].Bounds);
                    MainWindow.Click(bars[3], bars[3].Items[0].Bounds);
                    MainWindowJobsTests.WaitFor(() => ((SceneElement)crusher).Visible == second && ((int)MainWindow.Get(planning, "SelectionInfoToShow") & 1) == (second ? 0 : 1));
                }
                ToolStrip top = (ToolStrip)FindGui(planning).Controls.Find("c1ToolBarTop", true)[0];
                Assert.Equal(ToolStripItemDisplayStyle.Text, top.Items.OfType<ToolStripDropDownButton>().Single(b => b.Text == "Select").DisplayStyle);
            }
        }

        // Two 200 m drifts whose ends are 3 m apart, Attach on the ribbon and the distance set to 5: the
        // gap and both drifts are listed, OK joins them; the joined point picked, Detach parts them again.
        [Fact]
        public void AttachJoinsAGapAndDetachPartsIt()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Vertex b = new Vertex(200, 0, 0), c = new Vertex(203, 0, 0);
            Drifts.Add(modelInfo.ModelData.Layout, new Vertex(0, 0, 0), b).Name = "West";
            Drifts.Add(modelInfo.ModelData.Layout, c, new Vertex(403, 0, 0)).Name = "East";
            Form form;
            PlanningForm planning = Ribbon3DCommandsTests.Open(modelInfo, out form);
            DeveloperGUI gui = FindGui(planning);
            Ribbon3DCommandsTests.Click(planning.GetCommandsFor3D(PlanningForm.MenuType.Visualization).Items.OfType<C1.Win.C1Ribbon.RibbonButton>().Single(x => x.Text == "Attach"));
            Control.ControlCollection dialog = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<AttachControl>()).Single().Controls[0].Controls;
            dialog.OfType<NumericUpDown>().Single().Value = 5;
            Assert.Equal(new object[] { "3.000 m" }, dialog.OfType<CheckedListBox>().Single().Items.Cast<object>());
            Assert.Equal(new object[] { "West", "East" }, dialog.OfType<ListBox>().Single(l => !(l is CheckedListBox)).Items.Cast<object>());
            dialog.OfType<Button>().Single(x => x.Text == "OK").PerformClick();
            Assert.True(b.ConnectsTo(c));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            int[] at = view.Project(200, 0, 0);
            listener.ActionPerformed(CommandsAndStates.SelectLine);
            listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, at[0], view.Height - at[1], 0));
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, at[0], view.Height - at[1], 0));
            listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, at[0], view.Height - at[1], 0));
            gui.TriggerEvent(CommandsAndStates.ObjectUnAttachFromPrevNext);
            Assert.False(b.ConnectsTo(c));
            form.Close();
        }

        // Set new rotation center, a click on a drift's end and a rotate drag: the view turns about that
        // end, which keeps its place in the view.
        [Fact]
        public void RotateDragTurnsAboutTheNewRotationCenter()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Drifts.Add(modelInfo.ModelData.Layout, new Vertex(0, 0, 0), new Vertex(200, 0, 0));
            Drifts.Add(modelInfo.ModelData.Layout, new Vertex(0, 0, 0), new Vertex(0, 100, 50));
            Form form;
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(modelInfo, out form));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            int[] end = view.Project(200, 0, 0), far = view.Project(0, 100, 50);
            gui.TriggerEvent(CommandsAndStates.SetRotationalCenter);
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, end[0], view.Height - end[1], 0));
            listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, end[0], view.Height - end[1], 0));
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            listener.MouseMoved(view, new MouseEventArgs(MouseButtons.Left, 0, 160, 130, 0));
            listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, 160, 130, 0));
            Assert.Equal(end, view.Project(200, 0, 0));
            Assert.NotEqual(far, view.Project(0, 100, 50));
            form.Close();
        }

        // A rotate drag, then Show front and Draw polyline (the commands their buttons send): the front
        // view takes the polyline, as a fixed view (else Draw polyline is refused in a message box).
        [Fact]
        public void DrawPolylineInTheFrontViewAfterARotateDrag()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Form form;
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(modelInfo, out form));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.RotateHorizontal);
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            listener.MouseMoved(view, new MouseEventArgs(MouseButtons.Left, 0, 160, 130, 0));
            listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, 160, 130, 0));
            listener.ActionPerformed(CommandsAndStates.ViewFront);
            Assert.True(view.IsFixedProjection());
            listener.ActionPerformed(CommandsAndStates.ObjectDrawPoly);
            foreach (int x in new[] { 100, 200 })
                PlanningDeleteTests.Click(listener, view, x);
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Right, 1, 200, 100, 0));
            listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Right, 1, 200, 100, 0));
            Assert.Single(modelInfo.ModelData.Layout.Sections);
            form.Close();
        }

        // New section on a polyline of three drifts' length: each of two vertices picked (left click) and
        // taken as a boundary (right click), then OK: the path between them becomes a section of its own.
        [Fact]
        public void NewSectionTakesThePathBetweenTwoMarkedVertices()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Form form;
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(modelInfo, out form));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.ObjectDrawPoly);
            foreach (int x in new[] { 100, 200, 300, 400 })
                PlanningDeleteTests.Click(listener, view, x);
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Right, 1, 400, 100, 0));
            listener.ActionPerformed(CommandsAndStates.SectionNewBegin);
            foreach (int x in new[] { 200, 300 })
            {
                PlanningDeleteTests.Click(listener, view, x);
                listener.MousePressed(view, new MouseEventArgs(MouseButtons.Right, 1, x, 100, 0));
            }
            Control.ControlCollection dialog = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<SectionControl>()).Single().Controls;
            Assert.Equal(new object[] { gui.ModelContent.GetSection(0).Name }, dialog.OfType<ListBox>().Single().Items.Cast<object>());
            dialog.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            Assert.Single(modelInfo.ModelData.Layout.Sections.Cast<Section>().Last().GetGraph().OfType<Edge>());
            form.Close();
        }

        /// <summary>The planning screen's editor of a new model, with a drift drawn from x 100 to 200.</summary>
        private static DeveloperGUI EditorWithADrift(out Form form, out ViewPanel view, out CommandListener listener)
        {
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form));
            view = gui.ModelView.GetViews()[0];
            listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
                PlanningDeleteTests.Click(listener, view, x);
            return gui;
        }

        private static DeveloperGUI FindGui(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                DeveloperGUI gui = c as DeveloperGUI ?? FindGui(c);
                if (gui != null)
                    return gui;
            }
            return null;
        }
    }
}
