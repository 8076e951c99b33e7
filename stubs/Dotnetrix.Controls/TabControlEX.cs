// Stand-in for the Dotnetrix.Controls tab control: a TabControl that keeps a BackColor of its own
// and draws its tabs in it, with the text turned for tabs on the left or right, and its tab page.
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
		private Color backColor = SystemColors.Control;

		public TabControlEX()
		{
			DrawMode = TabDrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Kept here: TabControl itself answers SystemColors.Control and drops what is set.
		/// </summary>
		public override Color BackColor
		{
			get { return backColor; }
			set { backColor = value; Invalidate(); }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			TabPage page = TabPages[e.Index];
			Rectangle r = e.Bounds;
			bool vertical = Alignment == TabAlignment.Left || Alignment == TabAlignment.Right;
			using (Brush back = new SolidBrush(e.Index == SelectedIndex ? ControlPaint.Light(backColor) : backColor))
			using (Brush fore = new SolidBrush(page.ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.FillRectangle(back, r);
				System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
				e.Graphics.TranslateTransform(r.Left + r.Width / 2f, r.Top + r.Height / 2f);
				if (vertical)
					e.Graphics.RotateTransform(Alignment == TabAlignment.Left ? -90 : 90);
				SizeF size = vertical ? new SizeF(r.Height, r.Width) : r.Size;
				e.Graphics.DrawString(page.Text, Font, fore, new RectangleF(-size.Width / 2, -size.Height / 2, size.Width, size.Height), format);
				e.Graphics.Restore(state);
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
