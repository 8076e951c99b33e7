/*
 * Imports AutoCAD .dxf files as drawing sections. OpenData skips any file whose extension is not
 * ".dxf", asks the CommandHandler for a new SectionData and has a DXFReader return groups of Graph
 * elements one at a time. Every element in a group gets that group's colour and its first
 * element's layer, then is added to the section. A colour table is read once per instance and
 * reused on later calls. Only sections that end up non-empty are returned, so a file that fails to
 * open or parse adds nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using SyvoLia.Baseclasses;
using log4net;

namespace PelviNor
{
    public class AutoCADdxfConnection : IMDCPlugin
    {
        #region IMDCPlugin - Member
        public string FileFormatName
        {
            get { return "AutoCAD"; }
        }

        public string FileFormatSuffix
        {
            get { return ".dxf"; }
        }
        #endregion

        #region IMDCPlugin - Functions
        public List<SectionData> OpenData(ImportData importData, Dictionary<string, Guid> layerDictionary,
                                          CommandHandler handler, ProgressClass progressStatus)
        {
            List<SectionData> sectionList = new List<SectionData>();

            string fileName = null;
            for (int i = 0; i < importData.FileNames.Length; i++)
            {
                fileName = importData.FileNames[i];

                // Path.GetExtension keeps the leading dot and the comparison ignores case, so
                // "Plan.DXF" is read while "plan.dwg" or a name with no extension is skipped.
                if (Path.GetExtension(fileName).ToLower() != FileFormatSuffix)
                {
                    continue;
                }

                SectionData section = handler.CreateSection() as SectionData;
                section.Name = Path.GetFileNameWithoutExtension(fileName);

                // The table is cached in the instance field, so only the first .dxf file read by
                // this instance loads it.
                if (colourCodeTable == null)
                {
                    colourCodeTable = Colour.ReadColourTable();
                }

                DXFReader reader = new DXFReader();
                if (reader.Open(fileName, progressStatus, layerDictionary))
                {
                    try
                    {
                        Colour colour = null;
                        int elementColourCode = -1;
                        // The reader returns null when no groups are left, which ends the loop;
                        // the group's colour code comes back through the out parameter.
                        ArrayList graphicalObjectContainer = reader.ReadGraphicalObject(out elementColourCode);
                        while (graphicalObjectContainer != null)
                        {
                            if (progressStatus != null)
                            {
                                progressStatus.SetStepProgress(reader.CurrentFilePosition);
                            }

                            int graphicalObjectCount = graphicalObjectContainer.Count;
                            if (graphicalObjectCount > 0)
                            {
                                // create a layer cache for all graph elements contained in the 
                                // graphicalObjectContainer,
                                // because within the dxf file the layer information is only given
                                // for the first element in the container
                                colour = Colour.FromColourTable(elementColourCode, colourCodeTable);
                                // A code missing from the table gives null, so the group falls
                                // back to a default Colour.
                                if (colour == null)
                                {
                                    colour = new Colour();
                                }

                                Guid layerID = (graphicalObjectContainer[0] as Graph).LayerID;
                                for (int j = 0; j < graphicalObjectCount; j++)
                                {
                                    Graph graph = (Graph)graphicalObjectContainer[j];
                                    graph.Colour = colour.RGBa;
                                    graph.LayerID = layerID;
                                    section.AddGraphElement(graph);
                                }
                            }
                            graphicalObjectContainer = reader.ReadGraphicalObject(out elementColourCode);
                        }

                        // The section takes the colour of the last non-empty group read, and keeps
                        // its own colour if no group had elements.
                        if (colour != null)
                        {
                            section.Colour = colour.RGBa;
                        }
                    }
                    catch (NullReferenceException exception)
                    {
                        logger.ErrorFormat("File format not accepted. {0}", exception.Message);
                        // Clearing the elements means the IsEmpty check below drops a half-read
                        // section instead of returning partial data.
                        section.ClearElements();
                    }
                }
                else
                {
                    logger.Error("File format not accepted.");
                }
                // Close runs whether Open succeeded or not.
                reader.Close();

                if (!section.IsEmpty())
                {
                    sectionList.Add(section);
                }
            }
            return sectionList;
        }
        #endregion

        #region Data Members
        private static readonly ILog logger = LogManager.GetLogger(typeof(AutoCADdxfConnection));
        /// <summary>
        /// Null until the first file needs it; shared by all later OpenData calls on this instance.
        /// </summary>
        private List<int[]> colourCodeTable = null;
        #endregion

    }
}
