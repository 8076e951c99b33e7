/*
 * Draws a Gantt chart as a custom control. Rows are drawn in the order AddRow is called, and each
 * bar names its row by value. Dates between FromDate and ToDate are spread evenly across the area
 * to the right of the row labels. Painting, hit testing and dragging share the same coordinate
 * helpers, so a bar responds exactly where it is drawn. The public mouse handlers have
 * event-handler signatures: MouseMove tracks the hovered row and bar, raises MouseDragged, and
 * records the point that the drag handler measures its shift from.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Output_forms
{
	/// <summary>
	/// A bar of a Gantt chart row: its time span, colours and the row it belongs to; shows its name.
	/// </summary>
	public class BarInformation
	{
		public DateTime FromTime;
		public DateTime ToTime;
		public Color Color;
		public Color HoverColor;
		public int Index;
		public string Name;

		public BarInformation(DateTime fromTime, DateTime toTime, Color color, Color hoverColor, int index, string name)
		{
			FromTime = fromTime;
			ToTime = toTime;
			Color = color;
			HoverColor = hoverColor;
			Index = index;
			Name = name;
		}

		/// <summary>
		/// As the ToString result, Name is the text shown wherever this object is listed by a
		/// control that uses ToString.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Gantt chart: one row per AddRow, bars drawn over the window FromDate..ToDate (StartDate..EndDate is the whole range).
	/// </summary>
	public class GanttChart : Control
	{
		/// <summary>
		/// Value is only shown in the tooltip. Row holds a row value as given to AddRow, not a
		/// position, so RowOf resolves it each time.
		/// </summary>
		private class Bar
		{
			public object Value;
			public DateTime From, To;
			public Color Color, HoverColor;
			public int Row;
		}

		/// <summary>
		/// Pixel layout: rows start 32 below the top and are 20 high, and the plotted time starts
		/// 120 from the left, where the row labels end.
		/// </summary>
		private const int RowHeight = 20, HeaderHeight = 32, LabelWidth = 120;
		/// <summary>
		/// Key is the caller's row value and Value is the label; the position in this list decides
		/// which line the row is drawn on.
		/// </summary>
		private readonly List<KeyValuePair<int, string>> rows = new List<KeyValuePair<int, string>>();
		private readonly List<Bar> bars = new List<Bar>();
		private readonly ToolTip toolTip = new ToolTip();
		private Bar hoverBar;
		/// <summary>
		/// Mouse point of the previous move, which the drag handler subtracts from the current one.
		/// </summary>
		private Point lastMouse;

		public bool AllowChange { get; set; }
		public bool AllowEditBarWithMouse { get; set; }
		public bool AllowManualEditBar { get; set; }
		public Font DateFont { get; set; }
		public Font RowFont { get; set; }
		public Font TimeFont { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public DateTime FromDate { get; set; }
		public DateTime ToDate { get; set; }
		public DateTime MouseOverColumnDate { get; set; }
		public string MouseOverRowText { get; set; }
		public object MouseOverRowValue { get; set; }
		public List<string> ToolTipText { get; set; }
		public string ToolTipTextTitle { get; set; }

		/// <summary>
		/// Raised when the mouse moves with the left button down.
		/// </summary>
		public event MouseEventHandler MouseDragged;

		public GanttChart()
		{
			DoubleBuffered = true;
			// One Font object is shared by all three font properties.
			DateFont = RowFont = TimeFont = new Font("Arial", 8F);
			BackColor = Color.White;
		}

		/// <summary>
		/// A row value added twice is stored twice, but RowOf finds only the first, so all bars for
		/// that value draw on the first row.
		/// </summary>
		public void AddRow(string text, int rowValue)
		{
			rows.Add(new KeyValuePair<int, string>(rowValue, text));
		}

		/// <summary>
		/// Bars may be added before their row exists; a bar whose row value is missing is skipped
		/// when painting.
		/// </summary>
		public void AddChartBar(object barValue, DateTime fromTime, DateTime toTime, Color color, Color hoverColor, int rowValue)
		{
			bars.Add(new Bar { Value = barValue, From = fromTime, To = toTime, Color = color, HoverColor = hoverColor, Row = rowValue });
		}

		public void Clear()
		{
			rows.Clear();
			bars.Clear();
			hoverBar = null;
			Invalidate();
		}

		public void PaintChart()
		{
			Invalidate();
		}

		/// <summary>
		/// Returns the position in add order, or -1 when no row has this value.
		/// </summary>
		private int RowOf(int rowValue)
		{
			return rows.FindIndex(r => r.Key == rowValue);
		}

		/// <summary>
		/// Example: FromDate 08:00, ToDate 10:00 and Width 520 give a 400 pixel plot, so 09:00 maps
		/// to 120 + 0.5 × 400 = 320. An empty or reversed window puts every date at the label edge.
		/// </summary>
		private float XOf(DateTime date)
		{
			double span = (ToDate - FromDate).TotalSeconds;
			return span <= 0 ? LabelWidth : (float)(LabelWidth + (date - FromDate).TotalSeconds / span * (Width - LabelWidth));
		}

		private Rectangle BarRect(Bar bar)
		{
			// Clipping keeps a bar that starts before FromDate or ends after ToDate inside the
			// plot. The width is at least one pixel, so a very short bar still shows.
			float x1 = Math.Max(XOf(bar.From), LabelWidth), x2 = Math.Min(XOf(bar.To), Width);
			return new Rectangle((int)x1, HeaderHeight + RowOf(bar.Row) * RowHeight + 3, Math.Max(1, (int)(x2 - x1)), RowHeight - 6);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.DrawString(FromDate.ToString("g"), DateFont, Brushes.Black, LabelWidth, 2);
			string to = ToDate.ToString("g");
			g.DrawString(to, DateFont, Brushes.Black, Width - g.MeasureString(to, DateFont).Width, 2);
			for (int i = 0; i < rows.Count; i++)
			{
				int y = HeaderHeight + i * RowHeight;
				g.DrawString(rows[i].Value, RowFont, Brushes.Black, 2, y + 3);
				g.DrawLine(Pens.LightGray, 0, y + RowHeight, Width, y + RowHeight);
			}
			foreach (Bar bar in bars)
			{
				// Bars wholly outside the window or on an unknown row are skipped; an unknown row
				// would otherwise get a rectangle above the first row from RowOf's -1.
				if (bar.To < FromDate || bar.From > ToDate || RowOf(bar.Row) < 0)
					continue;
				using (Brush brush = new SolidBrush(bar == hoverBar ? bar.HoverColor : bar.Color))
					g.FillRectangle(brush, BarRect(bar));
			}
		}

		public void GanttChart_MouseMove(object sender, MouseEventArgs e)
		{
			// Row is only meaningful when inRows is true, because integer division also turns
			// points just above the header into row 0.
			int row = (e.Y - HeaderHeight) / RowHeight;
			bool inRows = e.Y >= HeaderHeight && row < rows.Count;
			MouseOverRowText = inRows ? rows[row].Value : "";
			MouseOverRowValue = inRows ? (object)rows[row].Key : null;
			if (e.X > LabelWidth && Width > LabelWidth)
				MouseOverColumnDate = FromDate.AddSeconds((ToDate - FromDate).TotalSeconds * (e.X - LabelWidth) / (Width - LabelWidth));
			// When bars overlap, only the first match in the hovered row is taken.
			Bar bar = inRows ? bars.Find(b => b.Row == rows[row].Key && BarRect(b).Contains(e.Location)) : null;
			// The tooltip and the repaint change only when the hovered bar changes, not on every
			// move.
			if (bar != hoverBar)
			{
				hoverBar = bar;
				toolTip.ToolTipTitle = ToolTipTextTitle ?? "";
				toolTip.SetToolTip(this, bar == null ? "" : string.Format("{0}\n{1:g} - {2:g}", bar.Value, bar.From, bar.To));
				Invalidate();
			}
			// Raised before lastMouse is updated, so drag handlers still see the previous point.
			if (e.Button == MouseButtons.Left && MouseDragged != null)
				MouseDragged(this, e);
			lastMouse = e.Location;
		}

		/// <summary>
		/// Moves the bar under the mouse along the time axis when bars may be edited with the mouse.
		/// </summary>
		public void GanttChart_MouseDragged(object sender, MouseEventArgs e)
		{
			if (!AllowEditBarWithMouse || hoverBar == null || Width <= LabelWidth)
				return;
			// Example: a two hour window over a 400 pixel plot, dragged 20 pixels right, shifts
			// the bar by 7200 × 20 / 400 = 360 seconds. Only From and To change; the bar stays on
			// its row.
			TimeSpan shift = TimeSpan.FromSeconds((ToDate - FromDate).TotalSeconds * (e.X - lastMouse.X) / (Width - LabelWidth));
			hoverBar.From += shift;
			hoverBar.To += shift;
			Invalidate();
		}

		public void GanttChart_MouseLeave(object sender, EventArgs e)
		{
			// MouseOverColumnDate keeps its last value.
			hoverBar = null;
			MouseOverRowText = "";
			MouseOverRowValue = null;
			Invalidate();
		}
	}
}
