/*
 * Reads Deswik.CAD XML exports and turns them into model sections or into 3D block objects.
 * OpenData reads a centreline file and, if set, a tasks file and a dependencies file. Each task
 * outline is reduced to a start and a stop point, and those points are matched to centreline
 * vertices within a tolerance. The centrelines are then cut into one section per task, and the
 * dependency lines become master-dependent links between those sections. OpenBlockData reads
 * polyfaces instead and builds one moving object per polyface. Parsing is a pull loop over
 * XmlTextReader in which each Read helper consumes the reader up to its own closing tag.
 */
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PelviNor
{
    /// <summary>
    /// Keeps the task list from the last OpenData call in a field, so ApplyXPropertiesToSections
    /// only has data to work on after OpenData has run with a tasks file.
    /// </summary>
    public class DeswikCADxmlConnection : IMDCPlugin
    {
        #region Structures

        //The actual format of the Deswik.CAD XML file is a PelviNor.CoordinateList3D object plus a
        // dictionary (name-value pair) for the links/attributes/XProperties.
        // The XProperty names for polylines will be used for the DCad connection, including:
        // ID, Link Type [FinishStart|StartStart], Link Delay [(+|-)\d*d], Link From ID, Link To ID

        // Important additional tags followed by typical value
        private string tagDecimal = ".";
        /// <summary>
        /// Element and XProperty names below are compared to reader.Name or dictionary keys with
        /// case-sensitive string equality, so a file using other casing is silently skipped.
        /// </summary>
        private string tagPolylines = "Polylines";
        private string tagPolylineCount = "PolylineCount";
        private string tagPolyline = "Polyline";
        private string tagVertexList = "VertexList";
        private string tagVertexCount = "VertexCount";
        private string tagVertex = "Vertex";
        private string tagX = "X"; //Double
        private string tagY = "Y"; //Double
        private string tagZ = "Z"; //Double
        private string tagXProperties = "XProperties";
        private string tagXPropertiesCount = "XPropertiesCount";
        private string tagXProperty = "XProperty";
        private string tagName = "Name";
        private string tagDescription = "Description";
        private string tagValue = "Value";
        private string tagColour = "Color";
        private string tagIndex = "Index";
        private string tagA = "A"; //0-255
        private string tagR = "R"; //0-255
        private string tagG = "G"; //0-255
        private string tagB = "B"; //0-255
        ////Task attributes in XProperties
        private string tagID = "ID"; // a task's ID number
        ////Dependency attributes in XProperties
        private string tagLinkType = "Link Type"; // FinishStart/StartStart
        /// <summary>
        /// The value is read as an optional sign, a number and an optional trailing "d"; the "d" is
        /// stripped in ConvertToDependencies before parsing.
        /// </summary>
        private string tagLinkDelay = "Link Delay"; // +/-/d
        private string tagLinkFromID = "Link From ID"; // The link comes from this ID
        private string tagLinkToID = "Link To ID"; // The link goes to this ID
        private string tagFinishStart = "FinishStart"; // Normal dependency - the next task waits till the previous task finishes
        private string tagStartStart = "StartStart"; // Alternative dependency - the next task starts when the previous task starts
        //Faces
        private string tagPolyfaces = "Polyfaces";
        private string tagPolyfacesCount = "PolyfacesCount";
        private string tagPolyface = "Polyface";
        private string tagFaceList = "FaceList";
        private string tagFaceCount = "FaceCount";
        private string tagFace = "Face";
        private string tagPointIndex = "PointIndex";

        /// <summary>
        /// One polyline read from a file; the same type carries centrelines, task outlines and
        /// dependency lines, and which fields get filled depends on which of the three files it
        /// came from.
        /// </summary>
        private class DCADPolyline
        {
            // Make a list of vertices that are part of the geometry
            public List<Coordinate> VertexList;
            // Make a list of name-value pairs (key-value pairs) in a text dictionary
            public Dictionary<string, string> XProperties;
            // Colours
            public Colour Colour;
            // The previous centrelines that this centreline continues from
            public List<DCADPolyline> ContinuationOf;
            // The next centrelines that continue from this centreline
            public List<DCADPolyline> ContinuesTo;
            // The vertices of this centreline, including inserted task start and end points
            public List<DCADVertex> TaskedVertexList;
        }

        private class DCADXProperty
        {
            public string Name;
            public string Value;
        }

        /// <summary>
        /// Built by ConvertToTasks from a task outline polyline; taskStart and taskStop are derived
        /// there from the outline's vertices, Centreline is filled by ApplyTasksToCentrelines, and
        /// CreatedSection by CreateSectionsFromPolylines.
        /// </summary>
        private class DCADTask
        {
            public string ID;
            public string Description;
            public Dictionary<string, string> XProperties;
            // Start and stop
            public List<Coordinate> VertexList;
            /// <summary>
            /// Three-element coordinate arrays; these, not the outline vertices, are what get
            /// matched against centreline vertices.
            /// </summary>
            public double[] taskStart;
            public double[] taskStop;
            // Centreline
            public List<DCADVertex> Centreline;
            // The section associated with this task
            public SectionData CreatedSection;
        }

        /// <summary>
        /// Only Rectangular is chosen by the shown code; Undefined gives a face profile area of 0
        /// in AddOrFindFaceProfile.
        /// </summary>
        private enum ExcavationShape
        {
            Undefined = 0,
            Rectangular = 1,
            Circular = 2,
        }

        /// <summary>
        /// FS is the enum's default value, so a dependency whose Link Type is missing or
        /// unrecognised is treated as finish-start.
        /// </summary>
        private enum LinkType
        {
            FS, // Normal dependency - the next task waits till the previous task finishes
            SS, // Alternative dependency - the next task starts when the previous task starts
        }

        /// <summary>
        /// One dependency per polyline in the dependencies file; only the first two vertices are
        /// kept, and LinkFrom and LinkTo stay null when the tasks file was not read or an ID has no
        /// matching task.
        /// </summary>
        private class DCADDependency
        {
            // First and second "vertex" coordinates of the single line where these are linked
            public Coordinate FirstCoord;
            public Coordinate SecondCoord;
            // Dependency attributes from XProperties
            public LinkType LinkType;
            public double LinkDelay;
            // Convert the "Link From ID" and "Link To ID" into from and to tasks
            public DCADTask LinkFrom;
            public DCADTask LinkTo;
            // Centreline segments that intersect these dependency line segments
            public DCADPolyline StartingPoint;
            public DCADPolyline EndPoint;
        }

        /// <summary>
        /// Wraps one centreline vertex so that it can be tagged; a single vertex may start and end
        /// several tasks, and the lists stay null until the first task is added.
        /// </summary>
        private class DCADVertex
        {
            // Vertex coordinate
            public Coordinate Coord;
            // List of tasks that start at this vertex
            public bool IsTaskStartingPoint;
            public List<DCADTask> StartingTasks;
            // List of tasks that end at this vertex
            public bool IsTaskEndingPoint;
            public List<DCADTask> EndingTasks;
        }

        /// <summary>
        /// The lists start empty, so a file with no polylines or no polyfaces still yields non-null
        /// lists.
        /// </summary>
        private class DCADFile
        {
            public string path = null;
            public List<DCADPolyline> PolylineList = new List<DCADPolyline>();
            public List<DCADPolyface> PolyfaceList = new List<DCADPolyface>();
        }

        private class DCADPolyface
        {
            // Make a list of vertices that are part of the geometry
            public List<Coordinate> VertexList;
            // Make a list of Faces
            public List<DCADFace> FaceList;
            // Make a list of name-value pairs (key-value pairs) in a text dictionary
            public Dictionary<string, string> XProperties;
            // Colours
            public Colour Colour;
        }

        /// <summary>
        /// One face of a polyface; PointList holds the coordinates looked up from the 1-based
        /// PointIndexList.
        /// </summary>
        private class DCADFace
        {
            /// <summary>
            /// Indexes are 1-based into the owning polyface's VertexList, as resolved in
            /// ReadFaceData.
            /// </summary>
            public List<int> PointIndexList;
            public List<Coordinate> PointList;
            // Colours
            public Colour Colour;
        }
        #endregion Structures

        #region Member_Attributes

        private CommandHandler handler = null;
        private Dictionary<string, Guid> layerDictionary = new Dictionary<string, Guid>();

        /// <summary>
        /// When true (the initial value), every polyline and every task stretch becomes its own
        /// section; when false, all centrelines go into a single section named after the file.
        /// </summary>
        private bool oneSectionPerPolyline = true;

        /// <summary>
        /// When set, OpenData also adds one section showing the raw task outlines and matched
        /// centrelines and one showing the dependency lines.
        /// </summary>
        public bool VisualiseNonSimulationData = false;
        public string[] CentrelineFiles = null;
        /// <summary>
        /// Both file names must be set before OpenData is called; a null name skips that stage and
        /// its later steps.
        /// </summary>
        public string IncludeTasksFilename = null;
        public string IncludeDependenciesFilename = null;

        /// <summary>
        /// Filled by OpenData with each XProperty name found on the task polylines, mapped to its
        /// distinct values.
        /// </summary>
        public Dictionary<string, List<string>> TaskAttributes = null;

        private ProgressClass progressStatus = null;

        /// <summary>
        /// Holds the configured decimal separator; ParseDouble and ParseInt try it before the
        /// current culture.
        /// </summary>
        private NumberFormatInfo nfi;
        /// <summary>
        /// Reset to null at the start of every OpenData call and only refilled when a tasks file is
        /// given.
        /// </summary>
        private List<DCADTask> taskList = null;

        #endregion Member_Attributes

        #region PlugIn_API

        /// <summary>
        /// The separator starts as tagDecimal, a full stop, and can be changed later through
        /// SetDecimalSeparator.
        /// </summary>
        public DeswikCADxmlConnection()
        {
            nfi = new NumberFormatInfo();
            SetDecimalSeparator(tagDecimal);
        }

        public string FileFormatName
        {
            get { return "Deswik.CAD"; }
        }

        public string FileFormatSuffix
        {
            get { return ".xml"; }
        }

        /// <summary>
        /// Order matters: tasks must be applied to the centrelines before the sections are built,
        /// because CreateSectionsFromPolylines reads TaskedVertexList and sets each task's
        /// CreatedSection. Dependencies are linked last, once those sections exist. Visualisation
        /// sections, when enabled, come before the centreline sections in the returned list.
        /// </summary>
        public List<SectionData> OpenData(ImportData importData, Dictionary<string, Guid> layerDictionary, CommandHandler handler, ProgressClass progressWindow)
        {
            // Only the first file name is used, and a file whose extension is not ".xml" (in any
            // case) gives an empty list.
            string file = importData.FileNames[0];
            if (Path.GetExtension(file).ToLower() != this.FileFormatSuffix)
                return new List<SectionData>();

            this.handler = handler;
            this.layerDictionary = layerDictionary;

            this.progressStatus = progressWindow;
            List<SectionData> visualisationList = new List<SectionData>();
            if (progressStatus != null)
            {
                // The maximum of 1 is replaced by the task count inside ApplyTasksToCentrelines
                // when a tasks file is read.
                progressWindow.Maximum = 1;
                progressWindow.SetStepProgress(0);
            }

            // find the centreline, tasks file and dependency file
            List<DCADPolyline> centrelineList = ReadFile(file).PolylineList;

            // parse the tasks
            taskList = null;
            DCADFile tasksFile = null;
            List<DCADDependency> dependencyList = null;
            if (IncludeTasksFilename != null)
            {
                tasksFile = ReadFile(IncludeTasksFilename);
                List<DCADPolyline> tasksPolylines = tasksFile.PolylineList;
                // Collected before conversion so that every task polyline's properties are listed,
                // including those of polylines without an ID, which ConvertToTasks drops.
                TaskAttributes = FindAllAttributes(tasksPolylines);
                taskList = ConvertToTasks(tasksPolylines);
                ApplyTasksToCentrelines(centrelineList, taskList);
                if (VisualiseNonSimulationData)
                    CreateSectionFromTasks(taskList, visualisationList, IncludeTasksFilename);
            }
            if (IncludeDependenciesFilename != null)
            {
                DCADFile dependenciesFile = ReadFile(IncludeDependenciesFilename);
                List<DCADPolyline> dependencyPolylines = dependenciesFile.PolylineList;
                // taskList is null here when no tasks file was given, which leaves every LinkFrom
                // and LinkTo null, so ApplyDependenciesToSections creates no links.
                dependencyList = ConvertToDependencies(dependencyPolylines, taskList, centrelineList);
                if (VisualiseNonSimulationData)
                    CreateSectionFromDependencies(dependencyList, visualisationList, IncludeDependenciesFilename);
            }
            // Create the sections from the centrelines
            CreateSectionsFromPolylines(centrelineList, visualisationList, file);
            // Set the dependency chains
            ApplyDependenciesToSections(dependencyList);

            // The progress window is released so later calls do not report into it.
            this.progressStatus = null;

            return visualisationList;
        }

        /// <summary>
        /// Builds one moving object per polyface found in the file, named after the file and
        /// numbered from 1 only when there is more than one polyface.
        /// </summary>
        public List<MovingObject> OpenBlockData(ImportData importData, ProgressClass progressWindow)
        {
            List<MovingObject> visualisationList = new List<MovingObject>();
            string file = importData.FileNames[0];
            if (Path.GetExtension(file).ToLower() != this.FileFormatSuffix)
                return visualisationList;

            // find the polyfaces
            List<DCADPolyface> polyfaceList = ReadFile(file).PolyfaceList;

            for (int p = 0; p < polyfaceList.Count; p++)
            {
                DCADPolyface polyface = polyfaceList[p];
                string name = Path.GetFileNameWithoutExtension(file);
                if (polyfaceList.Count > 1)
                    name += " " + (p + 1);

                MovingObject movingObject = new MovingObject(name);
                if (polyface.Colour != null)
                    movingObject.Colour = polyface.Colour.RGBa;

                // faces
                List<Face> faces = new List<Face>(polyface.FaceList.Count);
                GraphList graphObject = new GraphList();
                foreach (DCADFace dface in polyface.FaceList)
                {
                    // The face corners come from PointList, which ReadFaceData fills only when the
                    // face has point indexes.
                    Face face = new Face(dface.PointList.ToArray());
                    if (dface.Colour != null)
                        face.Colour = dface.Colour.RGBa;

                    // offset
                    for (int c = 0; c < face.CornerCount; c++)
                    {
                        // Each corner's X and Y are reduced by fixed amounts before a vertex is
                        // made from it and added to the graph shared by all faces of this
                        // polyface.
                        Coordinate coord = face.GetCorner(c);
                        coord.X -= 5.890000000000000E+05;
                        coord.Y -= 7.036000000000000E+06;
                        graphObject.Add(new Vertex(coord));
                    }

                    faces.Add(face);
                }
                movingObject.Set3DModel(graphObject, faces);

                // position
                VectorSpace space = movingObject.GetSpace();
                // A new double array holds zeros, so the object's position is placed at the
                // origin.
                double[] array = new double[3];
                space.SetPosition(new Vertex(array));
                // position handle
                movingObject.GetSpace().GetPosition().Handle = MovingObject.ImagePositionHandle + movingObject.Name;

                visualisationList.Add(movingObject);
            }

            return visualisationList;
        }

        public void SetDecimalSeparator(string separator)
        {
            nfi.NumberDecimalSeparator = separator;
        }

        /// <summary>
        /// Gives each task's created section the ore or waste rock profile when the task's value
        /// for the chosen rock-type property equals oreName or wasteName exactly. Each call adds
        /// new profiles to ModelDataHolder, and it does nothing unless OpenData has produced a task
        /// list.
        /// </summary>
        public void ApplyXPropertiesToSections(string selectedRockTypePropertyName, string oreName, string wasteName, string selectedDensityPropertyName)
        {
            if (!string.IsNullOrEmpty(selectedRockTypePropertyName) && taskList != null)
            {
                RockProfile oreProfile = null, wasteProfile = null;
                // Density is only looked for when a density property name is given; each profile
                // takes the first positive density found among its tasks and ignores the rest.
                bool densityNotFound = !string.IsNullOrEmpty(selectedDensityPropertyName);
                bool densityNotFoundWaste = densityNotFound;
                if (!string.IsNullOrEmpty(oreName))
                {
                    oreProfile = new RockProfile(Guid.Empty, ModelDataHolder.UserDefinedActivities);
                    oreProfile.Rocktype = RockTypeEnum.ORE;
                    oreProfile.Name = oreName;
                    ModelDataHolder.DefinedRockProperties.Add(oreProfile);
                }
                if (!string.IsNullOrEmpty(wasteName))
                {
                    wasteProfile = new RockProfile(Guid.Empty, ModelDataHolder.UserDefinedActivities);
                    wasteProfile.Rocktype = RockTypeEnum.WASTE;
                    wasteProfile.Name = wasteName;
                    ModelDataHolder.DefinedRockProperties.Add(wasteProfile);
                }

                // Tasks without a created section (never matched to a centreline) are skipped, and
                // when oreName and wasteName are equal the ore branch wins.
                for (int t = 0; t < taskList.Count; t++)
                {
                    DCADTask task = taskList[t];
                    if (task.XProperties != null && task.CreatedSection != null)
                    {
                        string rockType = null;
                        if (task.XProperties.TryGetValue(selectedRockTypePropertyName, out rockType))
                        {
                            if (oreProfile != null && rockType.Equals(oreName))
                            {
                                task.CreatedSection.RockPropertyGUID = oreProfile.GUID;
                                if (densityNotFound)
                                {
                                    string density = null;
                                    if (task.XProperties.TryGetValue(selectedDensityPropertyName, out density))
                                    {
                                        // ParseInt rounds a decimal density, so "2.7" becomes 3
                                        // and "0.4" becomes 0, which is not accepted because only
                                        // values above 0 are stored.
                                        int value = ParseInt(density);
                                        if (value > 0)
                                        {
                                            oreProfile.Density = value;
                                            densityNotFound = false;
                                        }
                                    }
                                }
                            }
                            else if (wasteProfile != null && rockType.Equals(wasteName))
                            {
                                task.CreatedSection.RockPropertyGUID = wasteProfile.GUID;
                                if (densityNotFoundWaste)
                                {
                                    string density = null;
                                    if (task.XProperties.TryGetValue(selectedDensityPropertyName, out density))
                                    {
                                        int value = ParseInt(density);
                                        if (value > 0)
                                        {
                                            wasteProfile.Density = value;
                                            densityNotFoundWaste = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                } // end for all tasks
            } // end if task attribute to rock type conversion should be attempted
        } // end method

        #endregion PlugIn_API

        #region IOMethods

        /// <summary>
        /// Scans the whole document for Polyline and Polyface elements at any depth and hands each
        /// to its own reader, which consumes the element up to its closing tag. Polylines with
        /// fewer than two vertices and polyfaces with no faces are dropped, so later code can index
        /// the first two vertices of any polyline.
        /// </summary>
        private DCADFile ReadFile(string file)
        {
            List<DCADPolyline> centrelineList = new List<DCADPolyline>();
            List<DCADPolyface> faceList = new List<DCADPolyface>();

            DCADFile outputFile = new DCADFile();
            XmlTextReader reader = new XmlTextReader(file);
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            reader.XmlResolver = null;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // The continue jumps to the next reader.Read() of the outer while loop,
                        // not to the next case, so container and count elements are passed over.
                        if (reader.Name.Equals(tagPolylines))
                            continue;
                        else if (reader.Name.Equals(tagPolylineCount))
                            continue;

                        if (reader.Name.Equals(tagPolyline))
                        {
                            DCADPolyline polyline = ReadLineData(reader);
                            // ReadLineData returns null when the document ends before the closing
                            // Polyline tag.
                            if (polyline != null && polyline.VertexList != null && polyline.VertexList.Count > 1)
                                centrelineList.Add(polyline);
                        }

                        if (reader.Name.Equals(tagPolyfaces))
                            continue;
                        else if (reader.Name.Equals(tagPolyfacesCount))
                            continue;

                        if (reader.Name.Equals(tagPolyface))
                        {
                            DCADPolyface face = ReadFaceData(reader);
                            // A polyface counts only when its FaceList element produced at least
                            // one face.
                            if (face != null && face.FaceList != null && face.FaceList.Count > 0)
                                faceList.Add(face);
                        }
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                    case XmlNodeType.EndElement:
                        break;
                    case XmlNodeType.EndEntity:
                        break;
                    case XmlNodeType.XmlDeclaration:
                        break;
                }
            }
            reader.Close();

            outputFile.path = file;
            // An empty file leaves PolylineList or PolyfaceList as empty lists.
            if (centrelineList.Count > 0)
                outputFile.PolylineList = centrelineList;
            if (faceList.Count > 0)
                outputFile.PolyfaceList = faceList;

            return outputFile;
        }
        #endregion IOMethods

        #region DCADStructureConversion

        /// <summary>
        /// Turns every polyline carrying an ID XProperty into a task; polylines without one are
        /// ignored. The outline's first vertex, its last and its second-last decide how the start
        /// and stop are found. Both branches pick a stop near the middle of the vertex list, so the
        /// outline is read as going out along one side and back along the other.
        /// </summary>
        private List<DCADTask> ConvertToTasks(List<DCADPolyline> polylineList)
        {
            int count = polylineList.Count;
            List<DCADTask> taskList = new List<DCADTask>(count);
            for (int p = 0; p < count; p++)
            {
                DCADPolyline line = polylineList[p];
                if (line.XProperties != null && line.XProperties.ContainsKey(tagID))
                {
                    DCADTask task = new DCADTask();
                    task.ID = line.XProperties[tagID];
                    if (line.XProperties.ContainsKey(tagDescription))
                        task.Description = line.XProperties[tagDescription];
                    task.XProperties = line.XProperties;
                    task.VertexList = line.VertexList;

                    // Calculate the start and stop of the task
                    double[] c0 = task.VertexList[0].ToArray();
                    // Needs at least two vertices, which ReadFile guarantees; with exactly two, c2
                    // is the same point as c0.
                    double[] c1 = task.VertexList[task.VertexList.Count - 1].ToArray();
                    double[] c2 = task.VertexList[task.VertexList.Count - 2].ToArray();

                    double[] c3 = null, c4 = null;
                    VectorTransforms transforms = VectorSpace.LinearAlgebra();
                    double[] v01 = transforms.Sub(c0, c1);
                    double[] v12 = transforms.Sub(c1, c2);
                    // v01 runs from the last vertex to the first and v12 from the second-last to
                    // the last; an angle below 0.01 means the closing segment continues the
                    // direction of the last segment.
                    double angle = transforms.Angle(v01, v12);
                    double epsilon = 0.01;
                    if (angle < epsilon)
                    {
                        // Start and end vertices are co-axial, so these will define the ends of the task
                        task.taskStart = c1;
                        // With 8 vertices the stop is vertex 3, the last one before the halfway
                        // mark.
                        if (transforms.IsEven(task.VertexList.Count))
                            task.taskStop = task.VertexList[task.VertexList.Count / 2 - 1].ToArray();
                        else
                        {
                            // There are an odd number of task vertices,
                            c3 = task.VertexList[(task.VertexList.Count - 1) / 2 - 1].ToArray();
                            // With 9 vertices, c3 is vertex 3 and c4 is vertex 4, and the stop is
                            // their midpoint.
                            c4 = task.VertexList[(task.VertexList.Count - 1) / 2].ToArray();
                            task.taskStop = transforms.CentrePoint(c3, c4);
                        }
                    }
                    else
                    {
                        // Start and end vertices are NOT co-linear, so use the start and end vertices instead
                        task.taskStart = transforms.CentrePoint(c0, c1);
                        // Here the start is the midpoint of the first and last vertices; with 8
                        // vertices the stop is the midpoint of vertices 3 and 4, and with 9 it is
                        // vertex 4.
                        if (transforms.IsEven(task.VertexList.Count))
                        {
                            c3 = task.VertexList[task.VertexList.Count / 2 - 1].ToArray();
                            c4 = task.VertexList[task.VertexList.Count / 2].ToArray();
                            task.taskStop = transforms.CentrePoint(c3, c4);
                        }
                        else
                            task.taskStop = task.VertexList[(task.VertexList.Count - 1) / 2].ToArray();
                    }
                    taskList.Add(task);
                }
            }
            return taskList;
        }

        /// <summary>
        /// Makes one dependency from every dependency polyline, whether or not its properties could
        /// be read, so the result has as many entries as the file has usable polylines.
        /// </summary>
        private List<DCADDependency> ConvertToDependencies(List<DCADPolyline> polylineList, List<DCADTask> taskList, List<DCADPolyline> centrelineList)
        {
            int count = polylineList.Count;
            List<DCADDependency> dependencyList = new List<DCADDependency>();
            for (int p = 0; p < count; p++)
            {
                DCADPolyline line = polylineList[p];
                DCADDependency dependency = new DCADDependency();
                // Safe to index the first two vertices because ReadFile drops polylines with fewer
                // than two; any further vertices are ignored.
                dependency.FirstCoord = line.VertexList[0];
                dependency.SecondCoord = line.VertexList[1];
                if (line.XProperties != null)
                {
                    // Get the dependency attributes from XProperties
                    string link = null;
                    // The same string variable is reused for every property lookup below; each
                    // TryGetValue overwrites it.
                    if (line.XProperties.TryGetValue(tagLinkType, out link))
                    {
                        if (link.Equals(tagFinishStart))
                            dependency.LinkType = LinkType.FS;
                        else if (link.Equals(tagStartStart))
                            dependency.LinkType = LinkType.SS;
                    }
                    if (line.XProperties.TryGetValue(tagLinkDelay, out link))
                    {
                        // "+3d" becomes "+3" and parses to 3, and "-2d" parses to -2; a value that
                        // cannot be parsed gives 0.
                        if (link.EndsWith("d"))
                            link = link.Remove(link.Length - 1);
                        dependency.LinkDelay = ParseDouble(link);
                    }

                    // Convert the "Link From ID" and "Link To ID" into tasks
                    if (taskList != null)
                    {
                        // FindTask returns the first task with an equal ID, so duplicate IDs in
                        // the tasks file resolve to the earliest one.
                        if (line.XProperties.TryGetValue(tagLinkFromID, out link))
                        {
                            DCADTask fromTask = FindTask(link, taskList);
                            if (fromTask != null)
                                dependency.LinkFrom = fromTask;
                        }
                        if (line.XProperties.TryGetValue(tagLinkToID, out link))
                        {
                            DCADTask toTask = FindTask(link, taskList);
                            if (toTask != null)
                                dependency.LinkTo = toTask;
                        }
                    }
                }
                dependencyList.Add(dependency);
            }
            return dependencyList;
        }

        #endregion DCADStructureConversion

        #region DCADToMineStucture

        /// <summary>
        /// Builds the graph of vertices and edges for every centreline. Without tasks a polyline
        /// becomes one chain of edges; with tasks the chain is split into a new section each time
        /// an open task ends, and each finished section is renamed after that task and recorded as
        /// its CreatedSection.
        /// </summary>
        private void CreateSectionsFromPolylines(List<DCADPolyline> centrelineList,
            List<SectionData> secList, string file)
        {
            SectionData sectionData = null;
            // In merged mode all polylines share this single section, which is only added to
            // secList at the end and only if it has content.
            if (!oneSectionPerPolyline)
            {
                sectionData = handler.CreateSection();
                sectionData.Name = Path.GetFileNameWithoutExtension(file);
            }
            Dictionary<string, int> taskCount = new Dictionary<string, int>();
            int polylineCount = centrelineList.Count;
            for (int g = 0; g < polylineCount; g++)
            {
                DCADPolyline line = centrelineList[g];

                string name;
                // A missing Name XProperty gives "Polyline 1", "Polyline 2" and so on, numbered
                // from 1 in file order.
                if (line.XProperties == null || !line.XProperties.TryGetValue(tagName, out name))
                    name = "Polyline " + (g + 1);
                // Every element of this polyline goes on this layer unless a task later renames
                // its section and relayers it.
                Guid lID = ImportOption.FindID(layerDictionary, name);
                float[] colour = null;
                FaceProfile fp = null;

                // Extract the cross-section data
                if (oneSectionPerPolyline)
                {
                    sectionData = handler.CreateSection();
                    sectionData.Name = name;
                    secList.Add(sectionData);

                    if (line.XProperties != null)
                    {
                        double width = 0, height = 0;
                        if (line.XProperties.ContainsKey("Width"))
                            width = ParseDouble(line.XProperties["Width"]);
                        if (line.XProperties.ContainsKey("Height"))
                            height = ParseDouble(line.XProperties["Height"]);
                        // A face profile is only set when both Width and Height parse to positive
                        // values; for example Width 5 and Height 5.5 give a rectangular profile
                        // with area 27.5.
                        ExcavationShape shape = ExcavationShape.Rectangular;
                        if (width > 0 && height > 0)
                        {
                            fp = AddOrFindFaceProfile(name, width, height, shape);
                            if (fp != null)
                                sectionData.FaceProfileGuid = fp.GUID;
                        }
                    }
                }

                if (line.Colour != null)
                {
                    colour = line.Colour.RGBa;
                    if (oneSectionPerPolyline)
                        sectionData.Colour = colour;
                }

                // TaskedVertexList is null when no tasks file was read, so the plain vertex list
                // is used; handles use the 0-based polyline index even though the default name
                // starts at 1.
                if (line.TaskedVertexList == null)
                {
                    List<Coordinate> coords = line.VertexList;
                    int vertexCount = coords.Count;
                    Vertex previous = new Vertex(coords[0]);
                    previous.Handle = String.Format("Polyline {0}: point {1}", g, 0);
                    previous.LayerID = lID;
                    previous.Colour = colour;
                    sectionData.AddGraphElement(previous);
                    for (int i = 1; i < vertexCount; i++)
                    {
                        Vertex vert1 = new Vertex(coords[i]);
                        vert1.Handle = String.Format("Polyline {0}: point {1}", g, i);
                        vert1.LayerID = lID;
                        vert1.Colour = colour;
                        Edge edge = new Edge(previous, vert1);
                        edge.Handle = String.Format("Polyline {0}: edge {1}", g, i - 1);
                        edge.LayerID = lID;
                        edge.Colour = colour;
                        previous.Connections.Add(edge);
                        vert1.Connections.Add(edge);
                        sectionData.AddGraphElement(edge);
                        previous = vert1;
                    }
                }
                else
                {
                    // tasks holds the tasks that started at the last start vertex seen and are
                    // still open; only one such group is tracked at a time.
                    List<DCADVertex> coords = line.TaskedVertexList;
                    int count = coords.Count;
                    List<DCADTask> tasks = null;
                    Vertex previous = new Vertex(coords[0].Coord);
                    previous.Handle = String.Format("Polyline {0}: point {1}", g, 0);
                    previous.LayerID = lID;
                    previous.Colour = colour;
                    sectionData.AddGraphElement(previous);
                    // A task starting on the first vertex opens straight away; later starts are
                    // only taken up while nothing is open.
                    if (coords[0].IsTaskStartingPoint)
                        tasks = coords[0].StartingTasks;
                    for (int i = 1; i < count; i++)
                    {
                        Vertex vert1 = new Vertex(coords[i].Coord);
                        vert1.Handle = String.Format("Polyline {0}: point {1}", g, i);
                        vert1.LayerID = lID;
                        vert1.Colour = colour;
                        Edge edge = new Edge(previous, vert1);
                        edge.Handle = String.Format("Polyline {0}: edge {1}", g, i - 1);
                        edge.LayerID = lID;
                        edge.Colour = colour;
                        previous.Connections.Add(edge);
                        vert1.Connections.Add(edge);
                        sectionData.AddGraphElement(edge);
                        previous = vert1;

                        // A new group can open only while none is open, so start vertices met
                        // during an open task are not taken up.
                        if (tasks == null)
                        {
                            if (coords[i].IsTaskStartingPoint)
                                tasks = coords[i].StartingTasks;
                        }
                        else if (coords[i].IsTaskEndingPoint)
                        {
                            // Make a new section when a task ends
                            DCADTask endTask = null;
                            // If several open tasks end here, the last matching one in the
                            // EndingTasks list names the section and receives it.
                            List<DCADTask> ends = coords[i].EndingTasks;
                            for (int j = 0; j < ends.Count; j++)
                                if (tasks.Contains(ends[j]))
                                    endTask = ends[j];
                            if (endTask != null)
                            {
                                // Create a section
                                if (oneSectionPerPolyline)
                                {
                                    string desc = endTask.Description;
                                    if (desc == null)
                                        desc = "Task";
                                    // TryGetValue leaves ctN at 0 for a new description, so the
                                    // first "Drive" task is named "Drive 1", the next "Drive 2",
                                    // and tasks with no description become "Task 1", "Task 2".
                                    int ctN = 0;
                                    if (!taskCount.TryGetValue(desc, out ctN))
                                        taskCount.Add(desc, 0);
                                    ctN++;
                                    sectionData.Name = string.Format("{0} {1}", desc, ctN);
                                    Guid ctID = ImportOption.FindID(layerDictionary, sectionData.Name);
                                    taskCount[desc] = ctN;
                                    // Moves every element already in this section, including
                                    // vertices from before the task started, onto the layer named
                                    // after the task.
                                    GraphList list = sectionData.GetGraph();
                                    for (int e = 0; e < list.Count; e++)
                                        list[e].LayerID = ctID;
                                }
                                endTask.CreatedSection = sectionData;

                                // When the task ends on the polyline's last vertex, no new section
                                // is opened; otherwise the remaining vertices go into a fresh
                                // section.
                                if (i != count - 1)
                                {
                                    if (oneSectionPerPolyline)
                                    {
                                        sectionData = handler.CreateSection();
                                        sectionData.Name = name;
                                        secList.Add(sectionData);
                                        if (fp != null)
                                            sectionData.FaceProfileGuid = fp.GUID;
                                    }
                                    else
                                    {
                                        // In merged mode a copy of the end vertex starts the next
                                        // stretch, so the next edge does not join the earlier
                                        // stretch's vertex.
                                        previous = new Vertex(vert1.Coord);
                                        previous.Handle = vert1.Handle;
                                        previous.LayerID = vert1.LayerID;
                                        previous.Colour = colour;
                                    }
                                    // In per-polyline mode the same end vertex object is added to
                                    // the new section, so the next edge connects to it and the
                                    // vertex sits in both sections.
                                    sectionData.AddGraphElement(previous);
                                    tasks = null;
                                    if (coords[i].IsTaskStartingPoint)
                                        tasks = coords[i].StartingTasks;
                                }
                            }
                        }
                    }
                }
            }
            // In per-polyline mode every section was already added to secList when it was created.
            if (oneSectionPerPolyline)
                return;

            if (sectionData.IsEmpty())
                return;
            secList.Add(sectionData);
        }

        /// <summary>
        /// Puts every task into one section named after the tasks file: first the task outline as a
        /// chain of edges, then the centreline stretch matched to it. Handle numbers for the
        /// centreline continue after the outline's point count, so with an 8-point outline the
        /// centreline points are numbered from 8.
        /// </summary>
        private void CreateSectionFromTasks(List<DCADTask> taskList, List<SectionData> secList, string file)
        {
            // Make 1 section per drive & 1 visualisation...
            SectionData sectionData = handler.CreateSection();
            sectionData.Name = Path.GetFileNameWithoutExtension(file);
            Guid lID = ImportOption.FindID(layerDictionary, sectionData.Name);

            int taskCount = taskList.Count;
            for (int t = 0; t < taskCount; t++)
            {
                DCADTask task = taskList[t];
                List<Coordinate> coords = task.VertexList;
                int vertexCount = coords.Count;
                Vertex previous = new Vertex(coords[0]);
                previous.Handle = String.Format("Task {0}: point {1}", t, 0);
                previous.LayerID = lID;
                sectionData.AddGraphElement(previous);
                for (int i = 1; i < vertexCount; i++)
                {
                    Vertex vert1 = new Vertex(coords[i]);
                    vert1.Handle = String.Format("Task {0}: point {1}", t, i);
                    vert1.LayerID = lID;
                    Edge edge = new Edge(previous, vert1);
                    edge.Handle = String.Format("Task {0}: edge {1}", t, i - 1);
                    edge.LayerID = lID;
                    previous.Connections.Add(edge);
                    vert1.Connections.Add(edge);
                    sectionData.AddGraphElement(edge);
                    previous = vert1;
                }

                // Only centreline stretches of two or more vertices are drawn; tasks that matched
                // no centreline show just their outline.
                List<DCADVertex> cline = task.Centreline;
                if (cline != null && cline.Count > 1)
                {
                    int clineCount = cline.Count;
                    previous = new Vertex(cline[0].Coord);
                    previous.Handle = String.Format("Task {0}: point {1}", t, vertexCount);
                    previous.LayerID = lID;
                    sectionData.AddGraphElement(previous);
                    for (int i = 1; i < clineCount; i++)
                    {
                        Vertex vert1 = new Vertex(cline[i].Coord);
                        vert1.Handle = String.Format("Task {0}: point {1}", t, i + vertexCount);
                        vert1.LayerID = lID;
                        Edge edge = new Edge(previous, vert1);
                        edge.Handle = String.Format("Task {0}: edge {1}", t, i - 1 + vertexCount);
                        edge.LayerID = lID;
                        previous.Connections.Add(edge);
                        vert1.Connections.Add(edge);
                        sectionData.AddGraphElement(edge);
                        previous = vert1;
                    }
                }
            }

            if (sectionData.IsEmpty())
                return;
            secList.Add(sectionData);
        }

        /// <summary>
        /// Puts every dependency into one section named after the dependencies file, as a single
        /// edge between the two stored coordinates, with handles numbered by its position in the
        /// list.
        /// </summary>
        private void CreateSectionFromDependencies(List<DCADDependency> dependencyList, List<SectionData> secList, string file)
        {
            // Make 1 section per drive & 1 visualisation...
            SectionData sectionData = handler.CreateSection();
            sectionData.Name = Path.GetFileNameWithoutExtension(file);
            Guid lID = ImportOption.FindID(layerDictionary, sectionData.Name);

            int dependencyCount = dependencyList.Count;
            for (int d = 0; d < dependencyCount; d++)
            {
                DCADDependency dependency = dependencyList[d];
                Vertex vert0 = new Vertex(dependency.FirstCoord);
                vert0.Handle = String.Format("Link {0}: point 0", d);
                vert0.LayerID = lID;
                sectionData.AddGraphElement(vert0);

                Vertex vert1 = new Vertex(dependency.SecondCoord);
                vert1.Handle = String.Format("Link {0}: point 1", d);
                vert1.LayerID = lID;
                Edge edge = new Edge(vert0, vert1);
                edge.Handle = String.Format("Link {0}", d);
                edge.LayerID = lID;
                vert0.Connections.Add(edge);
                vert1.Connections.Add(edge);
                sectionData.AddGraphElement(edge);
            }
            if (sectionData.IsEmpty())
                return;
            secList.Add(sectionData);
        }

        #endregion DCADToMineStucture

        #region DCADStructureImport

        /// <summary>
        /// Reads one Polyline element, assuming the reader is on its start tag, and returns at its
        /// closing tag. Vertex lists, XProperties and colour are each read by helpers that consume
        /// their own subtree, so only those three child elements are recognised here.
        /// </summary>
        private DCADPolyline ReadLineData(XmlTextReader reader)
        {
            DCADPolyline line = new DCADPolyline();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // ReadVertex returns null once the closing VertexList tag is reached
                        // without a new Vertex, which ends this loop.
                        if (reader.Name.Equals(tagVertexList))
                        {
                            line.VertexList = new List<Coordinate>();
                            Coordinate vertex = ReadVertex(reader);
                            while (vertex != null)
                            {
                                line.VertexList.Add(vertex);
                                vertex = ReadVertex(reader);
                            }
                        }
                        else if (reader.Name.Equals(tagXProperties))
                        {
                            line.XProperties = new Dictionary<string, string>();
                            DCADXProperty xProp = ReadXProperty(reader);
                            while (xProp != null)
                            {
                                // Dictionary.Add throws for a duplicate property name or a null
                                // name, which stops the whole file read.
                                line.XProperties.Add(xProp.Name, xProp.Value);
                                xProp = ReadXProperty(reader);
                            }
                        }
                        else if (reader.Name.Equals(tagColour))
                        {
                            line.Colour = ReadColour(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Nested elements consume their own closing tags, so the first closing
                        // Polyline seen here is the one that ends this polyline.
                        if (reader.Name.Equals(tagPolyline))
                            return line;
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }
            // Reached only when the document ends inside a polyline.
            return null;
        }

        /// <summary>
        /// Reads one Polyface element like ReadLineData does for polylines, and also resolves each
        /// face's point indexes against the vertex list read so far.
        /// </summary>
        private DCADPolyface ReadFaceData(XmlTextReader reader)
        {
            DCADPolyface polyface = new DCADPolyface();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name.Equals(tagVertexList))
                        {
                            polyface.VertexList = new List<Coordinate>();
                            Coordinate vertex = ReadVertex(reader);
                            while (vertex != null)
                            {
                                polyface.VertexList.Add(vertex);
                                vertex = ReadVertex(reader);
                            }
                            break;
                        }
                        else if (reader.Name.Equals(tagFaceList))
                        {
                            // VertexList must come before FaceList in the file, because the
                            // indexes are resolved as each face is read.
                            polyface.FaceList = new List<DCADFace>();
                            DCADFace face = ReadFace(reader);
                            while (face != null)
                            {
                                // Index 1 refers to VertexList[0]; an index of 0 or beyond the
                                // vertex count throws.
                                if (face.PointIndexList != null && face.PointIndexList.Count > 0)
                                {
                                    face.PointList = new List<Coordinate>();
                                    foreach (int i in face.PointIndexList)
                                        face.PointList.Add(polyface.VertexList[i - 1]);
                                }
                                polyface.FaceList.Add(face);
                                face = ReadFace(reader);
                            }
                        }
                        else if (reader.Name.Equals(tagXProperties))
                        {
                            polyface.XProperties = new Dictionary<string, string>();
                            DCADXProperty xProp = ReadXProperty(reader);
                            while (xProp != null)
                            {
                                polyface.XProperties.Add(xProp.Name, xProp.Value);
                                xProp = ReadXProperty(reader);
                            }
                        }
                        else if (reader.Name.Equals(tagColour))
                        {
                            polyface.Colour = ReadColour(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(tagPolyface))
                            return polyface;
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads forward to the end of one Vertex element and returns it, or returns null when the
        /// closing VertexList tag comes first.
        /// </summary>
        private Coordinate ReadVertex(XmlTextReader reader)
        {
            Coordinate vertex = null;
            bool read = true;
            while (read && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // The continue goes on to the next read, so the count element is passed
                        // over.
                        if (reader.Name.Equals(tagVertexCount))
                            continue;

                        // X, Y and Z outside a Vertex element are ignored, and a missing axis is
                        // left at the Coordinate's initial value.
                        if (reader.Name.Equals(tagVertex))
                            vertex = new Coordinate();
                        else if (vertex != null)
                        {
                            if (reader.Name.Equals(tagX))
                                vertex.X = ReadDouble(reader);
                            else if (reader.Name.Equals(tagY))
                                vertex.Y = ReadDouble(reader);
                            else if (reader.Name.Equals(tagZ))
                                vertex.Z = ReadDouble(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Stops on either closing tag; stopping on VertexList with no Vertex read
                        // is what returns null and ends the caller's loop.
                        read = !reader.Name.Equals(tagVertex) && !reader.Name.Equals(tagVertexList);
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }
            return vertex;
        }

        /// <summary>
        /// Reads one XProperty's Name and Value, in the same way ReadVertex reads a vertex,
        /// returning null when the closing XProperties tag is reached first.
        /// </summary>
        private DCADXProperty ReadXProperty(XmlTextReader reader)
        {
            DCADXProperty xp = null;
            bool read = true;
            while (read && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name.Equals(tagXPropertiesCount))
                            continue;

                        if (reader.Name.Equals(tagXProperty))
                            xp = new DCADXProperty();
                        else if (xp != null)
                        {
                            if (reader.Name.Equals(tagName))
                                xp.Name = ReadString(reader);
                            else if (reader.Name.Equals(tagValue))
                                xp.Value = ReadString(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The Name and Value elements' own closing tags do not stop the loop, so
                        // the property ends only at its closing XProperty tag.
                        read = !reader.Name.Equals(tagXProperty) && !reader.Name.Equals(tagXProperties);
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }
            return xp;
        }

        /// <summary>
        /// Reads the Color element up to its closing tag. An Index of -1 means no colour and gives
        /// null; a missing alpha is passed on as -1.
        /// </summary>
        private Colour ReadColour(XmlTextReader reader)
        {
            int[] rgb = new int[3];
            // ixIndex starts at -2, so a colour with no Index element is still built from its RGB
            // values.
            int ixAlpha = -1, ixIndex = -2;

            bool read = true;
            while (read && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name.Equals(tagIndex))
                            ixIndex = ReadInt(reader);
                        else if (reader.Name.Equals(tagA))
                            ixAlpha = ReadInt(reader);
                        else if (reader.Name.Equals(tagR))
                            rgb[0] = ReadInt(reader);
                        else if (reader.Name.Equals(tagG))
                            rgb[1] = ReadInt(reader);
                        else if (reader.Name.Equals(tagB))
                            rgb[2] = ReadInt(reader);
                        break;
                    case XmlNodeType.EndElement:
                        read = !reader.Name.Equals(tagColour);
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }
            if (ixIndex == -1)
                return null;

            // RGB values the Colour class reports as black or white give a default Colour instead
            // of the read values and alpha.
            if (Colour.IsBlackOrWhite(rgb))
                return new Colour();
            return new Colour(rgb[0], rgb[1], rgb[2], ixAlpha);
        }

        /// <summary>
        /// Collects one face's point indexes and optional colour, returning null when the closing
        /// FaceList tag is reached before another Face.
        /// </summary>
        private DCADFace ReadFace(XmlTextReader reader)
        {
            DCADFace face = null;
            bool read = true;
            while (read && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name.Equals(tagFaceCount))
                            continue;

                        if (reader.Name.Equals(tagFace))
                        {
                            face = new DCADFace();
                            face.PointIndexList = new List<int>();
                        }
                        else if (face != null)
                        {
                            // ReadColour consumes the nested Color up to its closing tag, so that
                            // tag is never seen by this loop.
                            if (reader.Name.Equals(tagPointIndex))
                                face.PointIndexList.Add(ReadInt(reader));
                            else if (reader.Name.Equals(tagColour))
                                face.Colour = ReadColour(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // A face with no PointIndex elements is still returned, with an empty
                        // index list, and gets no PointList.
                        read = !reader.Name.Equals(tagFace) && !reader.Name.Equals(tagFaceList);
                        break;
                    case XmlNodeType.Attribute:
                        break;
                    case XmlNodeType.Text:
                        break;
                }
            }
            return face;
        }


        /// <summary>
        /// Moves onto the element's text node; a self-closing element returns "" and leaves the
        /// reader where it is.
        /// </summary>
        private string ReadString(XmlTextReader reader)
        {
            if (reader.IsEmptyElement)
                return "";
            reader.Read();
            string str;
            if (reader.NodeType == XmlNodeType.Text)
                str = reader.Value;
            else
                str = "";
            return str;
        }

        /// <summary>
        /// Reads the element's text in the XML number format regardless of nfi; an element with no
        /// text gives 0.
        /// </summary>
        private int ReadInt(XmlTextReader reader)
        {
            int i = 0;
            reader.Read();
            // ReadContentAsInt throws on text that is not an integer, such as "12.5".
            if (reader.NodeType == XmlNodeType.Text)
                i = reader.ReadContentAsInt();
            return i;
        }

        /// <summary>
        /// The XML content reader always uses a full stop as the decimal separator, unlike
        /// ParseDouble.
        /// </summary>
        private double ReadDouble(XmlTextReader reader)
        {
            double d = 0.0;
            reader.Read();
            if (reader.NodeType == XmlNodeType.Text)
            {
                d = reader.ReadContentAsDouble();
            }
            return d;
        }
        #endregion DCADStructureImport

        #region UtilityFunctions

        /// <summary>
        /// Reuses an existing profile with the same width and area, or adds a new one named after
        /// the polyline; any exception gives null, so the section then keeps no face profile.
        /// </summary>
        private FaceProfile AddOrFindFaceProfile(string name, double width, double height, ExcavationShape shape)
        {
            FaceProfile fp = null;
            try
            {
                double area = 0;
                switch (shape)
                {
                    case ExcavationShape.Rectangular:
                        // Area is rounded to 2 decimals before comparison, so width 4.1 and height
                        // 3.3 give 13.53.
                        area = Math.Round(width * height, 2);
                        break;
                    case ExcavationShape.Circular:
                        // Width is taken as the diameter: width 4 gives radius 2 and area 12.57.
                        double radius = width / 2.0;
                        area = Math.Round(Math.Pow(radius, 2) * Math.PI, 2);
                        break;
                }
                FaceProfileList defined = ModelDataHolder.DefinedFaceProfiles;
                fp = defined.Find(delegate(FaceProfile f)
                {
                    // Exact floating-point equality, so a width of 4.0 and one of 4.0000001
                    // produce separate profiles.
                    return (f.Width == width && f.Area == area);
                });
                if (fp == null)
                {
                    fp = new FaceProfile(System.Guid.Empty);
                    fp.Name = name;
                    fp.Width = width;
                    fp.Area = area;
                    ModelDataHolder.DefinedFaceProfiles.Add(fp);
                }
            }
            catch (Exception)
            {
                fp = null;
            }
            return fp;
        }

        /// <summary>
        /// Linear search comparing IDs with case-sensitive equality; returns null when no task
        /// matches.
        /// </summary>
        private DCADTask FindTask(string id, List<DCADTask> taskList)
        {
            int tCount = taskList.Count;
            for (int t = 0; t < tCount; t++)
            {
                if ((taskList[t]).ID.Equals(id))
                    return taskList[t];
            }
            return null;
        }

        private DCADPolyline FindNearestCentreline(Coordinate point, List<DCADPolyline> centrelineList, double maximumDistance)
        {
            double minDist = -1;
            DCADPolyline minPolyline = null;
            double[] pointArray = point.ToArray();
            VectorTransforms transforms = VectorSpace.LinearAlgebra();
            for (int c = 0; c < centrelineList.Count; c++)
            {
                DCADPolyline polyline = centrelineList[c];
                for (int v = 1; v < polyline.VertexList.Count; v++)
                {
                    double[] n1 = polyline.VertexList[v - 1].ToArray();
                    double[] n2 = polyline.VertexList[v].ToArray();
                    double dist = transforms.Diff(pointArray, n1, n2);
                    if (dist < minDist || minDist < 0)
                    {
                        double[] proj = transforms.Project(pointArray, n1, n2);
                        if (proj != null)
                        {
                            minDist = dist;
                            minPolyline = polyline;
                        }
                    }
                }
            }
            if (minDist > maximumDistance)
                return null;
            return minPolyline;
        }

        private List<DCADVertex> FindNearestCentrelineVertices(double[] coord, List<DCADPolyline> centrelineList, double maximumDistance)
        {
            return null;
        }

        /// <summary>
        /// Builds, for every XProperty name on the given polylines, the list of distinct values in
        /// the order first seen; polylines without XProperties are skipped.
        /// </summary>
        private Dictionary<string, List<string>> FindAllAttributes(List<DCADPolyline> taskList)
        {
            Dictionary<string, List<string>> distinctNames = new Dictionary<string, List<string>>();
            int tC = taskList.Count;
            for (int t = 0; t < tC; t++)
            {
                Dictionary<string, string> props = taskList[t].XProperties;
                if (props == null)
                    continue;
                foreach (KeyValuePair<string, string> item in props)
                {
                    if (distinctNames.ContainsKey(item.Key))
                    {
                        List<string> list = distinctNames[item.Key];
                        if (!list.Contains(item.Value))
                            list.Add(item.Value);
                    }
                    else
                    {
                        List<string> list = new List<string>();
                        list.Add(item.Value);
                        distinctNames.Add(item.Key, list);
                    }
                }
            }
            return distinctNames;
        }

        /// <summary>
        /// Tries the configured separator first and then the current culture, so with the default
        /// "." a value like "1.5" parses either way. Unparseable or empty input gives 0 and only
        /// writes a console message.
        /// </summary>
        private double ParseDouble(string number)
        {
            double value = 0;
            if (!string.IsNullOrEmpty(number))
            {
                if (!double.TryParse(number, NumberStyles.Float, nfi, out value) && !double.TryParse(number, out value))
                    Console.Out.WriteLine("Deswik.CAD xml reader: unable to interpret decimal format \"{0}\"", number);
            }
            return value;
        }

        /// <summary>
        /// Integers parse directly with the current culture; otherwise the text is parsed as a
        /// double and rounded. Convert.ToInt32 rounds halves to even, so "2.5" gives 2 and "3.5"
        /// gives 4, and it throws OverflowException outside the int range.
        /// </summary>
        private int ParseInt(string number)
        {
            int value = 0;
            if (!string.IsNullOrEmpty(number) && !int.TryParse(number, out value))
            {
                double d = 0;
                if (double.TryParse(number, NumberStyles.Float, nfi, out d))
                    value = Convert.ToInt32(d);
                else if (double.TryParse(number, out d))
                    value = Convert.ToInt32(d);
                else
                    Console.Out.WriteLine("Deswik.CAD xml reader: unable to interpret integer format \"{0}\"", number);
            }
            return value;
        }

        #endregion UtilityFunctions

        #region FindLineIntersections

        private void CreateSectionsFromTasks(List<DCADPolyline> centrelineList, List<DCADTask> taskList, List<SectionData> sectionList)
        {
        }

        ////Tasked
        private void ApplyTasksToCentrelines(List<DCADPolyline> centrelineList, List<DCADTask> taskList)
        {
            // Positions are matched when Diff gives 1.0 or less, in the file's coordinate units.
            double EPSILON = 1.0;
            VectorTransforms transforms = VectorSpace.LinearAlgebra();

            int tC = taskList.Count;
            // Each centreline's TaskedVertexList is rebuilt from scratch, so earlier task tags are
            // discarded on every call.
            if (progressStatus != null)
                progressStatus.Maximum = tC;
            int ctOld = 0, ctNew = 0;
            for (int c = 0; c < centrelineList.Count; c++)
            {
                DCADPolyline line = centrelineList[c];
                line.TaskedVertexList = new List<DCADVertex>();
                for (int i = 0; i < line.VertexList.Count; i++)
                {
                    DCADVertex vertex = new DCADVertex();
                    vertex.Coord = line.VertexList[i];
                    line.TaskedVertexList.Add(vertex);
                }
            }
            for (int t = 0; t < tC; t++)
            {
                DCADTask task = taskList[t];
                if (progressStatus != null && t >= ctOld)
                {
                    progressStatus.SetStepProgress(t);
                    ctNew++;
                    // Progress is reported about once per 1% of tasks: with 500 tasks it updates
                    // at tasks 0, 5, 10 and so on.
                    ctOld = ctNew * tC / 100;
                }

                // Step 3
                for (int c = 0; c < centrelineList.Count; c++)
                {
                    DCADPolyline polyline = centrelineList[c];
                    // end is fetched before any insertion, so it stays the last vertex object even
                    // after new vertices are added to the list.
                    DCADVertex start = polyline.TaskedVertexList[0];
                    DCADVertex end = polyline.TaskedVertexList[polyline.TaskedVertexList.Count - 1];

                    // What if first point maps onto the middle of centreline segment? - this will be split into
                    // two new segments and the second one inserted between

                    // Find the task start and end on this centreline

                    // Step 3a
                    DCADVertex centreStart = null;
                    // Matching tries the first vertex, then the last vertex, then the nearest
                    // interior vertex, and only then inserts a projected point on the nearest
                    // segment.
                    int centreStartIndex = -1;
                    double[] pos = start.Coord.ToArray();
                    // A task whose start lies at the centreline's first vertex takes index 0
                    // directly.
                    if (transforms.Diff(task.taskStart, pos) <= EPSILON)
                    {
                        centreStart = start;
                        centreStartIndex = 0;
                        // Don't increment just yet, and don't fetch the next vertex
                    }
                    else if (transforms.Diff(task.taskStart, end.Coord.ToArray()) <= EPSILON)
                    {
                        // A task starting at the end of this centreline does not run along it
                    }
                    else
                    {
                        double minDist = -1;
                        // Only interior vertices are tried here; the first and last were already
                        // handled above.
                        for (int v = 1; v < polyline.TaskedVertexList.Count - 1; v++)
                        {
                            double[] n1 = polyline.TaskedVertexList[v].Coord.ToArray();
                            double dist = transforms.Diff(task.taskStart, n1);
                            if (dist <= EPSILON)
                            {
                                if (dist < minDist || minDist < 0)
                                {
                                    minDist = dist;
                                    centreStartIndex = v;
                                    centreStart = polyline.TaskedVertexList[v];
                                }
                            }
                        }
                        // No interior vertex was close enough, so each segment is tried from the
                        // first vertex onward.
                        if (minDist < 0)
                        {
                            // could be on a straight line, so add a new vertex
                            double[] prev = start.Coord.ToArray();
                            for (int v = 1; v < polyline.TaskedVertexList.Count; v++)
                            {
                                double[] n1 = polyline.TaskedVertexList[v].Coord.ToArray();
                                double dist = transforms.Diff(task.taskStart, prev, n1);
                                if (dist <= EPSILON)
                                {
                                    // A segment counts only when Project returns a point; that
                                    // point becomes a new vertex inserted at index v, between
                                    // vertices v-1 and v.
                                    double[] proj = transforms.Project(task.taskStart, prev, n1);
                                    if (proj != null)
                                    {
                                        if (dist < minDist || minDist < 0)
                                        {
                                            minDist = dist;
                                            centreStartIndex = v;
                                            centreStart = new DCADVertex() { Coord = new Coordinate(proj) };
                                        }
                                    }
                                }
                                prev = n1;
                            }

                            if (minDist >= 0)
                            {
                                polyline.TaskedVertexList.Insert(centreStartIndex, centreStart);
                            }

                            //  - If not added, or could not be added then don't include this centreline in this task.
                        }
                    }

                    // Step 3b
                    if (centreStart != null)
                    {
                        // Tagging happens before the end is searched, so a start is kept even when
                        // no end is found on this centreline.
                        centreStart.IsTaskStartingPoint = true;
                        if (centreStart.StartingTasks == null)
                            centreStart.StartingTasks = new List<DCADTask>();
                        centreStart.StartingTasks.Add(task);

                        // separate from the first step so that ties in the first instance might be broken
                        start = centreStart;
                        centreStart = null;

                        // find the end (if there is one) - its order is after centreStartIndex

                        int centreEndIndex = centreStartIndex;
                        // From here the names are swapped: centreEndIndex holds the start's index
                        // and centreStartIndex receives the end's index.
                        centreStartIndex = -1; // no recheck
                        // A stop lying at the start sets the index but leaves centreStart null, so
                        // the task gets no ending vertex and no Centreline from this centreline.
                        if (transforms.Diff(task.taskStop, start.Coord.ToArray()) <= EPSILON)
                        {
                            centreStartIndex = centreEndIndex;
                        }
                        else if (transforms.Diff(task.taskStop, end.Coord.ToArray()) <= EPSILON)
                        {
                            // The last vertex is tried before any interior vertex, so a stop
                            // within tolerance of the end always ends there.
                            centreStart = end;
                            centreStartIndex = polyline.TaskedVertexList.Count - 1;
                        }
                        else
                        {
                            double minDist = -1;
                            // The end is only searched after the start index, so a stop lying
                            // before the start on this centreline is not found.
                            for (int v = centreEndIndex + 1; v < polyline.TaskedVertexList.Count - 1; v++)
                            {
                                double[] n1 = polyline.TaskedVertexList[v].Coord.ToArray();
                                double dist = transforms.Diff(task.taskStop, n1);
                                if (dist <= EPSILON)
                                {
                                    if (dist < minDist || minDist < 0)
                                    {
                                        minDist = dist;
                                        centreStartIndex = v;
                                        centreStart = polyline.TaskedVertexList[v];
                                    }
                                }
                            }
                            if (minDist < 0)
                            {
                                // could be on a straight line
                                double[] prev = start.Coord.ToArray();
                                for (int v = centreEndIndex + 1; v < polyline.TaskedVertexList.Count; v++)
                                {
                                    double[] n1 = polyline.TaskedVertexList[v].Coord.ToArray();
                                    double dist = transforms.Diff(task.taskStop, prev, n1);
                                    if (dist <= EPSILON)
                                    {
                                        double[] proj = transforms.Project(task.taskStop, prev, n1);
                                        if (proj != null)
                                        {
                                            if (dist < minDist || minDist < 0)
                                            {
                                                minDist = dist;
                                                centreStartIndex = v;
                                                centreStart = new DCADVertex() { Coord = new Coordinate(proj) };
                                            }
                                        }
                                    }
                                    prev = n1;
                                }

                                if (minDist >= 0)
                                {
                                    // Inserting here keeps the start's index unchanged, because
                                    // the new end index is always greater than it.
                                    polyline.TaskedVertexList.Insert(centreStartIndex, centreStart);
                                }

                                //  - If not added, or could not be added then don't include this centreline in this task.
                            }
                        }

                        if (centreStart != null)
                        {
                            centreStart.IsTaskEndingPoint = true;
                            if (centreStart.EndingTasks == null)
                                centreStart.EndingTasks = new List<DCADTask>();
                            // The stretch runs from the start index to the end index inclusive:
                            // start 2 and end 5 give the 4 vertices 2 to 5. When a task matches
                            // several centrelines, the last one processed wins.
                            centreStart.EndingTasks.Add(task);

                            // task=(start..end)
                            task.Centreline = polyline.TaskedVertexList.GetRange(centreEndIndex, centreStartIndex + 1 - centreEndIndex);
                        }
                    } // end if we have a start to the task
                } // end for all centrelines
            } // end for all tasks
        }

        // Step 5
        private void ApplyDependenciesToSections(List<DCADDependency> dependencyList)
        {
            // Only dependencies with both tasks resolved, both tasks given sections, and two
            // different sections create a link; the "to" section gets the "from" section as its
            // master.
            if (dependencyList != null)
            {
                int dC = dependencyList.Count;
                for (int d = 0; d < dC; d++)
                {
                    DCADDependency dependency = dependencyList[d];
                    if (dependency.LinkFrom != null && dependency.LinkTo != null)
                    {
                        SectionData o1 = dependency.LinkFrom.CreatedSection;
                        SectionData o2 = dependency.LinkTo.CreatedSection;
                        if (o1 != null && o2 != null && o1 != o2)
                        {
                            LinkActionTypeEnum actionType = LinkActionTypeEnum.LINK_ACTION_CREATE;
                            TriggerOnEnum triggerOn = TriggerOnEnum.TRIGGER_ON_START;
                            // The delay is rounded with Convert.ToInt32, so 1.5 days gives 2 and
                            // 2.5 gives 2.
                            int delay = Convert.ToInt32(dependency.LinkDelay);
                            ModifyDependentEnum modType = ModifyDependentEnum.MODDEP_MODIFY_IMMEDIATELY;
                            switch (dependency.LinkType)
                            {
                                case LinkType.FS:
                                    o2.AddDependentMaster(null, o1, actionType, triggerOn, DependentObject.LinkTypeEnum.LINK_TYPE_FS, delay, modType);
                                    break;
                                case LinkType.SS:
                                    o2.AddDependentMaster(null, o1, actionType, triggerOn, DependentObject.LinkTypeEnum.LINK_TYPE_SS, delay, modType);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        // Step 1, 2, 4 & 4a
        private List<DCADPolyline> FindGlobalEntryPoints(List<DCADPolyline> centrelineList)
        {
            List<DCADPolyline> endPoints = new List<DCADPolyline>();
            for (int c = 0; c < centrelineList.Count; c++)
            {
                DCADPolyline line = centrelineList[c];
                Coordinate start = line.VertexList[0];
                bool isNotRootNode = true;
                line.ContinuationOf = new List<DCADPolyline>();
                for (int c2 = 0; c2 < centrelineList.Count && isNotRootNode != false; c2++)
                {
                    List<Coordinate> vertices = centrelineList[c2].VertexList;
                    Coordinate el = vertices[vertices.Count - 1];
                    if (el.Equals(start, true))
                    {
                        isNotRootNode = false;
                        line.ContinuationOf.Add(centrelineList[c2]);
                        centrelineList[c2].ContinuesTo.Add(line);
                    }
                }
                if (isNotRootNode)
                    endPoints.Add(line);
            }

            return endPoints;
        }

        #endregion FindLineIntersections
    } // end class
} // end namespace
