/*
 * Draws a drift in the planning editor, selects it and deletes it through the editor's delete
 * command, answering the confirmation question from a timer. It then checks that both the layout's
 * section list and its graph are empty. The Click helper is shared with the other planning test
 * classes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using MineSimulator.Forms;
using PelviNor;
using SimDataStorage;
using Xunit;

namespace MineSimulator.Tests
{
    public class PlanningDeleteTests
    {
        // A drift drawn on the planning screen, chosen and removed with the editor's Remove button
        // and OK in its question: the model's layout and the screen's section list lose it.
        [Fact]
        public void RemoveButtonDeletesTheDriftFromThePlan()
        {
            SimulationModelInfo modelInfo = new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model");
            Form form;
            PlanningForm planning = Ribbon3DCommandsTests.Open(modelInfo, out form);
            DeveloperGUI gui = Ribbon3DCommandsTests.Guis(planning).First();
            ViewPanel view = gui.ModelView.GetViews()[0];
            CommandListener listener = (CommandListener)gui.ModelView.GetListener();
            listener.ActionPerformed(CommandsAndStates.DrawLines);
            foreach (int x in new[] { 100, 200 })
                Click(listener, view, x);
            listener.ActionPerformed(CommandsAndStates.SelectSection);
            Click(listener, view, 150);
            // The question is shown before the delete command returns, so this timer is started
            // first. It polls the open forms other than the host for an OK button, stops itself
            // and clicks it.
            Timer ok = new Timer { Interval = 100 };
            ok.Tick += (s, e) =>
            {
                Button answer = Application.OpenForms.Cast<Form>().Where(f => f != form).SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == "OK");
                if (answer != null)
                {
                    ok.Stop();
                    answer.PerformClick();
                }
            };
            ok.Start();
            gui.TriggerEvent(CommandsAndStates.ObjectDelete);
            ok.Dispose();
            // The drift must leave both the section list and the graph.
            Assert.Empty(modelInfo.ModelData.Layout.Sections);
            Assert.Empty(modelInfo.ModelData.Layout.GetGraph());
            form.Close();
        }

        /// <summary>
        /// The move comes before the press, so the listener sees the cursor at the point it then
        /// clicks; y stays at 100.
        /// </summary>
        internal static void Click(CommandListener listener, ViewPanel view, int x)
        {
            listener.MouseMoved(view, new MouseEventArgs(MouseButtons.None, 0, x, 100, 0));
            listener.MousePressed(view, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
            listener.MouseReleased(view, new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0));
        }
    }
}
