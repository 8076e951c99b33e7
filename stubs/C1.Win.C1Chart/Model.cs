// Stand-in for ComponentOne C1Chart: the chart model (groups, series, data arrays, axes, titles,
// legend) with only the members the program calls. Data changes repaint the chart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Holds the chart's model: two chart groups, with Group0 drawn against AxisY and Group1
    /// against AxisY2. Each group has a series list whose series carry X and Y number arrays, line
    /// and symbol styles, and legend settings; the model also holds three axes, a header, a footer
    /// and a legend. Adding to, removing from or clearing a series list, a value-label list or a
    /// data array calls Invalidate on the owning chart so it repaints, but setting style, label or
    /// axis properties does not. CopyDataIn turns null and DBNull into NaN, which painting skips.
    /// Setting an axis Min or Max turns off that automatic bound.
    /// </summary>
    public enum Chart2DTypeEnum { XYPlot, Bar }

    public enum AnnotationMethodEnum { Values, ValueLabels }

    public enum FormatEnum { NumericGeneral, NumericManual, NumericScientific }

    public enum CompassEnum { South, North, West, East }

    public enum SymbolShapeEnum { None, Dot, Box, Diamond, OpenTri, HollowStar, OpenDiamond }

    public enum LinePatternEnum { Solid, Dot }

    public enum SeriesDisplayEnum { Show, Hide }

    /// <summary>
    /// Numbers of one coordinate of a series.
    /// </summary>
    public class ChartDataArray
    {
        private readonly C1Chart chart;

        internal ChartDataArray(C1Chart chart)
        {
            this.chart = chart;
        }

        internal List<double> Values { get; } = new List<double>();

        public int Length => Values.Count;
        public object this[int index] => Values[index];

        /// <summary>
        /// Replaces the values with those of an array or list of numbers.
        /// </summary>
        public void CopyDataIn(object data)
        {
            Values.Clear();
            foreach (object v in (IEnumerable)data)
                Values.Add(v == null || v is DBNull ? double.NaN : Convert.ToDouble(v));
            chart.Invalidate();
        }

        public void Add(object value)
        {
            Values.Add(Convert.ToDouble(value));
            chart.Invalidate();
        }

        public void Clear()
        {
            Values.Clear();
            chart.Invalidate();
        }
    }

    public class ChartLineStyle
    {
        public Color Color { get; set; } = Color.Empty;
        public LinePatternEnum Pattern { get; set; }
        public int Thickness { get; set; } = 1;
    }

    public class ChartSymbolStyle
    {
        public SymbolShapeEnum Shape { get; set; } = SymbolShapeEnum.Dot;
        public Color Color { get; set; } = Color.Empty;
    }

    public class ChartDataSeries
    {
        internal ChartDataSeries(C1Chart chart)
        {
            X = new ChartDataArray(chart);
            Y = new ChartDataArray(chart);
        }

        public ChartDataArray X { get; }
        public ChartDataArray Y { get; }
        public string Label { get; set; } = "";
        public object Tag { get; set; }
        public ChartLineStyle LineStyle { get; } = new ChartLineStyle();
        public ChartSymbolStyle SymbolStyle { get; } = new ChartSymbolStyle();
        public bool LegendEntry { get; set; } = true;
        public SeriesDisplayEnum Display { get; set; }
    }

    /// <summary>
    /// What the chart's lists share: each change repaints the chart.
    /// </summary>
    public abstract class ChartCollection<T> : IEnumerable
    {
        protected readonly C1Chart chart;
        protected readonly List<T> list = new List<T>();

        internal ChartCollection(C1Chart chart)
        {
            this.chart = chart;
        }

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();

        protected T Add(T item)
        {
            list.Add(item);
            chart.Invalidate();
            return item;
        }

        public void Clear()
        {
            list.Clear();
            chart.Invalidate();
        }
    }

    public class ChartDataSeriesCollection : ChartCollection<ChartDataSeries>
    {
        internal ChartDataSeriesCollection(C1Chart chart) : base(chart)
        {
        }

        public ChartDataSeries this[int index] => list[index];

        public ChartDataSeries AddNewSeries()
        {
            return Add(new ChartDataSeries(chart));
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            chart.Invalidate();
        }
    }

    public class ChartData
    {
        internal ChartData(C1Chart chart)
        {
            SeriesList = new ChartDataSeriesCollection(chart);
        }

        public ChartDataSeriesCollection SeriesList { get; }
    }

    /// <summary>
    /// Series drawn alike on one Y axis: Group0 on AxisY, Group1 on AxisY2.
    /// </summary>
    public class ChartGroup
    {
        private readonly C1Chart chart;
        internal double PaintedYMin, PaintedYMax;

        internal ChartGroup(C1Chart chart)
        {
            this.chart = chart;
            ChartData = new ChartData(chart);
        }

        /// <summary>
        /// The data coordinates of a client point, by the scales last painted; false outside the plot.
        /// </summary>
        public bool CoordToDataCoord(int x, int y, ref double dataX, ref double dataY)
        {
            Rectangle plot = chart.PaintedPlot;
            if (plot.Width <= 0 || plot.Height <= 0 || !plot.Contains(x, y))
                return false;
            dataX = chart.PaintedXMin + (x - plot.Left) * (chart.PaintedXMax - chart.PaintedXMin) / plot.Width;
            dataY = PaintedYMin + (plot.Bottom - y) * (PaintedYMax - PaintedYMin) / plot.Height;
            return true;
        }

        public ChartData ChartData { get; }
        public Chart2DTypeEnum ChartType { get; set; }
        public bool Stacked { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ChartGroups
    {
        private readonly ChartGroup[] groups;

        internal ChartGroups(C1Chart chart)
        {
            groups = new[] { new ChartGroup(chart), new ChartGroup(chart) };
        }

        public ChartGroup Group0 => groups[0];
        public ChartGroup Group1 => groups[1];
        public ChartGroup this[int index] => groups[index];
    }

    public class ValueLabel
    {
        internal ValueLabel(double value, string text)
        {
            NumericValue = value;
            Text = text;
        }

        public double NumericValue { get; }
        public string Text { get; }
    }

    public class ValueLabelsCollection : ChartCollection<ValueLabel>
    {
        internal ValueLabelsCollection(C1Chart chart) : base(chart)
        {
        }

        public ValueLabel Add(double value, string text)
        {
            return Add(new ValueLabel(value, text));
        }
    }

    /// <summary>
    /// An axis: title (Text), range (Min/Max, automatic unless set) and annotation.
    /// </summary>
    public class Axis
    {
        private double min, max;
        private readonly C1Chart chart;
        private Font font;

        internal Axis(C1Chart chart, CompassEnum compass)
        {
            this.chart = chart;
            ValueLabels = new ValueLabelsCollection(chart);
            Compass = compass;
        }

        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        /// <summary>The chart's font unless one is set.</summary>
        public Font Font { get => font ?? chart.Font; set => font = value; }
        public CompassEnum Compass { get; set; }
        public int AnnotationRotation { get; set; }
        public AnnotationMethodEnum AnnoMethod { get; set; }
        public FormatEnum AnnoFormat { get; set; }
        public string AnnoFormatString { get; set; } = "";
        public ValueLabelsCollection ValueLabels { get; }
        public bool AutoMin { get; set; } = true;
        public bool AutoMax { get; set; } = true;
        public double Min { get { return min; } set { min = value; AutoMin = false; } }
        public double Max { get { return max; } set { max = value; AutoMax = false; } }

        internal string Format(double value)
        {
            string format = AnnoFormat == FormatEnum.NumericManual ? AnnoFormatString : AnnoFormat == FormatEnum.NumericScientific ? "0.##E+0" : "G4";
            return value.ToString(format);
        }
    }

    public class Area
    {
        private readonly C1Chart chart;

        internal Area(C1Chart chart)
        {
            this.chart = chart;
            AxisX = new Axis(chart, CompassEnum.South);
            AxisY = new Axis(chart, CompassEnum.West);
            AxisY2 = new Axis(chart, CompassEnum.East) { Visible = false };
        }

        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }

        /// <summary>
        /// Size of the area the plot is drawn in (the chart less its titles).
        /// </summary>
        public Size Size => chart.PlotArea.Size;
    }

    public class Title
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    public class Legend
    {
        public bool Visible { get; set; }
    }
}
