using System;
using System.Windows.Forms;
using Extensions;
using MineSimulator.Forms;
using PelviNor;
using SimDataStorage;
using Xunit;

namespace MineSimulator.Tests
{
    public class ImportExportFormatsTests
    {
        // The Import and Export ribbon buttons ask the planning screen for the layout editor's
        // formats; each needs a licensed feature, so without a key none is offered though the
        // editor has them.
        [Fact]
        public void EditorFormatsNeedALicence()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            PlanningForm planning = new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists) { Dock = DockStyle.Fill };
            Form form = new Form();
            form.Controls.Add(planning);
            form.Show();
            Application.DoEvents();
            DeveloperGUI gui = Find(planning);
            Assert.NotEmpty(gui.ManageTool(ManageToolInfo.DefinedTools.DXFDrawingImport, ManageToolInfo.Action.SupportedFormatInfo).ImportFormats);
            Assert.NotEmpty(gui.ManageTool(ManageToolInfo.DefinedTools.ExportDesign, ManageToolInfo.Action.SupportedFormatInfo).ExportFormats);
            Assert.Null(planning.GetImportExportFormatsFrom3DEngine(true));
            Assert.Null(planning.GetImportExportFormatsFrom3DEngine(false));
            form.Close();
        }

        private static DeveloperGUI Find(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                DeveloperGUI gui = c as DeveloperGUI ?? Find(c);
                if (gui != null)
                    return gui;
            }
            return null;
        }
    }
}
