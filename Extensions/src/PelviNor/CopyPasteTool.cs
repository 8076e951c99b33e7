using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using SyvoLia.Baseclasses;
using Extensions;

namespace PelviNor
{
    /// <summary>
    /// The CopyPasteTool is a tool for copying and pasting graphs and sections. It implements basic functionality 
    /// to copy a graph from the model into the clipboard and paste it back, by serializing a SceneGraph object.
    /// </summary>
    public class CopyPasteTool : MiningTool
    {
        private DeveloperGUI mainControl;

        /// <summary>
        /// Constructor of the CopyPasteTool.
        /// </summary>
        public CopyPasteTool()
            : base(ToolCategoryEnum.Edit) { }

        /// <summary>
        /// Copies the selected sections and/or lines into the clipboard.
        /// </summary>
        /// <param name="drawingModel">The model where the copy will be created from.</param>
        /// <returns>true if something was selected or false if not.</returns>
        public static bool CopySelectedToClipboard(SceneGraph drawingModel)
        {
            SceneGraph copyOfSelection = Copy(drawingModel);
            if (copyOfSelection.ContainsSections) //at least one section exists
            {
                copyOfSelection.ResetBeforeSave();
                copyOfSelection.GetGraph().OverrideDataInflation = true;
                Save(copyOfSelection);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pastes the contents of the clipboard if the SMFormat is present into the given model.
        /// </summary>
        /// <param name="drawingModel">The model where the contents of the clipboard will be pasted to.</param>
        /// <returns>True if pasted or false if not.</returns>
        public static bool PasteFromClipboard(SceneGraph drawingModel)
        {
            if (IsDataPresent) //the clipboard holds a SceneGraph
            {
                SceneGraph copyOfSelection = Load();
                Paste(drawingModel, copyOfSelection);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Executes the CopyPasteTool, by analysing the given command that the user wants to execute.
        /// </summary>
        public override void Exec()
        {
            if(this.mainControl != null)
            {
                SceneGraph drawingModel = this.mainControl.ModelContent;

                switch (this.state)
                {
                    case CommandsAndStates.COMMANDCOPY:
                        {
                            CopySelectedToClipboard(drawingModel);
                            break;
                        }
                    case CommandsAndStates.COMMANDPASTE:
                        {
                            PasteFromClipboard(drawingModel);
                            this.mainControl.RepaintAll();
                            break;
                        }
                    default:
                        {
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Analyzes if the executed command is right for this tool and handles it if that is the case.
        /// </summary>
        /// <returns>True if the command is right for this tool or false if not.</returns>
        protected override bool Handles(CommandsAndStates command)
        {
            return command == CommandsAndStates.COMMANDCOPY || command == CommandsAndStates.COMMANDPASTE;
        }

        /// <summary>
        /// Builds a new SceneGraph holding the selected lines and sections of the model.
        /// </summary>
        /// <param name="drawingModel">The model to copy the selection from.</param>
        /// <returns>Returns a copy of the selection.</returns>
        private static SceneGraph Copy(SceneGraph drawingModel)
        {
            SceneGraph selectedLines = drawingModel.GetSelection();
            SceneGraph copyOfSelection = new SceneGraph();

            if (selectedLines.ContainsDrawingElements)
            {
                // only get the edges because they contain sections
                List<Edge> edges = selectedLines.Lines;
                for (int i = 0; i < edges.Count; i++)
                {
                    copyOfSelection.AddGraphElement(edges[i]);
                    if (!copyOfSelection.ContainsSection(edges[i].Section))
                    {
                        copyOfSelection.AddSection(edges[i].Section);
                    }
                }
            }

            if (selectedLines.ContainsSections)
            {
                ArrayList sections = selectedLines.GetSections();

                for (int i = 0; i < sections.Count; i++)
                {
                    if (drawingModel.ContainsSection((Section)sections[i]))
                    {
                        Section actualSection = (Section)sections[i];
                        if (!copyOfSelection.ContainsSection(actualSection))
                        {
                            copyOfSelection.AddSection(actualSection);
                        }

                        GraphList actualGraph = actualSection.GetGraph();
                        for (int j = 0; j < actualGraph.Count; j++)
                        {
                            Graph edge = actualGraph[j];
                            if (edge is Edge && !copyOfSelection.ContainsGraphElement(edge))
                            {
                                Edge e = (Edge)actualGraph[j];
                                copyOfSelection.AddGraphElement(e);
                            }
                        }
                    }
                    else
                    {
                        // this must mean that we selected the whole section from a different scene so add the section
                        Section actualSection = (Section)sections[i];
                        GraphList actualGraph = actualSection.GetGraph();
                        for (int j = 0; j < actualGraph.Count; j++)
                        {
                            Graph edge = actualGraph[j];
                            if (edge is Edge && !copyOfSelection.ContainsGraphElement(edge))
                            {
                                Edge e = (Edge)actualGraph[j];
                                copyOfSelection.AddGraphElement(e);
                                if (!copyOfSelection.ContainsSection(e.Section))
                                {
                                    copyOfSelection.AddSection(e.Section);
                                }
                            }
                        }
                    }
                }
            }

            return copyOfSelection;
        }

        /// <summary>
        /// Pastes the COPY action that was made with the Copy static method.
        /// Please note that these are not merely the diff of two graphs or sections, but the scene and 
        /// graph are renamed and the colour is also changed.
        /// </summary>
        /// <param name="drawingModel">The model to paste the action into.</param>
        /// <param name="copyOfSelection">The copy of the selection to be pasted.</param>
        private static void Paste(SceneGraph drawingModel, SceneGraph copyOfSelection)
        {
            copyOfSelection.SetReferences(true, null, null);
            copyOfSelection.ValidateSections();

            List<Graph> graphs = copyOfSelection.GetGraph().Select(kvp => kvp.Value).ToList();
            ArrayList sections = copyOfSelection.GetSections();

            foreach (Graph graph in graphs)
            {
                graph.GenerateNewID2();
            }

            foreach (SectionData s in sections)
            {
                s.GenerateNewID();
            }

            foreach (Graph graph in graphs)
            {
                drawingModel.AddGraph(graph);
            }

            foreach (SectionData s in sections)
            {
                s.Colour = new Colour().RGBa;
                string name = s.Name + " - copy";
                if (drawingModel.ContainsSection(name))
                {
                    int i = 2;
                    String name2 = string.Format("{0} ({1})", name, i++);
                    while (drawingModel.ContainsSection(name2))
                    {
                        name2 = string.Format("{0} ({1})", name, i++);
                    }

                    name = name2;
                }
                s.Name = name;

                drawingModel.AddSection(s);

                drawingModel.GetSelection().AddSection(s);
            }
        }

        /// <summary>
        /// Saves the SceneGraph into the clipboard.
        /// </summary>
        private static void Save(SceneGraph drawingModel)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            byte[] bytes = null;
            try
            {
                bf.Serialize(ms, drawingModel);
                bytes = ms.ToArray();
                ms.Close();
                ms.Dispose();
                ms = null;
            }
            catch (Exception)
            {
                if (ms != null && ms.CanRead)
                {
                    ms.Close();
                }
                throw;
            }

            DataObject copyObject = new DataObject(SMFormat.Name, bytes);
            Clipboard.SetDataObject(copyObject);
        }

        /// <summary>
        /// Loads and deserializes SceneGraph object from the clipboard.
        /// </summary>
        /// <returns>Returns the SceneGraph Object from the clipboard.</returns>
        private static SceneGraph Load()
        {
            SceneGraph copyOfSelection = null;
            IDataObject data = Clipboard.GetDataObject();
            MemoryStream ms = null;

            byte[] bytes = (byte[])data.GetData(SMFormat.Name);

            if (bytes != null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SimBasics.OwnTypesDeserializationBinder();
                Framework.Serialization.Binder.SetBinders(null, bf.Binder);
                ms = new System.IO.MemoryStream(bytes);
                try
                {
                    copyOfSelection = (SceneGraph)bf.Deserialize(ms);
                }
                finally
                {
                    Framework.Serialization.Binder.RestorePreviousBinder();
                }
            }

            return copyOfSelection;
        }

        public static bool ClipboardContainsData => Clipboard.ContainsData(SMFormat.Name);

        public static bool IsDataPresent => Clipboard.GetDataObject().GetDataPresent(SMFormat.Name);

        protected override CommandsAndStates handledCommand
        {
            get { return CommandsAndStates.COMMANDCOPY; }
        }

        protected override object localContext
        {
            get
            {
                return this.mainControl;
            }
            set
            {
                this.mainControl = (DeveloperGUI)value;
            }
        }

        public static DataFormats.Format SMFormat = DataFormats.GetFormat("SyvoLiaFormat");

        public void MousePressed(object sender, MouseEventArgs e) { }
    }
}
