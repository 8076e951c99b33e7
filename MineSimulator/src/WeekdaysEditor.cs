/*
 * Supplies a drop-down editor for a list of weekdays. EditValue loads the current list into the
 * WeekdaysControl given to the constructor and shows it through the Windows Forms editor service.
 * It then writes the chosen days back into the same list and returns them as comma-separated
 * abbreviated day names.
 */
namespace MineSimulator
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    public class WeekdaysEditor : UITypeEditor
    {
        private IWindowsFormsEditorService editorService;
        WeekdaysControl WeekdayControl;
        private System.ComponentModel.IContainer components;
        public WeekdaysEditor(WeekdaysControl weekdayControl) {
            InitializeComponent();
            WeekdayControl = weekdayControl;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext ctx,
                                         IServiceProvider provider, object value) {
            // Without the editor service no drop-down can be shown, so the value comes back
            // unchanged.
            editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)  {
                return value;
            }
            List<DayOfWeek> Days = null;
            if (value != null) {
                Days = (List<DayOfWeek>)value;
            }
            WeekdayControl.Weekdays = Days;
            WeekdayControl.Visible = true;
            // Blocks until the drop-down closes, so the next line reads the user's final choice.
            editorService.DropDownControl(WeekdayControl);
            List<DayOfWeek> wd = (List<DayOfWeek>)WeekdayControl.C1EditorGetValue();
            // The original list is refilled in place; a null value skips this and yields an empty
            // string.
            if (value != null) {
                ((List<DayOfWeek>)value).Clear();
                ((List<DayOfWeek>)value).AddRange(wd);
                StringBuilder Str = new StringBuilder();
                for (int i = 0; i < wd.Count; i++) {
                    // The DayOfWeek number is used as the index, so Monday then Friday gives
                    // ",Mon,Fri" in an English culture.
                    Str.AppendFormat(",{0}", CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)wd[i]]);
                }
                if (Str.Length > 0) {
                    // Removes the leading comma, turning ",Mon,Fri" into "Mon,Fri"; an empty
                    // selection falls through to the empty string.
                    Str.Remove(0, 1);
                    return Str.ToString();
                } 
            }
            return "";
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
