/*
 * Holds enums that name tools, tool actions and tool statuses, plus reply fields that a tool
 * handler fills in. Result starts as NotAvailable, and the other fields stay null until set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class ManageToolInfo
    {
        public enum DefinedTools
        {
            Layers, 
            Import, 
            UpdateImport, 
            Export,
            /// <summary>
            /// DXFDrawingImport shares Import's value 1, and ExportDesign shares Export's value 3,
            /// so each pair compares equal. AutomaticDriveDesign then takes 4.
            /// </summary>
            DXFDrawingImport = Import,
            ExportDesign = Export,
            AutomaticDriveDesign,
            VertexCoordinatesInput
        }

        public enum Action
        {
            OpenTool,
            CloseTool,
            IsOpen,
            AvailableFormats,
            Open = OpenTool,
            Close = CloseTool,
            Query = IsOpen,
            SupportedFormatInfo = AvailableFormats
        }

        public enum ToolStatus
        {
            OK,
            NotAvailable,
            Yes,
            No,
            Ok = OK,
            /// <summary>
            /// Closed equals No, so a closed tool and a negative IsOpen answer are the same value.
            /// </summary>
            Closed = No
        }

        public ToolStatus Result = ToolStatus.NotAvailable;
        public string Message;
        public UserControl ToolControl;
        public List<ImportExportFormat> ImportFormats;
        public List<ImportExportFormat> ExportFormats;
    }
}
