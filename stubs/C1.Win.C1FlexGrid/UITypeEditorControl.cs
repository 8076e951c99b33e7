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
    public class UITypeEditorControl : Control, IC1EmbeddedEditor, IWindowsFormsEditorService, IServiceProvider, IMessageFilter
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
            // The host holds the whole control (the extent of its children) in the cell's font.
            ToolStripControlHost host = new ToolStripControlHost(control) { AutoSize = false, Size = control.PreferredSize, Margin = Padding.Empty, Padding = Padding.Empty };
            dropDown = new ToolStripDropDown { Padding = Padding.Empty, Font = Font };
            dropDown.Items.Add(host);
            bool closed = false;
            dropDown.Closed += (s, e) => closed = true;
            dropDown.Show(this, new Point(0, Height));
            // The control has the keyboard while it is open, and the cell's editor again after.
            control.Focus();
            // DoEvents passes by the application loop that closes a drop-down on an outside click or a key: the filter does that here.
            Application.AddMessageFilter(this);
            while (!closed && !IsDisposed)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.RemoveMessageFilter(this);
            Focus();
            // Close leaves Mono's keyboard capture on the drop-down (the next key or click in a dialog's loop reached it disposed): Escape dismisses it.
            Message escape = Message.Create(dropDown.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
            dropDown.PreProcessMessage(ref escape);
            dropDown.Items.Clear();
            dropDown.Dispose();
            dropDown = null;
        }

        /// <summary>While the drop-down is open, a click on a form outside it (a combo box's list is a window of its own), Enter or Escape closes it, as a
        /// grid's drop-down does, unless a cell editor or an open list in it takes the key; the keys that close it go no further.</summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            Control target = FromChildHandle(m.HWnd);
            bool key = m.Msg == 0x100 && ((Keys)m.WParam == Keys.Enter || (Keys)m.WParam == Keys.Escape) && !(target is TextBoxBase || target is ComboBox box && box.DroppedDown);
            if (key || (m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0xA1) && target?.TopLevelControl is Form)
                dropDown.Close();
            return key;
        }

        void IWindowsFormsEditorService.CloseDropDown() => dropDown?.Close();

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog) => dialog.ShowDialog(this);
    }
}
