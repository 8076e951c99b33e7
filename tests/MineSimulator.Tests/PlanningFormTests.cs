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
            PlanningForm planning = new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists) { Dock = DockStyle.Fill };
            Form form = new Form { ClientSize = new System.Drawing.Size(800, 600) };
            form.Controls.Add(planning);
            form.Show();
            Application.DoEvents();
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

        // A drift drawn on the planning screen, Segments chosen in the editor's Select list and the
        // drift clicked: its segment is selected.
        [Fact]
        public void SegmentsLevelSelectsTheClickedSegment()
        {
            Form form;
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
                PlanningDeleteTests.Click(listener, view, x);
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
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
                PlanningDeleteTests.Click(listener, view, x);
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
            DeveloperGUI gui = FindGui(Ribbon3DCommandsTests.Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form));
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
                PlanningDeleteTests.Click(listener, view, x);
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
