// Stand-in for the Dotnetrix.Controls tab control: a TabControl that draws its own tabs in its
// BackColor, with the text turned for tabs on the left or right, and its tab page.
using System.Drawing;
using System.Windows.Forms;

namespace Dotnetrix.Controls
{
	/// <summary>
	/// Tab control whose tabs take its BackColor (the selected one a lighter shade) and whose
	/// tab text runs vertically when the tabs sit on the left or right.
	/// </summary>
	public class TabControlEX : TabControl
	{
		public TabControlEX()
		{
			DrawMode = TabDrawMode.OwnerDrawFixed;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			TabPage page = TabPages[e.Index];
			using (Brush back = new SolidBrush(e.Index == SelectedIndex ? ControlPaint.Light(BackColor) : BackColor))
			using (Brush fore = new SolidBrush(page.ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				if (Alignment == TabAlignment.Left || Alignment == TabAlignment.Right)
					format.FormatFlags = StringFormatFlags.DirectionVertical;
				e.Graphics.FillRectangle(back, e.Bounds);
				e.Graphics.DrawString(page.Text, Font, fore, e.Bounds, format);
			}
			base.OnDrawItem(e);
		}
	}

	/// <summary>
	/// Tab page of a TabControlEX.
	/// </summary>
	public class TabPageEX : TabPage
	{
	}
}
