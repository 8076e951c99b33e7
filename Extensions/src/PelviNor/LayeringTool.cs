/*
 * Drives a layer management panel over the current drawing model. Exec reads the model from
 * mainControl, which must first be set through localContext, creates a CommandHandler and opens
 * the panel. Later public operations use that handler without a null check, so Exec must have run
 * first. Each operation follows the same order: change the layers through the handler, refresh the
 * panel, redraw the whole drawing, then report a command to the manager through ShowCommand.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class LayeringTool: MiningTool
    {
        protected DeveloperGUI   mainControl;
        protected SceneGraph     currentDrawingModel;
        protected CommandHandler handler;
        ActionListener           eventManager;

        List<DrawingLayer> layers;
        LayerControl layerGUI;

        public bool SelfControlledForm = true;

        public LayeringTool()
                    : base(ToolCategoryEnum.Advanced_Stuff)
        {
            layers = new List<DrawingLayer>() { new DrawingLayer("Default") };
        }

        //-------------------------------------------------------------------
        //  API

        /// <summary>
        /// Standard method for executing tool commands.
        /// </summary>
        public override void Exec()
        {
            if (mainControl != null)
            {
                currentDrawingModel = mainControl.ModelContent;
                eventManager = mainControl.ModelView.GetListener();
                // The handler made here is reused by every later layer operation in this tool.
                handler = new CommandHandler(currentDrawingModel);

                OpenLayer();
            }
        }

        public void OpenLayer()
        {
            // Make sure the command is not part of a command combination
            handler.BeginLayer();

            DevManager dm = mainControl.GetManager();

            // The panel is built only once and then reused; the form's Closed delegate resets it
            // so the next call builds a fresh one.
            if (layerGUI == null)
            {
                layerGUI = new LayerControl(dm.RegistryRoot);
                // The panel starts with the model's layer list, and this tool is passed as its
                // owner.
                layerGUI.Init(currentDrawingModel.GetLayers(), this, "Layers");

                // When false, no form is created here, but the panel is still registered with the
                // manager below.
                if(SelfControlledForm)
                {
                    Form layerFrame;
                    layerFrame = mainControl.CreateSubForm(layerGUI, layerGUI.GetText(), false, true);
                    // Closing the frame drops the window, so the next OpenLayer builds a new one.
                    layerFrame.Closed += delegate { layerGUI = null; dm.LayerGUI = null; };
                }
                
                dm.LayerGUI = layerGUI;
            }

            // Fills the panel with the current layers and the layers of the selection, for a new
            // or reused panel alike.
            Repaint();

            dm.ShowCommand(CommandsAndStates.TOOL_ADMINLAYERS);
        }

        public void CloseLayer()
        {
            // Make sure the command is not part of a command combination
            handler.BeginLayer();

            DevManager dm = mainControl.GetManager();

            if (layerGUI != null)
            {
                // layerGUI is cleared before Close, so the Closed delegate only nulls values that
                // are already null.
                Form f = (Form)layerGUI.Parent;
                layerGUI = null;
                f.Close();

                dm.LayerGUI = layerGUI;
            }

            // The command is reported even when no panel was open.
            dm.ShowCommand(CommandsAndStates.TOOL_ADMINLAYERS);
        }

        public void Repaint()
        {
            // Updates only the panel; callers redraw the drawing separately through dm.RepaintAll.
            if (layerGUI != null)
            {
                layerGUI.UpdateInterface(currentDrawingModel.GetLayers(), currentDrawingModel.GetSelection().GetLayers());
            }
        }

        public void ZoomToArea()
        {
            // eventManager is set only by Exec, so before that the zoom request is silently
            // ignored.
            if (eventManager != null)
                eventManager.ActionPerformed(CommandsAndStates.SCALE_DRAWING_TO_SELECTION);
        }

        public void ToggleLayerVisibility()
        {
            // Without an index, the handler alone decides which layer is toggled; the overload
            // below names the layer by index.
            handler.ToggleLayerVisibility();

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_ADMINLAYERS);
        }

        public void ToggleLayerVisibility(int index)
        {
            handler.ToggleLayerVisibility(index);

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_ADMINLAYERS);
        }

        public void SelectLayer(int index)
        {
            handler.SelectLayer(index);

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_SELECTLAYER);
        }

        public void AddSelectionToLayer()
        {
            handler.AddSelectionToLayer();

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_ADDTOLAYER);
        }

        public void ClearLayer()
        {
            handler.ClearLayer();

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_CLEARLAYER);
        }

        /// <summary>
        /// Creating a layer reports the same command as AddSelectionToLayer, and DeleteLayer
        /// reports the same command as ClearLayer.
        /// </summary>
        public void CreateNewLayer()
        {
            handler.AddNewLayer();

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_ADDTOLAYER);
        }

        public void DeleteLayer()
        {
            handler.RemoveLayer();

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_CLEARLAYER);
        }
        
        public void MergeLayers()
        {
            handler.MergeLayers();

            DevManager dm = mainControl.GetManager();
            Repaint();
            dm.RepaintAll();
            dm.ShowCommand(CommandsAndStates.TOOL_MERGELAYERS);
        }

        /// <summary>
        /// Indicate handled commands
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override bool Handles(CommandsAndStates command)
        {
            // Only TOOL_ADMINLAYERS is accepted, even though the operations report other commands
            // through ShowCommand.
            return (command == handledCommand);
        }

        //-------------------------------------------------------------------
        // Abstract members

        protected override CommandsAndStates handledCommand { get { return CommandsAndStates.TOOL_ADMINLAYERS; } }
        // set/get the local context of the tool. Needed for correct undo and redo in toolset
        protected override object localContext
        {
            // Any value that is not a DeveloperGUI makes this cast throw.
            set { mainControl = (DeveloperGUI)value; }
            get { return mainControl; }
        }

    }
}
