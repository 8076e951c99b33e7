using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Extensions;
using MineSimulator.Forms;
using PelviNor;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Xunit;

namespace MineSimulator.Tests
{
    public class Ribbon3DCommandsTests
    {
        // The planning screen's Visualization group, as MainForm's ShowMenusFor3D puts it on the Start
        // tab: pressing Show axis, Show direction and White background changes the editor's view.
        [Fact]
        public void VisualizationButtonsChangeTheLayoutView()
        {
            Form form;
            PlanningForm planning = Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form);
            RibbonGroup group = planning.GetCommandsFor3D(PlanningForm.MenuType.Visualization);
            ViewPanel view = Guis(planning).First().ModelView.GetViews()[0];
            foreach (string button in new[] { "Show axis", "Show direction", "White background" })
                Press(group.Items.OfType<RibbonToggleButton>().Single(b => b.Text == button));
            Assert.True(view.GetGraphics(ViewFeatures.Axis).IsVisible());
            Assert.True(view.GetGraphics(ViewFeatures.SECTIONDIRECTION).IsVisible());
            Assert.Equal(Color.White.ToArgb(), view.GetBackground().ToArgb());
            Press(group.Items.OfType<RibbonToggleButton>().Single(b => b.Text == "Show axis"));
            Assert.False(view.GetGraphics(ViewFeatures.Axis).IsVisible());
            form.Close();
        }

        // Layers opens the layer window, again after it was closed: New adds a layer to the model's
        // layout, unticking it hides it.
        [Fact]
        public void LayersButtonOpensTheLayerWindow()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Form form;
            PlanningForm planning = Open(modelInfo, out form);
            RibbonButton layers = planning.GetCommandsFor3D(PlanningForm.MenuType.Visualization).Items.OfType<RibbonButton>().Single(b => b.Text == "Layers");
            Click(layers);
            Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<LayerControl>().Any()).Close();
            Click(layers);
            LayerControl window = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<LayerControl>()).Single();
            Control.ControlCollection buttons = window.Controls.OfType<FlowLayoutPanel>().Single().Controls;
            buttons.OfType<Button>().Single(b => b.Text == "New").PerformClick();
            CheckedListBox list = window.Controls.OfType<CheckedListBox>().Single();
            Layer layer = (Layer)Assert.Single(modelInfo.ModelData.Layout.GetLayers());
            Assert.True(list.GetItemChecked(0) && layer.IsVisible());
            list.SetItemChecked(0, false);
            Assert.False(layer.IsVisible());
            form.Close();
        }

        // 3D settings, its View layout page, Two views and Four views: the editor's two views stand side
        // by side, then its four views fill its view area.
        [Fact]
        public void TwoAndFourViewLayoutsAreApplied()
        {
            Form form;
            PlanningForm planning = Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form);
            DeveloperGUI gui = Guis(planning).First();
            Click(planning.GetCommandsFor3D(PlanningForm.MenuType.Visualization).Items.OfType<RibbonButton>().Single(b => b.Text == "3D settings"));
            SettingsMultiControl settings = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<SettingsMultiControl>()).Single();
            TreeView pages = settings.Controls.OfType<TreeView>().Single();
            pages.SelectedNode = pages.Nodes.Cast<TreeNode>().Single(n => n.Text == "View layout");
            Control.ControlCollection radios = settings.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<ViewLayoutControl>()).Single().Controls[0].Controls;
            radios.OfType<RadioButton>().Single(r => r.Text == "Two views").PerformClick();
            Control[] two = gui.GetViewArea().Controls.Cast<Control>().ToArray();
            Assert.True(two.Length == 2 && two[1].Size == two[0].Size && two[1].Left > two[0].Right && two[1].Top == two[0].Top);
            radios.OfType<RadioButton>().Single(r => r.Text == "Four views").PerformClick();
            Control[] views = gui.GetViewArea().Controls.Cast<Control>().ToArray();
            Assert.Equal(gui.ModelView.GetViews(), views);
            Assert.Equal(4, views.Select(v => v.Bounds).Distinct().Count());
            settings.FindForm().Close();
            form.Close();
        }

        // 3D settings and each page it shows (Section profiles, View layout, Background grid, Direction indicator, Point properties,
        // Video card): each of a page's fields (its boxes, names and check boxes, on the page or in its panels) lies whole inside
        // the settings area, and a check box or radio button is at least as wide as its text.
        [Fact]
        public void SettingsPagesShowTheirFieldsWhole()
        {
            Form form;
            PlanningForm planning = Open(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"), out form);
            Click(planning.GetCommandsFor3D(PlanningForm.MenuType.Visualization).Items.OfType<RibbonButton>().Single(b => b.Text == "3D settings"));
            SettingsMultiControl settings = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<SettingsMultiControl>()).Single();
            TreeView pages = settings.Controls.OfType<TreeView>().Single();
            foreach (TreeNode node in pages.Nodes)
            {
                pages.SelectedNode = node;
                Control page = settings.Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Fill).Controls[0];
                Rectangle shown = Rectangle.Intersect(page.RectangleToScreen(page.ClientRectangle), page.Parent.RectangleToScreen(page.Parent.ClientRectangle));
                foreach (Control field in page.Controls.Cast<Control>().SelectMany(c => c is Panel ? c.Controls.Cast<Control>() : new[] { c }))
                    Assert.True(shown.Contains(field.RectangleToScreen(field.ClientRectangle)) && (!(field is ButtonBase) || field.Width >= TextRenderer.MeasureText(field.Text, field.Font).Width), node.Text + ": " + field.Text);
            }
            settings.FindForm().Close();
            form.Close();
        }

        // As MainForm's CreateFormsForSimulationModel makes the planning screen.
        internal static PlanningForm Open(SimulationModelInfo modelInfo, out Form form)
        {
            PlanningForm planning = new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists) { Dock = DockStyle.Fill };
            form = new Form { ClientSize = new Size(800, 600) };
            form.Controls.Add(planning);
            form.Show();
            Application.DoEvents();
            return planning;
        }

        // A click on a toggle button: it flips, then raises Click.
        internal static void Press(RibbonToggleButton button)
        {
            button.Pressed = !button.Pressed;
            Click(button);
        }

        internal static void Click(RibbonButton button)
        {
            typeof(RibbonButton).GetMethod("PerformClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button, null);
        }

        internal static System.Collections.Generic.IEnumerable<DeveloperGUI> Guis(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is DeveloperGUI)
                    yield return (DeveloperGUI)c;
                foreach (DeveloperGUI gui in Guis(c))
                    yield return gui;
            }
        }
    }
}
