// Stand-in for the ExtendedPanel control library: a panel with shaped corners and a border
// (CornerCtrl) and a panel with a gradient caption that collapses to it (ExtendedPanel),
// with only the members the program uses.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ExtendedPanel
{
	/// <summary>
	/// Shape of the panel corners; the other names are older spellings of the same three shapes.
	/// </summary>
	public enum CornerStyle
	{
		Rectangle,
		Rounded,
		Angled,
		Square = Rectangle,
		Rectangular = Rectangle,
		Normal = Rectangle,
		StandardCorners = Rectangle,
		RoundedCorners = Rounded,
		Slope = Angled,
	}

	/// <summary>
	/// Panel that paints its background inside an outline with the chosen corners and a border.
	/// </summary>
	public class CornerCtrl : Panel
	{
		private Color borderColor = Color.Gray;
		private CornerStyle cornerStyle = CornerStyle.Rounded;
		private int cornerRadie = 8;

		public CornerCtrl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; Invalidate(); }
		}

		public CornerStyle CornerStyle
		{
			get { return cornerStyle; }
			set { cornerStyle = value; Invalidate(); }
		}

		/// <summary>
		/// Radius of rounded corners, or the cut of angled ones, in pixels.
		/// </summary>
		public int CornerRadie
		{
			get { return cornerRadie; }
			set { cornerRadie = Math.Max(0, value); Invalidate(); }
		}

		/// <summary>
		/// The outline of the panel for the current size and corner style.
		/// </summary>
		protected GraphicsPath GetOutline()
		{
			GraphicsPath path = new GraphicsPath();
			Rectangle r = new Rectangle(0, 0, Math.Max(1, Width - 1), Math.Max(1, Height - 1));
			int c = Math.Min(cornerRadie, Math.Min(r.Width, r.Height) / 2);
			if (c == 0 || cornerStyle == CornerStyle.Rectangle)
				path.AddRectangle(r);
			else if (cornerStyle == CornerStyle.Rounded)
			{
				path.AddArc(r.Left, r.Top, 2 * c, 2 * c, 180, 90);
				path.AddArc(r.Right - 2 * c, r.Top, 2 * c, 2 * c, 270, 90);
				path.AddArc(r.Right - 2 * c, r.Bottom - 2 * c, 2 * c, 2 * c, 0, 90);
				path.AddArc(r.Left, r.Bottom - 2 * c, 2 * c, 2 * c, 90, 90);
				path.CloseFigure();
			}
			else
				path.AddPolygon(new Point[] {
					new Point(r.Left + c, r.Top), new Point(r.Right - c, r.Top), new Point(r.Right, r.Top + c), new Point(r.Right, r.Bottom - c),
					new Point(r.Right - c, r.Bottom), new Point(r.Left + c, r.Bottom), new Point(r.Left, r.Bottom - c), new Point(r.Left, r.Top + c) });
			return path;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.Clear(Parent != null ? Parent.BackColor : SystemColors.Control);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath path = GetOutline())
			using (Brush brush = new SolidBrush(BackColor))
			using (Pen pen = new Pen(borderColor))
			{
				e.Graphics.FillPath(brush, path);
				e.Graphics.DrawPath(pen, path);
			}
		}
	}

	/// <summary>
	/// Corner panel with a gradient caption showing Text and a direction control that
	/// collapses the panel to its caption and expands it again.
	/// </summary>
	public class ExtendedPanel : CornerCtrl
	{
		private Color captionColorOne = Color.White;
		private Color captionColorTwo = Color.Orange;
		private Font captionFont = Control.DefaultFont;
		private Color captionTextColor = Color.Black;
		private Color directionCtrlColor = Color.DarkGray;
		private Color directionCtrlHoverColor = Color.Orange;
		private bool showCaption = true;
		private bool hover;
		private int expandedHeight;

		public Color CaptionColorOne
		{
			get { return captionColorOne; }
			set { captionColorOne = value; Invalidate(); }
		}

		public Color CaptionColorTwo
		{
			get { return captionColorTwo; }
			set { captionColorTwo = value; Invalidate(); }
		}

		public Font CaptionFont
		{
			get { return captionFont; }
			set { captionFont = value ?? Control.DefaultFont; PerformLayout(); Invalidate(); }
		}

		public Color CaptionTextColor
		{
			get { return captionTextColor; }
			set { captionTextColor = value; Invalidate(); }
		}

		public Color DirectionCtrlColor
		{
			get { return directionCtrlColor; }
			set { directionCtrlColor = value; Invalidate(); }
		}

		public Color DirectionCtrlHoverColor
		{
			get { return directionCtrlHoverColor; }
			set { directionCtrlHoverColor = value; Invalidate(); }
		}

		public bool ShowCaption
		{
			get { return showCaption; }
			set { showCaption = value; PerformLayout(); Invalidate(); }
		}

		private int CaptionHeight
		{
			get { return showCaption ? captionFont.Height + 6 : 0; }
		}

		private Rectangle DirectionCtrlBounds
		{
			get { return new Rectangle(Width - CaptionHeight - 2, 0, CaptionHeight, CaptionHeight); }
		}

		/// <summary>
		/// Children are laid out below the caption.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = base.DisplayRectangle;
				return new Rectangle(r.X, r.Y + CaptionHeight, r.Width, Math.Max(0, r.Height - CaptionHeight));
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!showCaption)
				return;
			Rectangle band = new Rectangle(0, 0, Width, CaptionHeight);
			using (GraphicsPath path = GetOutline())
			using (Brush brush = new LinearGradientBrush(band, captionColorOne, captionColorTwo, LinearGradientMode.Vertical))
			using (Brush arrow = new SolidBrush(hover ? directionCtrlHoverColor : directionCtrlColor))
			{
				e.Graphics.SetClip(path);
				e.Graphics.FillRectangle(brush, band);
				e.Graphics.ResetClip();
				TextRenderer.DrawText(e.Graphics, Text, captionFont, new Rectangle(6, 0, Width - CaptionHeight - 8, CaptionHeight), captionTextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				Rectangle d = DirectionCtrlBounds;
				int m = d.Width / 3;
				// Points up while expanded (click to collapse), down while collapsed.
				int tip = expandedHeight == 0 ? d.Top + m : d.Bottom - m, foot = expandedHeight == 0 ? d.Bottom - m : d.Top + m;
				e.Graphics.FillPolygon(arrow, new Point[] { new Point(d.Left + m, foot), new Point(d.Right - m, foot), new Point(d.Left + d.Width / 2, tip) });
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			bool over = showCaption && DirectionCtrlBounds.Contains(e.Location);
			if (over != hover)
			{
				hover = over;
				Invalidate(DirectionCtrlBounds);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hover)
			{
				hover = false;
				Invalidate(DirectionCtrlBounds);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (!showCaption || !DirectionCtrlBounds.Contains(e.Location))
				return;
			if (expandedHeight == 0)
			{
				expandedHeight = Height;
				Height = CaptionHeight + 1;
			}
			else
			{
				Height = expandedHeight;
				expandedHeight = 0;
			}
			Invalidate();
		}
	}
}
