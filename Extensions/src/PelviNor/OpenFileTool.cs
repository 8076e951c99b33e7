/*
 * Runs a multi-step file import into the current drawing. CreateFormats registers the import
 * formats with callbacks, CreateStepControl builds the control for a format and step index, and
 * PerformStep passes each step's ImportData to NextStep. For reader-based formats, a first step
 * picks a reader and calls OpenFile, which reads sections and hands them to CloseFile; CloseFile
 * loads them into the command handler and keeps the sections and layer options in readSections and
 * readLayers. The same step or a later one passes those fields to ApplyToDrawingModel, which
 * commits them and restores section dependencies. Image and block data take separate paths
 * straight into the model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// A tool for opening a file.
	/// </summary>
	public class OpenFileTool : MiningTool
	{
		/// <summary>
		/// Class-wide logger; CloseFile uses it to warn when the selection and layer counts
		/// disagree.
		/// </summary>
		private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(OpenFileTool));

		public bool CentrelineOnly { get; private set; }

		/// <summary>
		/// CloseTool closes this form when it is set.
		/// </summary>
		private Form toolForm;
		   
        /// <summary>
        /// Host GUI, set through the localContext setter. It supplies the model, parents the
        /// message boxes and is repainted after imports.
        /// </summary>
        protected Extensions.DeveloperGUI mainControl;
		
        /// <summary>
        /// Captured from mainControl.ModelContent each time CreateFormats runs. Steps read whether
        /// it is empty and write sections, selections and block models into it.
        /// </summary>
        protected SceneGraph currentDrawingModel;
        /// <summary>
        /// Built on currentDrawingModel in CreateFormats. Every read and commit goes through it, so
        /// it is null until CreateFormats has run with a GUI set.
        /// </summary>
        private CommandHandler handler;
		
		protected bool connectDrawing;
		/// <summary>
		/// Used as the file dialog's Multiselect value when OpenFile has to ask for a file.
		/// </summary>
		protected bool allowMultipleFiles;
        /// <summary>
        /// Reader for the current import. NextStep sets it before calling OpenFile. When it is
        /// null, OpenFile shows a dialog and picks the reader from the chosen filter. It is kept
        /// between steps so that step 2 can cast and reuse the reader from step 1.
        /// </summary>
        private IMDCPlugin formatReaderPlugin;

        /// <summary>
        /// Sections read in step 1, kept on this instance for the step that commits them.
        /// </summary>
        private List<SectionData> readSections;
        /// <summary>
        /// Layer options from step 1. NextStep treats null as a failed read.
        /// </summary>
        private ImportOption[] readLayers;


        /// <summary>
        /// Creates the tool in the general category and records whether only centrelines are
        /// wanted. No model or handler exists until localContext is set and CreateFormats runs.
        /// </summary>
        public OpenFileTool(bool onlyCentreLines):
			base(ToolCategoryEnum.general)
		{
			CentrelineOnly = onlyCentreLines;
		}
		 	
		/// <summary>
		/// Empty; the import work is driven by the step callbacks registered in CreateFormats.
		/// </summary>
		public override void Exec() {
		}

        /// <summary>
        /// Returns null when no GUI has been set. Otherwise it captures the model, creates a new
        /// command handler and returns one format per enabled import type, each routing step
        /// controls and step execution back to this tool. The feature flags are read on every call,
        /// so the list reflects their values at that moment, and each call replaces the handler
        /// used by later steps.
        /// </summary>
        public List<ImportExportFormat> CreateFormats()
        {
            if (mainControl != null)
            {
                currentDrawingModel = mainControl.ModelContent;
                handler = new CommandHandler(currentDrawingModel);

                var formats = new List<ImportExportFormat>();
                
                // AutoCAD DXF file format
                var dxfFormat = new ImportExportFormat("Import "+ImportData.NameOf(ImportData.Format.AutoCADdxf),
                    ImportData.DescriptionOf(ImportData.Format.AutoCADdxf),
                    2/*step count*/, 0, new List<int>(new int[] { 1 }),
                    CreateStepControl, PerformStep);
                // The first number is the step count, so this format gets two controls from
                // CreateStepControl, with step indices 0 and 1.
                formats.Add(dxfFormat);

                // Maptek Vulcan 24D CAD file format
                if (AdvancedFeatures.EnableM4DImport) {
                    // Single-step format: CreateStepControl returns a first-step control whatever
                    // index is asked for, and NextStep both reads and commits in step 1.
                    var m24dFormat = new ImportExportFormat("Import "+ImportData.NameOf(ImportData.Format.Mine24d),
                        ImportData.DescriptionOf(ImportData.Format.Mine24d),
                        1, 1, new List<int>(new int[] { 24 }),
                        CreateStepControl, PerformStep);
                    formats.Add(m24dFormat);
                }

                // Deswik CAD xml file format
                if (AdvancedFeatures.EnableDCADImport) {
                    // Two steps: NextStep reads in step 1; in step 2 it applies the chosen rock
                    // type and density properties and then commits.
                    var DCADXmlFormat = new ImportExportFormat("Import "+ImportData.NameOf(ImportData.Format.DeswikCADxml),
                        ImportData.DescriptionOf(ImportData.Format.DeswikCADxml),
                        2, 2, new List<int>(new int[] { 24 }),
                        CreateStepControl, PerformStep);
                    formats.Add(DCADXmlFormat);
                }

                // 2D picture/texture file format
                var photoFormat = new ImportExportFormat("Import "+ImportData.NameOf(ImportData.Format.StaticStructure),
                    ImportData.DescriptionOf(ImportData.Format.StaticStructure),
                    1, 3, new List<int>(new int[] { 1 }),
                    CreateStepControl, PerformStep);
                formats.Add(photoFormat);

                // Import/export 3D blocks
                if (AdvancedFeatures.EnableTestMode) {
                    // Offered only in test mode, and passes null for the list that the other
                    // formats fill.
                    var blockModelFormat = new ImportExportFormat("Import "+ImportData.NameOf(ImportData.Format.BlockModel),
                        ImportData.DescriptionOf(ImportData.Format.BlockModel),
                        1, 4, null,
                        CreateStepControl, PerformStep);
                    formats.Add(blockModelFormat);
                }

                return formats;
            }
            else
                return null;
        }

        /// <summary>
        /// Maps a format and a zero-based step index to a new step control. First-step controls are
        /// initialised with a fresh ImportData for their format that records whether the model is
        /// empty; later-step controls get none here. Single-step formats ignore the index. An index
        /// outside a two-step format, or an unhandled format ID, throws.
        /// </summary>
        public IImportExportStep CreateStepControl(ImportExportFormat format, int step)
        {
            // The ID is cast back to the enum, so each format's ID must equal the
            // ImportData.Format value it is handled under here.
            switch ((ImportData.Format)format.ID)
            {
                case ImportData.Format.AutoCADdxf:
                    switch (step)
                    {
                        // Step indices here are zero-based, while NextStep switches on
                        // ImportData.StepCount values 1 and 2.
                        case 0:
                            var dxfStep1 = new ImportDxfStep1();
                            var importData1 = new ImportData(ImportData.Format.AutoCADdxf, currentDrawingModel.IsEmpty());
                            dxfStep1.Initialize(importData1);
                            return dxfStep1;
                        case 1:
                            return new ImportDxfStep2();
                        default: throw new Exception("Import step does not exist");
                    }

                case ImportData.Format.Mine24d:
                    var m24dStep1 = new ImportMine24DStep1();
                    m24dStep1.Initialize(new ImportData(ImportData.Format.Mine24d, currentDrawingModel.IsEmpty()));
                    return m24dStep1;

                case ImportData.Format.DeswikCADxml:
                    switch (step)
                    {
                        case 0:
                            var dcadStep1 = new ImportDeswikStep1();
                            dcadStep1.Initialize(new ImportData(ImportData.Format.DeswikCADxml, currentDrawingModel.IsEmpty()));
                            return dcadStep1;
                        case 1:
                            return new ImportDeswikStep2();
                        default:
                            throw new Exception("Import step does not exist");
                    }

                case ImportData.Format.StaticStructure:
                    var staticStructureStep1 = new ImportStaticStructureStep1();
                    staticStructureStep1.Initialize(new ImportData(ImportData.Format.StaticStructure, currentDrawingModel.IsEmpty()));
                    return staticStructureStep1;

                case ImportData.Format.BlockModel:
                    switch (step) {
                        case 0:
                            var blockModelStep1 = new ImportBlockModelStep1();
                            blockModelStep1.Initialize(new ImportData(ImportData.Format.BlockModel, currentDrawingModel.IsEmpty()));
                            return blockModelStep1;
                        case 1:
                            return new ImportDeswikStep2();
                        default:
                            throw new Exception("Import step does not exist");
                    }

                default:
                    throw new Exception(string.Format("Import format ID {0} is not supported!", format.ID));
            }
        }

        /// <summary>
        /// Callback for each step. The user data must be an ImportData: a null one adds a message
        /// to error and fails the step, and an object of another type throws on the cast. Otherwise
        /// NextStep's result decides, and NextStep chooses its work from the data's DataType and
        /// StepCount.
        /// </summary>
        public bool PerformStep(ImportExportDataHolder importExportInfo, ImportExportFormat importFormat, int step, out string error)
        {
            error = "";
            var importData = (ImportData)importExportInfo.UserData;
            if (importData == null) {
                error += "Step do not contain any read data.\n";
                return false;
            }
            else
                return NextStep(importData);
        }

        /// <summary>
        /// Does the work for the import's format and current step count and returns whether it
        /// succeeded. Reader-based steps set formatReaderPlugin first, so OpenFile skips its dialog
        /// and reads importData.FileNames. Success then means readLayers was set, which CloseFile
        /// does only when the model selection is non-empty after loading. A step count a format
        /// does not handle does nothing and returns true.
        /// </summary>
        public bool NextStep(ImportData importData)
        {
            var success = true;
            switch (importData.DataType)
            {
                case ImportData.Format.AutoCADdxf:
                    switch (importData.StepCount)
                    {
                        case 1:
                            formatReaderPlugin = new AutoCADdxfConnection();
                            // OpenFile resets readSections and readLayers first, so a failed read
                            // shows up here as null.
                            OpenFile(importData);
                            //Tell te next step what the valid layers are
                            importData.LayerList = readLayers;
                            // Per-layer sectioning is the value that step 2 passes to
                            // ApplyToDrawingModel unless it is changed in between.
                            importData.SectionByLayer = true;
                            success = readLayers != null;
                            break;
                        case 2:
                            // Step 2 commits only when LayerList still holds at least one layer;
                            // with none, nothing is added and the step still returns true. It uses
                            // readSections kept from step 1 on this same instance.
                            if(importData.LayerList.Length>0)
                                ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength, importData.LayerList, importData.SectionByLayer, importData);
                            break;
                    }
                    break;

                case ImportData.Format.Mine24d:
                    if (importData.StepCount == 1)
                    {
                        // Reads and commits in one step, using every layer found rather than a
                        // user selection.
                        formatReaderPlugin = new M24DConnection();
                        OpenFile(importData);
                        if(readLayers != null)
                            ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength, readLayers, true, importData);
                        success = readLayers != null;
                    }
                    break;

                case ImportData.Format.DeswikCADxml:
                    switch (importData.StepCount)
                    {
                        case 1:
                            formatReaderPlugin = new DeswikCADxmlConnection();

                            // The centreline, task and dependency file names are set before
                            // OpenFile, so the reader's OpenData call can use them.
                            var dcadFormatReader = (DeswikCADxmlConnection)formatReaderPlugin;
                            dcadFormatReader.CentrelineFiles = importData.FileNames;
                            dcadFormatReader.IncludeTasksFilename = importData.TasksFile;
                            // A non-null tasks file also makes OpenFile show a progress window
                            // while loading.
                            dcadFormatReader.IncludeDependenciesFilename = importData.DependenciesFile;

                            OpenFile(importData);
                            // The reader's task attributes become the rock type choices that step
                            // 2 looks up by property name.
                            importData.RockTypeOptions = dcadFormatReader.TaskAttributes;
                            // Without a tasks file, the read is committed here; with one, the
                            // commit waits until step 2 has applied the chosen properties.
                            if(readLayers != null && importData.TasksFile == null)
                                ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength, readLayers, true, importData);
                            success = readLayers != null;
                            break;
                        case 2:
                            // Ore and waste stay null unless a rock type property was chosen and
                            // the index falls within that property's option list. For example,
                            // with options {"A","B"}, an ore index of 1 gives "B", while -1 or 2
                            // leaves ore null.
                            string specifiedOre = null;
                            string specifiedWaste = null;
                            if (!string.IsNullOrEmpty(importData.SelectedRockTypePropertyName))
                            {
                                var options = importData.RockTypeOptions[importData.SelectedRockTypePropertyName];
                                if (importData.SpecifiedOreIndex >= 0 && importData.SpecifiedOreIndex < options.Count)
                                    specifiedOre = options[importData.SpecifiedOreIndex];
                                if (importData.SpecifiedWasteIndex >= 0 && importData.SpecifiedWasteIndex < options.Count)
                                    specifiedWaste = options[importData.SpecifiedWasteIndex];
                            }

                            ((DeswikCADxmlConnection)formatReaderPlugin).ApplyXPropertiesToSections(importData.SelectedRockTypePropertyName, specifiedOre, specifiedWaste, importData.SelectedDensityPropertyName);
                            // Commits the step 1 sections after the properties have been applied
                            // through the reader kept from step 1; a null readLayers skips the
                            // commit.
                            if(readLayers!=null)
                                ApplyToDrawingModel(readSections, importData.FileNames, importData.UnitLength, readLayers, true, importData);
                            break;
                    }
                    break;

                case ImportData.Format.StaticStructure:
                    if (importData.StepCount == 1)
                    {
                        //Open picture/texture file
                        var path = importData.FileNames[0];
                        // Only the first file name is used. OpenImageFile shows its own error and
                        // returns false when reading fails.
                        success = OpenImageFile(path);
                        mainControl.RepaintAll();
                    }
                    break;

                case ImportData.Format.BlockModel:
                    if (importData.StepCount == 1)
                    {
                        // Block data is read through the same reader type, but straight into
                        // moving objects rather than through OpenFile and the handler.
                        formatReaderPlugin = new DeswikCADxmlConnection();

                        var dcadFormatReader = (DeswikCADxmlConnection)formatReaderPlugin;
                        
                        // No progress object is given for this read.
                        ProgressClass p = null;
                        var movingObjects = dcadFormatReader.OpenBlockData(importData, p);
                        Console.WriteLine("Opened " + importData.FileNames[0]);
                        // A second file name is read as a spreadsheet of points, with each row
                        // adding one moving object.
                        if (importData.FileNames.Length > 1) // "Dotplot" files
                            movingObjects.AddRange(OpenDotPlotFile(importData.FileNames[1]));

                        // After clearing, the selection holds exactly the newly added block
                        // models. Success means at least one was added.
                        currentDrawingModel.GetSelection().Clear();
                        foreach (var mo in movingObjects) {
                            currentDrawingModel.AddBlockModel(mo);
                            currentDrawingModel.GetSelection().AddBlockModel(mo);
                        }
                        success = movingObjects.Count > 0;
                        mainControl.RepaintAll();
                    }
                    break;
            }
            return success;
        }

        /// <summary>
        /// Closes the tool's form, if one is set, before the base class shuts the tool down.
        /// </summary>
        public override void CloseTool()
        {
            if (toolForm != null)
                toolForm.Close();
            base.CloseTool();
        }

        protected override bool Handles(CommandsAndStates command)
        {
            // Answers true only for NewDocument; the command this tool is registered for is
            // OpenSection, through handledCommand.
            return command == CommandsAndStates.NewDocument ;
        }

        protected override CommandsAndStates handledCommand
        {
            get
            {
                return CommandsAndStates.OpenSection;
            }
        }

        /// <summary>
        /// The host passes its GUI through this property. The setter casts, so a context of another
        /// type throws, and CreateFormats returns null until this is set.
        /// </summary>
        protected override object localContext
        {
            get
            {
                return mainControl;
            }
            set
            {
                mainControl = (Extensions.DeveloperGUI)value;
            }
        }
		
		/// <summary>
		/// Reports the tool as closed when its form closes.
		/// </summary>
		private void toolForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			ToolClosed();
		}

        /// <summary>
        /// Returns true at once for an empty model. Otherwise it asks the user to confirm that the
        /// import replaces the drawing, and returns true only on OK.
        /// </summary>
        private bool VerifyOpenFile() {
            if (currentDrawingModel.IsEmpty())
                return true;
            const string message = "The new drawing will replace the current drawing.";
            const string caption = "Confirm import";
            const MessageBoxButtons buttons = MessageBoxButtons.OKCancel;

            return (MessageBox.Show(mainControl, message, caption, buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK);
        }

        /// <summary>
        /// Reads the import's files into sections and hands them to CloseFile. With no reader set,
        /// it asks for a file through a dialog whose filters match the enabled readers, and the
        /// chosen filter picks the reader. Otherwise it needs importData.FileNames. An IOException
        /// from the read closes any progress window and is shown to the user; other exceptions
        /// propagate.
        /// </summary>
        private void OpenFile(ImportData importData)
        {
            bool proceed = true;
            string path = null;
            // Both fields are reset on every call, including when the dialog is cancelled.
            readSections = null;
            readLayers = null;

            if (formatReaderPlugin == null)
            {
                // Open a dialog to choose a file.
                var openFileDialog = new OpenFileDialog { Multiselect = allowMultipleFiles };
                var dxfFormat = new AutoCADdxfConnection();
                // Each reader adds a "name (*suffix)|*suffix" pair, and filterList grows in the
                // same order so the filter index finds the matching reader.
                openFileDialog.Filter = string.Format("{0} (*{1})|*{1}", dxfFormat.FileFormatName, dxfFormat.FileFormatSuffix);
                var filterList = new List<IMDCPlugin> { dxfFormat };
                if (AdvancedFeatures.EnableM4DImport)
                {
                    var m24dFormat = new M24DConnection();
                    openFileDialog.Filter = openFileDialog.Filter + string.Format("|{0} (*{1})|*{1}", m24dFormat.FileFormatName, m24dFormat.FileFormatSuffix);
                    filterList.Add(m24dFormat);
                }
                if (AdvancedFeatures.EnableDCADImport)
                {
                    var dcadFormat = new DeswikCADxmlConnection();
                    openFileDialog.Filter = openFileDialog.Filter + string.Format("|{0} (*{1})|*{1}", dcadFormat.FileFormatName, dcadFormat.FileFormatSuffix);
                    filterList.Add(dcadFormat);
                }

                proceed = (openFileDialog.ShowDialog() == DialogResult.OK);
                if(proceed)
                {
                    path = openFileDialog.FileName;
                    // FilterIndex is one-based, so index 1 selects filterList[0], the first reader
                    // added.
                    formatReaderPlugin = filterList[openFileDialog.FilterIndex - 1];
                }
            }
            else
            {
                // With a reader already chosen, file names come from the import data, and a null
                // list stops the read.
                proceed = importData.FileNames != null;
                if (proceed)
                    path = importData.FileNames[0];
            }

            if(proceed)
            {
                var windowTitle = Path.GetFileName(path);

                ProgressClass progress = null;
                // A progress window is shown only when this reader type has a tasks file set.
                if (formatReaderPlugin != null && formatReaderPlugin is DeswikCADxmlConnection && ((DeswikCADxmlConnection)formatReaderPlugin).IncludeTasksFilename != null)
                {
                    progress = new ProgressClass(new string[] {"Loading file"});
                }
                
                try
                {
                    var uniqueLayers = new Dictionary<string, Guid>();
                    List<SectionData> sections = null;
                    // With several files, the title gets ", ..." and the reader's result is copied
                    // into a new list. Either way, the reader receives the whole import data.
                    if (importData.FileNames.Length > 1) {
                        windowTitle += ", ...";
                        sections = new List<SectionData>();
                        sections.AddRange(formatReaderPlugin.OpenData(importData, uniqueLayers, handler, progress));
                    }
                    else
                        sections = formatReaderPlugin.OpenData(importData, uniqueLayers, handler, progress);

                    if(progress != null)
                        progress.Close();
                    
                    // The reader fills uniqueLayers with string keys and Guid values. Invert turns
                    // it into options keyed by Guid for CloseFile.
                    var layerDictionary = ImportOption.Invert(uniqueLayers);
                    CloseFile(sections, importData.FileNames, layerDictionary, windowTitle, importData);
                }
                catch (IOException e)
                {
                    var message = "The file cannot be read.Internal error:\n" + e.Message;
                    Console.WriteLine(message);
                    Console.WriteLine("(" + e.Message + ")");
                    
                    if(progress != null)
                        progress.Close();

                    var caption = windowTitle;
                    const MessageBoxButtons buttons = MessageBoxButtons.OK;
                    // The read is abandoned after the message. CloseFile is not reached, so
                    // readLayers stays null.
                    proceed = (MessageBox.Show(mainControl, message, caption, buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK);
                }
                progress = null;
            }
        }
		
        /// <summary>
        /// Loads each read section into the handler inside a boundary, then builds layer options
        /// from the layers the sections' elements use. An empty selection after loading counts as a
        /// rejected format and shows a message. With no reader set, a layer picker is shown and its
        /// chosen layers are committed at once; otherwise the sections and options are kept for a
        /// later step.
        /// </summary>
        private void CloseFile(List<SectionData> sections, string[] path, Dictionary<Guid, ImportOption> layerDictionary, string windowTitle, ImportData importInfo)
        {
			//Set model into boundary state for efficiency when importing large files
			handler.BeginBoundary();
			
			handler.AlternateRoutes = new System.Collections.ArrayList();

            for (int i = 0; i < sections.Count; i++)
                handler.BeginOpenFile(sections[i]);

            // The selection's values are read after loading. Their count is checked against both
            // layer counts and decides whether the file is accepted.
            var selection = currentDrawingModel.GetSelection().GetGraph().Select(o => o.Value).ToList();

		    // Ask layered info for file.
		    var layers = UniqueLayers(sections);

            // The three counts are expected to match; a mismatch is only logged and the import
            // carries on.
            if (selection.Count != layerDictionary.Count || selection.Count != layers.Count) {
			    Console.WriteLine("Layer count inconsistant");
				logger.Warn("Layer count inconsistant");
            }

            // ToArray combines the reader's options with the layer ids actually used by elements.
            var arrayLayers = ImportOption.ToArray(layerDictionary, layers);

			if (selection.Count > 0) {
                selection.Clear();
				if (formatReaderPlugin == null) {
					var layerSelecter = new Extensions.ImportControl();
                    layerSelecter.Init(mainControl.ModelView.GetListener(), arrayLayers);
					mainControl.CreateSubForm(layerSelecter, windowTitle, true, true);
							
                    var importLayers = layerSelecter.LayersToImport;
                    if (importLayers.Length > 0)
                    {
                        ApplyToDrawingModel(sections, path, layerSelecter.UnitLength, importLayers, layerSelecter.SectionByLayer, importInfo);
				    }
				}
                else
                {
                    // These fields hand the result of step 1 to the later step that calls
                    // ApplyToDrawingModel. They are only set on this path, so a failed or rejected
                    // read leaves readLayers null, as OpenFile cleared it.
                    readSections = sections;
                    readLayers = arrayLayers;
                }
			} else {
				const string messageText = "File format not accepted.";
				const MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(mainControl, messageText, windowTitle, buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

        /// <summary>
        /// Commits loaded sections to the model through the handler, using the given unit, layers
        /// and per-layer sectioning, then redraws. When either reader import flag is on, each
        /// section's dependency list is saved first. Afterwards, each entry of a section still in
        /// the model is re-linked to the master its DependentID resolves to, keeping its link
        /// action, trigger, type and time.
        /// </summary>
        private void ApplyToDrawingModel(List<SectionData> sections, string[] path, float unit, ImportOption[] layers, bool layersAsSections, ImportData importInfo) {
		    //Save dependencies to be re-added after autoattach
            //Could have been done before the "plugin" pattern was introduced, but is very specific to DeswikCAD import
		    var dependentMasters = new List<DependentObjectList>();
			// dependentMasters is filled index for index with sections so the restore can pair
			// them by index. It stays empty when both flags are off, and the restore is skipped
			// under the same test.
			if (AdvancedFeatures.EnableM4DImport || AdvancedFeatures.EnableDCADImport) {
				// Save dependencies
				for (int i = 0; i < sections.Count; i++)
					dependentMasters.Add(sections[i].DependentMasters);
			}

			// Auto attach goes to both calls; EndOpenFile also receives the unit, the layers and
			// the per-layer flag.
			handler.BeginOpenFile(importInfo.AutoAttach, importInfo.MergeSections);
			handler.EndOpenFile(path, unit, layers, layersAsSections, importInfo.AutoAttach);
			
			if (AdvancedFeatures.EnableM4DImport || AdvancedFeatures.EnableDCADImport) {
				//Restore dependencies (does not work if one at a time as above)
				var existingSections = currentDrawingModel.GetSections();
				for (int i = 0; i < sections.Count; i++) {
					// A section with no saved list, or one no longer in the model after the
					// commit, is not re-linked.
					if (dependentMasters[i] != null && existingSections.Contains(sections[i])) {
						for (int n = 0; n < dependentMasters[i].Count; n++) {
							var dep = dependentMasters[i][n];
							var master = (SectionData)currentDrawingModel.GetSectionBy(dep.DependentID);
							// Entries whose id no longer resolves to a section are dropped.
							if (master != null)
								sections[i].AddDependentMaster(null, master, dep.LinkAction, dep.TriggerOn, dep.LinkType, dep.TimeFromEvent, ModifyDependentEnum.AddMaster);
						}
					}
				}
			}

			//	Redraw the drawing.
			mainControl.ContentChanged();
		}

		/// <summary>
		/// Collects the layer id of every element of every section, in first-seen order and without
		/// repeats. Empty sections add nothing.
		/// </summary>
		private List<Guid> UniqueLayers(List<SectionData> sections) {
			var uniqueLayers = new List<Guid>();

			for (int n = 0; n < sections.Count; n++) {
				var section = sections[n];
                for (int i = 0, k = section.GetElementCount(); i < k; i++) {
                    if (!uniqueLayers.Contains(section.GetElementAt(i).LayerID))
                        uniqueLayers.Add(section.GetElementAt(i).LayerID);
				}
			}
			return uniqueLayers;
		}
		
		/// <summary>
		/// Loads an image through the handler with the colour table, titled by the file name
		/// without extension. Returns true on success. An IOException is shown in a message titled
		/// with the full file name and returns false; other exceptions propagate.
		/// </summary>
		public bool OpenImageFile(string path) {
            bool proceed;

            string windowTitle = Path.GetFileNameWithoutExtension(path);
			try {
                var colourTable = Colour.ReadColourTable();
                handler.OpenImageFile(path, windowTitle, colourTable);
                proceed = true;
			} catch (IOException e) {
                string messageText = "The file \"" + path + "\" cannot be read.";
				Console.WriteLine(messageText);
				Console.WriteLine("(" + e.Message + ")");
				
				windowTitle = Path.GetFileName(path);
				const MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(mainControl, messageText, windowTitle, buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                proceed = false;
			}
			return proceed;
		}

        /// <summary>
        /// Reads every sheet of a spreadsheet workbook into single-point moving objects named after
        /// the file and row, for example "pts 3" for row 3 of pts.xls. An IOException shows a
        /// message and returns the objects read before it.
        /// </summary>
        public List<MovingObject> OpenDotPlotFile(string path) {
            var mObjects = new List<MovingObject>();

            string windowTitle = Path.GetFileNameWithoutExtension(path);

            string name = Path.GetFileNameWithoutExtension(path);
            try {
                C1.C1Excel.C1XLBook b = new C1.C1Excel.C1XLBook();
                b.Load(path, true);
                foreach (C1.C1Excel.XLSheet sheet in b.Sheets)
                {
                    int iColX, iColY, iColZ;
                    // -1 marks a header not found. Headers must match "X", "Y" and "Z" exactly,
                    // and if a header repeats, the later column wins.
                    iColX = iColY = iColZ = -1;
                    for (int i = 0; i < sheet.Columns.Count; i++)
                    {
                        var xlCell = sheet[0, i];
                        if (xlCell.Text.Equals("X")) iColX = i;
                        if (xlCell.Text.Equals("Y")) iColY = i;
                        if (xlCell.Text.Equals("Z")) iColZ = i;
                    }

                    if (iColX < 0 || iColY < 0 || iColZ < 0)
                        continue;

                    for (int i = 1; i < sheet.Rows.Count; i++)
                    {
                        // Row 0 holds the headers, so points start at row 1. The fixed offsets are
                        // subtracted from X and Y only, Z is kept as read. For example, a row with
                        // X 589125.5 and Y 7036040 gives a point at x 125.5, y 40. If a sheet has
                        // no "X", "Y" or "Z" header, that sheet is skipped. Rows whose cells do
                        // not parse as numbers are skipped.
                        double x, y, z;
                        if (!double.TryParse(sheet[i, iColX].Text, out x) || !double.TryParse(sheet[i, iColY].Text, out y) || !double.TryParse(sheet[i, iColZ].Text, out z))
                            continue;
                        x -= 589000;
                        y -= 7036000;
                        // Each point gets its own graph and moving object.
                        var graph = new GraphList();
                        graph.Add(new Vertex(x, y, z));


                        var mObj = new MovingObject(name + " " + i);
                        mObj.Set3DModel(graph, null);
                        var pos = mObj.GetSpace();
                        // The object's position is set to the origin, and the offset coordinates
                        // are held only in the vertex.
                        pos.SetPosition(new Vertex(new double[]{0, 0, 0}));
                        mObjects.Add(mObj);
                    }
                }

            } catch (IOException e) {
                string messageText = "The file \"" + path + "\" cannot be read.";
                Console.WriteLine(messageText);
                Console.WriteLine("(" + e.Message + ")");

                windowTitle = Path.GetFileName(path);
                const MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(mainControl, messageText, windowTitle, buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            return mObjects;
        }
    }
}
