/*
 * Exports the current drawing model to an AutoCAD DXF file through an import/export wizard,
 * writing each visible edge as a straight line. The GUI context arrives through the localContext
 * setter. CreateFormats must run after that, because it captures the model that CreateStepControl
 * and NextStep later read. It returns a format whose step-control and perform callbacks are the
 * methods below. PerformStep takes the wizard's collected data and hands it to NextStep, which
 * builds and saves the DXF document.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using Microsoft.Win32;
using SyvoLia.Baseclasses;
using Extensions;
using netDxf;
using netDxf.Entities;

namespace PelviNor
{
    public class SaveFileTool : MiningTool
    {
        /// <summary>
        /// Assigned only through the localContext setter; while it is null, CreateFormats returns
        /// null and no model is captured.
        /// </summary>
        protected DeveloperGUI mainControl = null;

        /// <summary>
        /// Set in CreateFormats; CreateStepControl and NextStep dereference it, so they depend on
        /// CreateFormats having run with a non-null mainControl.
        /// </summary>
        protected SceneGraph currentDrawingModel;

        private CommandHandler handler;

        public SaveFileTool()
          : base(MiningTool.ToolCategoryEnum.Save)
        {
        }

        public override void Exec()
        {
        }


        public List<ImportExportFormat> CreateFormats()
        {
            // Without an attached GUI there is no model to export, so the caller gets null rather
            // than an empty list.
            if (mainControl != null)
            {
                currentDrawingModel = this.mainControl.ModelContent;
                handler = new CommandHandler(currentDrawingModel);


                List<ImportExportFormat> importFormat = new List<ImportExportFormat>();

                #region Creation Export (imoportExportFormat)

                // The wizard calls back into CreateStepControl to build each step's page and into
                // PerformStep when the user finishes.
                ImportExportFormat newDXFFormat = new ImportExportFormat("Export layout to " + ImportData.NameOf(ImportData.Format.AutoCADdxf), "Saves a centreline model to a dxf-file. "
                    + "No dependencies nor any properties are saved - only the centrelines.", 1, 0, new List<int> { 1 },
                                CreateStepControl,
                                PerformStep);

                #endregion

                importFormat.Add(newDXFFormat);
                return importFormat;
            }
            else
            {
                return null;
            }
        }


        public IImportExportStep CreateStepControl(ImportExportFormat format, int step)
        {
            // The format ID is read as an ImportData.Format, and any value other than AutoCADdxf
            // throws.
            ImportData.Format formatID = (ImportData.Format)format.ID;
            if (formatID == ImportData.Format.AutoCADdxf)
            {
                switch (step)
                {
                    // Step 0 gets the DXF page, seeded with an ImportData that records whether the
                    // model is empty; step 1 and any other step number fall through to return
                    // null.
                    case 0:
                        ExportDxfStep1 dxfStep1 = new ExportDxfStep1();
                        ImportData data = new ImportData(ImportData.Format.AutoCADdxf, currentDrawingModel.IsEmpty());
                        dxfStep1.Initialize(data);
                        return dxfStep1;
                    case 1:
                        break;
                }
            }
            else
            {
                throw new Exception(string.Format("Export format ID {0} is not supported!", format.ID));
            }
            return null;
        }

        /// <summary>
        /// Is called when user finishes Import/Export via Wizard and wants to save it.
        /// Overrides default handler of Import/Export
        /// </summary>
        public bool PerformStep(ImportExportDataHolder importExportInfo, ImportExportFormat exportFormat, int step, out string error)
        {
            error = "";


            // A null UserData fails the step with a message in error instead of reaching NextStep.
            ImportData exportData = (ImportData)importExportInfo.UserData;
            if (exportData == null)
            {
                error += "Step do not contain any read data.\n";
                return false;
            }
            return NextStep(exportData);
        }

        public bool NextStep(ImportData exportData)
        {
            bool ret = true;
            switch (exportData.DataType)
            {
                case ImportData.Format.AutoCADdxf:
                    // Only a one-step export writes anything; for any other StepCount nothing is
                    // saved and the method still returns true.
                    if (exportData.StepCount == 1)
                    {

                        // Only the first selected file name is used as the output path.
                        string path = exportData.FileNames[0];
                        ElementList elements = currentDrawingModel.GetGraph ();

                        List<EntityObject> entities = new List<EntityObject>();

                        double[] start;
                        double[] end;
                        for (int i = 0; i < elements.Count; i++)
                        {
                            // Only visible Edge elements are exported; other element kinds are
                            // skipped. Each edge's Begin and End coordinates supply x, y and z
                            // from indices 0 to 2, so each Coord needs at least three entries.
                            if (elements[i] is Edge && elements[i].IsVisible())
                            {
                                start = (elements[i] as Edge).Begin.Coord;
                                end = (elements[i] as Edge).End.Coord;
                                entities.Add(new netDxf.Entities.Line(new netDxf.Vector3(start[0], start[1], start[2]), new netDxf.Vector3(end[0], end[1], end[2])));
                            }
                        }
                        DxfDocument doc = new DxfDocument();
                        doc.AddEntity(entities);
                        // A failed save is shown to the user and reported as false rather than
                        // rethrown.
                        try
                        {
                            doc.Save(path);
                        }
                        catch (Exception e)
                        {
                            ret = false;
                            System.Windows.Forms.MessageBox.Show(e.Message, "Error during save", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    break;
            }

            return ret;
        }


        #region Set Get Methods for MainGuiControl

        /// <summary>
        /// Indicates if a tool handles a specific command.
        /// </summary>
        protected override bool Handles(CommandsAndStates command)
        {
            return (command == CommandsAndStates.exportToDxf);
        }

        protected override CommandsAndStates handledCommand
        {
            get { return CommandsAndStates.exportToDxf; }
        }

        protected override object localContext
        {
            get
            {
                return mainControl;
            }
            set
            {
                // A value that is not a DeveloperGUI throws InvalidCastException; assigning null
                // detaches the GUI.
                mainControl = (DeveloperGUI)value;
            }
        }

        #endregion
    }
}
