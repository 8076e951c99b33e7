// Stand-in for ComponentOne C1FlexGrid: the embedded-editor interface and a cell editor that runs a
// UITypeEditor (drop-down or dialog).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A control the grid can host as a cell editor: it gets the cell value and hands back the edited one.
    /// </summary>
    public interface IC1EmbeddedEditor
    {
        void C1EditorInitialize(object value, IDictionary attributes);
        object C1EditorGetValue();
        bool C1EditorValueIsValid();
        void C1EditorUpdateBounds(Rectangle rc);
    }

    /// <summary>
    /// Edits a cell with a UITypeEditor: shows the value and opens the editor's drop-down or dialog at once.
    /// </summary>
    public class UITypeEditorControl : Control, IC1EmbeddedEditor, IWindowsFormsEditorService, IServiceProvider
    {
        readonly UITypeEditor editor;
        object value;
        ToolStripDropDown dropDown;

        /// <param name="editor">The editor to run.</param>
        /// <param name="editable">Unused here: the value changes only through the editor.</param>
        public UITypeEditorControl(UITypeEditor editor, bool editable)
        {
            this.editor = editor;
            SetStyle(ControlStyles.Selectable, true);
        }

        public void C1EditorInitialize(object value, IDictionary attributes)
        {
            this.value = value;
            Text = Convert.ToString(value);
            BeginInvoke((Action)RunEditor);
        }

        public object C1EditorGetValue() => value;
        public bool C1EditorValueIsValid() => true;
        public void C1EditorUpdateBounds(Rectangle rc) => Bounds = rc;

        void RunEditor()
        {
            if (!Visible) return;
            value = editor.EditValue(null, this, value);
            Text = Convert.ToString(value);
            (Parent as C1FlexGridBase)?.FinishEditing();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Window);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, SystemColors.WindowText, TextFormatFlags.VerticalCenter);
        }

        object IServiceProvider.GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            ToolStripControlHost host = new ToolStripControlHost(control) { AutoSize = false, Size = control.Size, Margin = Padding.Empty, Padding = Padding.Empty };
            dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            dropDown.Items.Add(host);
            bool closed = false;
            dropDown.Closed += (s, e) => closed = true;
            dropDown.Show(this, new Point(0, Height));
            while (!closed && !IsDisposed)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            dropDown.Items.Clear();
            dropDown.Dispose();
            dropDown = null;
        }

        void IWindowsFormsEditorService.CloseDropDown() => dropDown?.Close();

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog) => dialog.ShowDialog(this);
    }
}
