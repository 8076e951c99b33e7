// Stand-in for ComponentOne C1Chart: the chart control. OnPaint draws titles, legend, axes with
// their annotations, and each group's series as lines (XYPlot) or plain/stacked bars (Bar).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Paints the chart by hand in OnPaint: the optional header and footer, a legend column at the
    /// right, and a plot rectangle inset for axis annotations. The shown series of both groups
    /// share one X range, which is widened by half a unit on each side when either group draws
    /// bars. Each group gets its own Y range from Range, which adds zero for all-positive data and
    /// rounds automatic bounds out to a 1, 2 or 5 step; stacked bars are measured from the starts
    /// Bottoms computes. Series are drawn as bars, or as lines with symbols that break at NaN
    /// values, coloured from the palette unless a line colour is set. The plot rectangle and the
    /// ranges last painted are kept so that ChartGroup.CoordToDataCoord can map client points back
    /// to data.
    /// </summary>
    public class C1Chart : Control, ISupportInitialize
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.OrangeRed, Color.ForestGreen, Color.Goldenrod, Color.MediumPurple, Color.Sienna, Color.DeepPink, Color.Gray, Color.Teal, Color.Olive };

        public C1Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.White;
            ChartArea = new Area(this);
            ChartGroups = new ChartGroups(this);
        }

        public Area ChartArea { get; }
        public ChartGroups ChartGroups { get; }
        public Title Header { get; } = new Title();
        public Title Footer { get; } = new Title();
        public Legend Legend { get; } = new Legend();

        internal Rectangle PaintedPlot;
        internal double PaintedXMin, PaintedXMax;

        /// <summary>
        /// The client area less the titles and the legend.
        /// </summary>
        internal Rectangle PlotArea
        {
            get
            {
                int line = Font.Height + 4;
                Rectangle r = ClientRectangle;
                int top = Header.Visible && Header.Text.Length > 0 ? line : 0;
                int bottom = Footer.Visible && Footer.Text.Length > 0 ? line : 0;
                return new Rectangle(r.X, r.Y + top, Math.Max(0, r.Width - (Legend.Visible ? 130 : 0)), Math.Max(0, r.Height - top - bottom));
            }
        }

        private IEnumerable<ChartDataSeries> Shown(ChartGroup group)
        {
            return group.Visible ? group.ChartData.SeriesList.Cast<ChartDataSeries>().Where(s => s.Display == SeriesDisplayEnum.Show) : Enumerable.Empty<ChartDataSeries>();
        }

        private Color ColorOf(ChartDataSeries s, int index)
        {
            return s.LineStyle.Color.IsEmpty ? Palette[index % Palette.Length] : s.LineStyle.Color;
        }

        /// <summary>
        /// Bar tops of a group per series and point: stacked bars start where the series below ended.
        /// </summary>
        private static List<double[]> Bottoms(List<ChartDataSeries> series, bool stacked)
        {
            List<double[]> result = new List<double[]>();
            Dictionary<double, double> sums = new Dictionary<double, double>();
            foreach (ChartDataSeries s in series)
            {
                double[] b = new double[Math.Min(s.X.Values.Count, s.Y.Values.Count)];
                for (int i = 0; i < b.Length; i++)
                {
                    double sum;
                    sums.TryGetValue(s.X.Values[i], out sum);
                    b[i] = stacked ? sum : 0;
                    if (!double.IsNaN(s.Y.Values[i]))
                        sums[s.X.Values[i]] = sum + s.Y.Values[i];
                }
                result.Add(b);
            }
            return result;
        }

        /// <summary>
        /// The axis range: set bounds are kept, automatic ones take the data (and zero when all
        /// values are positive) rounded out to a 1, 2 or 5 step.
        /// </summary>
        private static void Range(Axis axis, IEnumerable<double> values, bool round, out double min, out double max)
        {
            List<double> v = values.Where(d => !double.IsNaN(d) && !double.IsInfinity(d)).ToList();
            if (round && v.Count > 0 && v.Min() > 0)
                v.Add(0);
            min = axis.AutoMin ? (v.Count > 0 ? v.Min() : 0) : axis.Min;
            max = axis.AutoMax ? (v.Count > 0 ? v.Max() : 1) : axis.Max;
            if (max <= min)
                max = min + 1;
            if (!round)
                return;
            double step = Math.Pow(10, Math.Floor(Math.Log10((max - min) / 5)));
            step *= (max - min) / 5 / step > 5 ? 10 : (max - min) / 5 / step > 2 ? 5 : (max - min) / 5 / step > 1 ? 2 : 1;
            if (axis.AutoMin)
                min = Math.Floor(min / step) * step;
            if (axis.AutoMax)
                max = Math.Ceiling(max / step) * step;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle area = PlotArea;
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (Brush text = new SolidBrush(ForeColor))
            {
                if (Header.Visible && Header.Text.Length > 0)
                    g.DrawString(Header.Text, Font, text, new RectangleF(0, 0, Width, Font.Height + 4), center);
                if (Footer.Visible && Footer.Text.Length > 0)
                    g.DrawString(Footer.Text, Font, text, new RectangleF(0, area.Bottom, Width, Font.Height + 4), center);

                List<ChartDataSeries>[] series = { Shown(ChartGroups.Group0).ToList(), Shown(ChartGroups.Group1).ToList() };
                if (Legend.Visible)
                {
                    int y = area.Y + 10, n = 0;
                    foreach (ChartDataSeries s in series[0].Concat(series[1]))
                    {
                        if (s.LegendEntry)
                        {
                            using (Brush b = new SolidBrush(ColorOf(s, n)))
                                g.FillRectangle(b, area.Right + 8, y + 3, 10, 10);
                            g.DrawString(s.Label, Font, text, area.Right + 22, y);
                            y += Font.Height + 4;
                        }
                        n++;
                    }
                }

                bool y2 = ChartArea.AxisY2.Visible || series[1].Count > 0;
                Rectangle plot = Rectangle.FromLTRB(area.Left + 60, area.Top + 10, area.Right - (y2 ? 60 : 15), area.Bottom - 30 - Font.Height - (ChartArea.AxisX.AnnotationRotation != 0 ? 30 : 0));
                if (plot.Width < 10 || plot.Height < 10)
                    return;
                bool anyBar = ChartGroups.Group0.ChartType == Chart2DTypeEnum.Bar || ChartGroups.Group1.ChartType == Chart2DTypeEnum.Bar;
                List<double>[] bottoms = new List<double>[2];
                double xmin, xmax;
                List<double> xs = series[0].Concat(series[1]).SelectMany(s => s.X.Values).ToList();
                Range(ChartArea.AxisX, xs, false, out xmin, out xmax);
                if (anyBar && ChartArea.AxisX.AutoMin)
                    xmin -= 0.5;
                if (anyBar && ChartArea.AxisX.AutoMax)
                    xmax += 0.5;
                Func<double, float> px = x => plot.Left + (float)((x - xmin) / (xmax - xmin) * plot.Width);
                PaintedPlot = plot;
                PaintedXMin = xmin;
                PaintedXMax = xmax;

                g.DrawRectangle(Pens.Gray, plot);
                Font axisFont = ChartArea.AxisX.Font ?? Font;
                if (ChartArea.AxisX.AnnoMethod == AnnotationMethodEnum.ValueLabels)
                    foreach (ValueLabel l in ChartArea.AxisX.ValueLabels)
                        DrawXLabel(g, axisFont, text, l.Text, px(l.NumericValue), plot.Bottom + 2, ChartArea.AxisX.AnnotationRotation);
                else
                    for (int i = 0; i <= 5; i++)
                        DrawXLabel(g, axisFont, text, ChartArea.AxisX.Format(xmin + (xmax - xmin) * i / 5), plot.Left + plot.Width * i / 5f, plot.Bottom + 2, ChartArea.AxisX.AnnotationRotation);
                if (ChartArea.AxisX.Visible)
                    g.DrawString(ChartArea.AxisX.Text, Font, text, new RectangleF(plot.Left, area.Bottom - Font.Height - 4, plot.Width, Font.Height + 4), center);

                int colorIndex = 0;
                for (int gi = 0; gi < 2; gi++)
                {
                    ChartGroup group = ChartGroups[gi];
                    Axis axis = gi == 0 ? ChartArea.AxisY : ChartArea.AxisY2;
                    bool bar = group.ChartType == Chart2DTypeEnum.Bar;
                    List<double[]> starts = Bottoms(series[gi], bar && group.Stacked);
                    double ymin, ymax;
                    Range(axis, series[gi].SelectMany((s, k) => s.Y.Values.Take(starts[k].Length).Select((y, i) => y + starts[k][i])), true, out ymin, out ymax);
                    group.PaintedYMin = ymin;
                    group.PaintedYMax = ymax;
                    Func<double, float> py = y => plot.Bottom - (float)((Math.Min(Math.Max(y, ymin), ymax) - ymin) / (ymax - ymin) * plot.Height);
                    if (gi == 0 ? axis.Visible : y2)
                    {
                        float ax = gi == 0 ? plot.Left : plot.Right;
                        for (int i = 0; i <= 5; i++)
                        {
                            double v = ymin + (ymax - ymin) * i / 5;
                            string s = axis.Format(v);
                            SizeF size = g.MeasureString(s, axis.Font ?? Font);
                            g.DrawString(s, axis.Font ?? Font, text, gi == 0 ? ax - size.Width - 2 : ax + 2, py(v) - size.Height / 2);
                        }
                        GraphicsState state = g.Save();
                        g.TranslateTransform(gi == 0 ? area.Left + 2 : area.Right - Font.Height - 2, plot.Top + plot.Height / 2f);
                        g.RotateTransform(gi == 0 ? -90 : 90);
                        g.DrawString(axis.Text, Font, text, new RectangleF(-plot.Height / 2f, 0, plot.Height, Font.Height + 2), center);
                        g.Restore(state);
                    }

                    double spacing = xs.Count > 1 ? xs.Distinct().OrderBy(x => x).Zip(xs.Distinct().OrderBy(x => x).Skip(1), (a, b) => b - a).DefaultIfEmpty(1).Min() : 1;
                    float slot = (float)(spacing / (xmax - xmin) * plot.Width * 0.8);
                    int barCount = group.Stacked ? 1 : Math.Max(1, series[gi].Count);
                    for (int k = 0; k < series[gi].Count; k++, colorIndex++)
                    {
                        ChartDataSeries s = series[gi][k];
                        Color color = ColorOf(s, colorIndex);
                        int n = starts[k].Length;
                        if (bar)
                        {
                            using (Brush b = new SolidBrush(color))
                                for (int i = 0; i < n; i++)
                                {
                                    if (double.IsNaN(s.Y.Values[i]))
                                        continue;
                                    float w = slot / barCount, left = px(s.X.Values[i]) - slot / 2 + (group.Stacked ? 0 : k * w);
                                    float top = py(starts[k][i] + s.Y.Values[i]), bottom = py(starts[k][i]);
                                    g.FillRectangle(b, left, Math.Min(top, bottom), Math.Max(1, w - 1), Math.Abs(bottom - top));
                                }
                            continue;
                        }
                        using (Pen pen = new Pen(color, s.LineStyle.Thickness) { DashStyle = s.LineStyle.Pattern == LinePatternEnum.Dot ? DashStyle.Dot : DashStyle.Solid })
                        {
                            PointF? last = null;
                            for (int i = 0; i < n; i++)
                            {
                                if (double.IsNaN(s.Y.Values[i]))
                                {
                                    last = null;
                                    continue;
                                }
                                PointF p = new PointF(px(s.X.Values[i]), py(s.Y.Values[i]));
                                if (last.HasValue)
                                    g.DrawLine(pen, last.Value, p);
                                DrawSymbol(g, s.SymbolStyle, color, p);
                                last = p;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws an X annotation under x, turned by rotation degrees (then ending at x).
        /// </summary>
        private static void DrawXLabel(Graphics g, Font font, Brush brush, string text, float x, float y, int rotation)
        {
            GraphicsState state = g.Save();
            g.TranslateTransform(x, y);
            g.RotateTransform(-rotation);
            SizeF size = g.MeasureString(text, font);
            g.DrawString(text, font, brush, rotation == 0 ? -size.Width / 2 : -size.Width, 0);
            g.Restore(state);
        }

        private static void DrawSymbol(Graphics g, ChartSymbolStyle style, Color lineColor, PointF p)
        {
            const float r = 3;
            using (Brush b = new SolidBrush(style.Color.IsEmpty ? lineColor : style.Color))
            using (Pen pen = new Pen(style.Color.IsEmpty ? lineColor : style.Color))
            {
                PointF[] diamond = { new PointF(p.X, p.Y - r - 1), new PointF(p.X + r + 1, p.Y), new PointF(p.X, p.Y + r + 1), new PointF(p.X - r - 1, p.Y) };
                switch (style.Shape)
                {
                    case SymbolShapeEnum.Dot: g.FillEllipse(b, p.X - r, p.Y - r, 2 * r, 2 * r); break;
                    case SymbolShapeEnum.Box: g.FillRectangle(b, p.X - r, p.Y - r, 2 * r, 2 * r); break;
                    case SymbolShapeEnum.Diamond: g.FillPolygon(b, diamond); break;
                    case SymbolShapeEnum.OpenDiamond: g.DrawPolygon(pen, diamond); break;
                    case SymbolShapeEnum.OpenTri: g.DrawPolygon(pen, new[] { new PointF(p.X, p.Y - r - 1), new PointF(p.X + r + 1, p.Y + r), new PointF(p.X - r - 1, p.Y + r) }); break;
                    case SymbolShapeEnum.HollowStar: g.DrawLine(pen, p.X - r, p.Y, p.X + r, p.Y); g.DrawLine(pen, p.X, p.Y - r, p.X, p.Y + r); g.DrawLine(pen, p.X - r, p.Y - r, p.X + r, p.Y + r); g.DrawLine(pen, p.X - r, p.Y + r, p.X + r, p.Y - r); break;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
