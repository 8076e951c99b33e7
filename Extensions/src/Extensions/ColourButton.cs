/*
 * A Button that holds a chosen colour and shows it as a 16x16 solid swatch image; ShowDialog opens
 * a colour picker seeded with that colour and, on OK, applies the pick through SetColour.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    public class ColourButton : Button
    {
        private Container components = null;
        private Color colour;

        public ColourButton()
        {
            InitializeComponent();
            // Places the swatch image that SetColour creates at the button's lower-left corner.
            this.ImageAlign = ContentAlignment.BottomLeft;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #region ColourButton

        /// <summary>
        /// Gets the currently selected colour.
        /// </summary>
        /// <returns>The currently selected colour.</returns>
        public Color GetColour()
        {
            // Until SetColour is called, this is the default Color value, Color.Empty.
            return colour;
        }

        /// <summary>
        /// Sets the current colour to the desired one.
        /// </summary>
        /// <param name="colour">The colour to be set.</param>
        public void SetColour(Color colour)
        {
            this.colour = colour;
            // Each call builds a new 16x16 bitmap filled entirely with the colour and puts it in
            // place of the previous image.
            Bitmap Icon = new Bitmap(16, 16);
            Graphics bg = Graphics.FromImage(Icon);
            Brush b = new SolidBrush(colour);
            bg.FillRectangle(b, 0, 0, 16, 16);
            this.Image = Icon;
            // Repaints at once, so the new swatch shows straight away.
            this.Refresh();
        }

        public DialogResult ShowDialog()
        {
            ColorDialog dialog = new ColorDialog();
            dialog.Color = colour;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SetColour(dialog.Color);
                return DialogResult.OK;
            }
            // Any result other than OK is reported as Cancel and leaves the colour unchanged.
            return DialogResult.Cancel;
        }

        #endregion
    }
}
