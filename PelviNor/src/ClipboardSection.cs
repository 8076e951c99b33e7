/*
 * Moves the selected sections and graph elements of a SceneGraph through the Windows clipboard.
 * CopySelectedToClipboard fills a new instance's two lists from the current selection, then
 * serializes the whole instance with BinaryFormatter into a byte array stored under the SMFormat
 * name. PasteFromClipboard deserializes it again, and Paste links the copied objects, gives them
 * new IDs and renames each section with a " - copy" suffix. It then adds the elements before the
 * sections and selects the new sections. The two lists are the only state carried between the copy
 * and the paste.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using SyvoLia.Baseclasses;

namespace PelviNor
{
    [Serializable]
    public class ClipboardSection
    {
        /// <summary>
        /// copy the selected elements
        /// </summary>
        /// <param name="drawingModel"></param>
        /// <returns></returns>
        public static bool CopySelectedToClipboard(SceneGraph drawingModel)
        {
            ClipboardSection clipData = new ClipboardSection();
            // Copy reports success only when at least one section was collected, so nothing is
            // written to the clipboard otherwise.
            bool result = clipData.Copy(drawingModel);
            if (result)
            {
                // delete old IDs
                drawingModel.ResetBeforeSave();
                ClipboardSection.Save(clipData);
                return true;
            }

            return false;
        }

        public static bool PasteFromClipboard(SceneGraph drawingModel)
        {
            // Without data in SMFormat the clipboard is left alone and the call returns false.
            if (ClipboardSection.IsDataPresent)
            {
                ClipboardSection clipData = ClipboardSection.Load();
                clipData.Paste(drawingModel);
                return true;
            }

            return false;
        }

        /// <summary>
        /// This one format name is used by Save, Load and both presence checks, so copy and paste
        /// must agree on it.
        /// </summary>
        public static DataFormats.Format SMFormat = DataFormats.GetFormat("SyvoLiaFormat");

        public static bool ClipboardContainsData
        {
            get
            {
                return Clipboard.ContainsData(SMFormat.Name);
            }
        }

        public static bool IsDataPresent
        {
            get
            {
                IDataObject iData = Clipboard.GetDataObject();
                return iData.GetDataPresent(SMFormat.Name);
            }
        }

        /// <summary>
        /// Private, so instances come only from the copy path or from deserialization.
        /// </summary>
        private ClipboardSection()
        {
        }

        /// <summary>
        /// copy the selected elements
        /// </summary>
        /// <param name="drawingModel"></param>
        /// <returns></returns>
        private bool Copy(SceneGraph drawingModel)
        {
            // Both lists start fresh on each call, so nothing from an earlier copy is carried
            // over.
            copiedSections = new List<Section>();
            copiedContent = new GraphList();
            
            ArrayList selectedSections = drawingModel.GetSelection().GetSections();
            if (selectedSections.Count > 0)
            {
                // Only the first selected entry decides the branch: if the model holds it as a
                // real section, every entry is treated as a section; otherwise each entry is
                // resolved with GetSectionAt.
                if (drawingModel.ContainsSection((Section)selectedSections[0]))
                {
                    int i = 0;
                    for (; i < selectedSections.Count; i++)
                    {
                        copiedSections.Add((Section)selectedSections[i]);

                        // select all contained graph elements
                        GraphList graphList = copiedSections[i].GetGraph();
                        foreach(Graph tmpGraphElement in graphList)
                        {
                            // Elements can be reached through more than one section, so they are
                            // added only once.
                            if (!copiedContent.Contains(tmpGraphElement))
                            {
                                copiedContent.Add(tmpGraphElement);
                            }
                        }
                    }
                }
                else
                {
                    // it seems that the selection contains only vertices and no sections
                    // => add all sections, which contain at least one vertex
                    for (int i = 0; i < selectedSections.Count; i++)
                    {
                        Section sectionIndicator = (Section)selectedSections[i];
                        Section section = drawingModel.GetSectionAt(sectionIndicator);
                        if (!copiedSections.Contains(section))
                        {
                            copiedSections.Add(section);
                        }

                        // select all contained elements
                        GraphList graphList = sectionIndicator.GetGraph();
                        foreach(Graph tmpGraphElement in graphList)
                        {
                            if (!copiedContent.Contains(tmpGraphElement))
                            {
                                copiedContent.Add(tmpGraphElement);
                            }
                        }
                    }
                }
            } // if (selectedSections.Count > 0)
            else
            {
                // check for selected vertices and edges
                ElementList selectedVertices = drawingModel.GetSelection().GetGraph();
                if (selectedVertices.Count > 0)
                {
                    foreach(KeyValuePair<Guid, Graph> tmpGraphItem in selectedVertices)
                    {
                        Graph tmpGraphElement = tmpGraphItem.Value;

                        // clone special cases
                        //
                        if (tmpGraphElement is Edge) // it's an edge
                        {
                            Edge edge = (Edge)tmpGraphElement;
                            // Each edge is kept with its two endpoint vertices, in the order
                            // begin, edge, end, with the vertices deduplicated.
                            if (!copiedContent.Contains(edge.Begin))
                            {
                                copiedContent.Add(edge.Begin);
                            }
                            copiedContent.Add(edge);
                            if (!copiedContent.Contains(edge.End))
                            {
                                copiedContent.Add(edge.End);
                            }

                            // The edge's owning section is recorded so the paste has a section to
                            // place it in.
                            if (!copiedSections.Contains(edge.Section))
                            {
                                copiedSections.Add(edge.Section);
                            }
                        }
                    } // for
                }
            }

            return (copiedSections.Count > 0);
        }

        /// <summary>
        /// insert into the drawingModel
        /// </summary>
        /// <param name="drawingModel"></param>
        private void Paste(SceneGraph drawingModel)
        {
            // create the graphList
            GraphList graphList = new GraphList();
            // The serialized lists are copied into new lists in the types SetReferences takes.
            ArrayList sectionList = new ArrayList();
            int i = 0;
            for (; i < copiedContent.Count; i++)
            {
                graphList.Add(copiedContent[i]);
            }
            i = 0;
            for (; i < copiedSections.Count; i++)
            {
                sectionList.Add(copiedSections[i]);
            }
            // This runs before any ID is regenerated; afterwards the element list is rebuilt from
            // each section's own graph.
            drawingModel.SetReferences(true, sectionList, new ElementList(graphList));
            // GenerateNewID
            graphList.Clear();
            i = 0;
            for (; i < sectionList.Count; i++)
            { // add graphElements
                graphList.AddRange(((Section)sectionList[i]).GetGraph());
            }
            // A shallow clone is iterated so graphList can be cleared and refilled while every
            // element gets a new ID.
            GraphList sortedGraphList = graphList.CloneShallow();
            graphList.Clear();
            foreach (Graph tmpGraphElement in sortedGraphList)
            {
                tmpGraphElement.GenerateNewID2();
                graphList.Add(tmpGraphElement);
            }
            foreach (SectionData tmpSectionElement in sectionList)
            {
                tmpSectionElement.GenerateNewID();
            }

            // add
            i = 0;
            // All graph elements go into the model before any section is added.
            for (; i < graphList.Count; i++)
            {
                drawingModel.AddGraph(graphList[i]);
            }
            // Sections
            foreach (SectionData tmpSectionData in sectionList)
            {
                // Each pasted section is given the colour of a new default Colour.
                tmpSectionData.Colour = new Colour().RGBa;
                string name = tmpSectionData.Name + " - copy";

                // Example: for section "Wall" the name "Wall - copy" is tried; if taken, "Wall -
                // copy (2)", then "(3)" and so on until one is free.
                if (drawingModel.ContainsSection(name))
                {
                    // rename
                    i = 2; // starts with 2
                    // The post-increment makes the next loop pass try the following number.
                    string newName = string.Format("{0} ({1})", name, i++);
                    while (drawingModel.ContainsSection(newName))
                    {
                        newName = string.Format("{0} ({1})", name, i++);
                    }
                    name = newName;
                }
                tmpSectionData.Name = name;

                drawingModel.AddSection(tmpSectionData);
                // and select
                drawingModel.GetSelection().AddSection(tmpSectionData);
            }
        }

        private static ClipboardSection Load()
        {
            ClipboardSection clipData = null;
            IDataObject iData = Clipboard.GetDataObject();
            MemoryStream ms = null;
            // The clipboard holds the raw bytes written by Save under the same format name.
            byte[] memArrayIn = (byte[])iData.GetData(ClipboardSection.SMFormat.Name);

            if (memArrayIn != null)
            {
                BinaryFormatter formater = new BinaryFormatter();
                // The custom binder is also registered with Framework.Serialization for the
                // duration of Deserialize, and the finally block puts the previous binder back
                // even if deserialization throws.
                formater.Binder = new SimBasics.OwnTypesDeserializationBinder();
                Framework.Serialization.Binder.SetBinders(null, formater.Binder);
                ms = new MemoryStream(memArrayIn);
                try
                {
                    clipData = (ClipboardSection)formater.Deserialize(ms);
                }
                finally
                {
                    Framework.Serialization.Binder.RestorePreviousBinder();
                }
            }
            // Null when the clipboard held no bytes for the format.
            return clipData;
        }


        private static void Save(ClipboardSection clipArray)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter formater = new BinaryFormatter();
            byte[] memArrayOut = null;
            try
            {
                // If serialization throws, the stream is closed and the exception rethrown, so the
                // clipboard keeps its earlier content.
                formater.Serialize(ms, clipArray);

                memArrayOut = ms.ToArray();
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
            // The byte array is placed on the clipboard under the custom format name only after
            // serialization has succeeded.
            DataObject iData = new DataObject(ClipboardSection.SMFormat.Name, memArrayOut);
            Clipboard.SetDataObject(iData);
        }

        #region Data Members

        /// <summary>
        /// Sections to paste; filled by Copy and carried through serialization.
        /// </summary>
        private List<Section> copiedSections = null;
        /// <summary>
        /// Graph elements to paste, without duplicates; filled by Copy.
        /// </summary>
        private GraphList copiedContent = null;

        #endregion

    }
}
