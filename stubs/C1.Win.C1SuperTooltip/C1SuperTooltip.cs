// Stand-in for ComponentOne C1SuperTooltip: a Windows Forms ToolTip drawn in its own Font, with
// only the members the program calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip
{
    public class C1SuperTooltip : ToolTip
    {
        private Font font = SystemFonts.StatusFont;
        private IWin32Window lastWindow;
        private string showing;

        public C1SuperTooltip(IContainer container) : base(container)
        {
            OwnerDraw = true;
            Popup += (s, e) => e.ToolTipSize = Size.Ceiling(TextRenderer.MeasureText(showing ?? GetToolTip(e.AssociatedControl), font)) + new Size(8, 6);
            Draw += (s, e) =>
            {
                e.DrawBackground();
                e.DrawBorder();
                TextRenderer.DrawText(e.Graphics, e.ToolTipText, font, new Point(e.Bounds.X + 4, e.Bounds.Y + 3), SystemColors.InfoText);
            };
        }

        public Font Font
        {
            get { return font; }
            set { font = value ?? SystemFonts.StatusFont; }
        }

        public new void Show(string text, IWin32Window window, Point point, int duration)
        {
            lastWindow = window;
            showing = text;
            base.Show(text, window, point, duration);
            showing = null;
        }

        /// <summary>
        /// Hides the tip last shown with Show.
        /// </summary>
        public void Hide()
        {
            if (lastWindow != null)
                Hide(lastWindow);
        }
    }
}
