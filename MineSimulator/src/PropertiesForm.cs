/*
 * Keeps where a tool window sits and how large it is, and shows an object's properties in a
 * property grid. PropertiesForm takes a FormPropertiesLayout to restore its place. Its FormLayout
 * property hands back a new one, which can be compared with IsEqual. ColorTextEditor lets a grid
 * draw a colour swatch for Color values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MineSimulator
{
    /// <summary>
    /// Where and how large a tool window was last shown.
    /// </summary>
    public class FormPropertiesLayout
    {
        public Point Location;
        public Size FormSize;

        public FormPropertiesLayout(Point location, Size formSize)
        {
            Location = location;
            FormSize = formSize;
        }

        /// <summary>
        /// Equal only when both location and size match; a null other gives false.
        /// </summary>
        public bool IsEqual(FormPropertiesLayout other)
        {
            return other != null && other.Location == Location && other.FormSize == FormSize;
        }
    }

    /// <summary>
    /// A tool window that shows the properties of the object picked in the animation.
    /// </summary>
    public class PropertiesForm : Form
    {
        public bool ReadOnly;
        private PropertyGrid grid;

        public PropertiesForm(FormPropertiesLayout layout)
        {
            Text = "Properties";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            // An empty size is taken to mean no layout was stored, so the window opens at 300 by
            // 400 in the default start position.
            if (layout.FormSize != Size.Empty)
            {
                // Manual is required, or Windows places the window itself and the stored Location
                // is not used.
                StartPosition = FormStartPosition.Manual;
                Location = layout.Location;
                Size = layout.FormSize;
            }
            else
                Size = new Size(300, 400);
            grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            Controls.Add(grid);
        }

        public FormPropertiesLayout FormLayout
        {
            // A new snapshot on each read, taken from the window's current place and size.
            get { return new FormPropertiesLayout(Location, Size); }
        }

        public void ShowProperties(object obj)
        {
            // The attribute is added to this object instance and is not removed here, so ReadOnly
            // must be set before the call and the object stays marked in later displays.
            if (ReadOnly && obj != null)
                TypeDescriptor.AddAttributes(obj, new ReadOnlyAttribute(true));
            grid.SelectedObject = obj;
        }
    }

    /// <summary>
    /// Shows a colour value in the property grid as a swatch beside its text.
    /// </summary>
    public class ColorTextEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call PaintValue for the small box beside the value
            // text.
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // A value that is not a Color leaves the box unpainted.
            if (e.Value is Color)
                using (Brush brush = new SolidBrush((Color)e.Value))
                    e.Graphics.FillRectangle(brush, e.Bounds);
        }
    }
}
