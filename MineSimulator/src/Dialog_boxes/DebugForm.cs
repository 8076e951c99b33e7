/*
 * Edits debug settings in three rows (enable flag, file name and stop date), and on accept
 * replaces the Debug field with a new DebugInfo built from them, which the caller reads
 * afterwards.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// The simulation debug settings: on or off, the debug file and the date the simulation
    /// stops at.
    /// </summary>
    public class DebugForm : OkCancelForm
    {
        public DebugInfo Debug;
        private CheckBox checkBoxEnable;
        private TextBox textBoxFile;
        private DateTimePicker dateTimePickerStop;

        public DebugForm(ModelDataHolder modelData, DebugInfo debug)
            : base("Debug", 400, 90)
        {
            Debug = debug;
            checkBoxEnable = AddRow("Debug enabled", new CheckBox(), 0);
            checkBoxEnable.Checked = debug.Enable;
            textBoxFile = AddRow("Debug file", new TextBox(), 1);
            textBoxFile.Text = debug.FileName ?? "";
            dateTimePickerStop = AddRow("Stop at", new DateTimePicker(), 2);
            dateTimePickerStop.Format = DateTimePickerFormat.Custom;
            dateTimePickerStop.CustomFormat = "yyyy-MM-dd HH:mm";
            dateTimePickerStop.Value = modelData.Settings.SimStartDate;
        }

        protected override bool Accept()
        {
            // Accept builds a fresh DebugInfo instead of editing the one passed in, so the object
            // given to the constructor is not modified here; the file name is trimmed, and Enable
            // is copied after construction.
            Debug = new DebugInfo(textBoxFile.Text.Trim(), dateTimePickerStop.Value);
            Debug.Enable = checkBoxEnable.Checked;
            return true;
        }
    }
}
