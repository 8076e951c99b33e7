using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Chart;

namespace NETChart
{
	/// <summary>
	/// The chart of the statistics screens: a C1Chart that names the data point under the mouse
	/// in a tooltip and tells its X position to a double click.
	/// </summary>
	public class NETChart : C1Chart
	{
		/// <summary>
		/// How a screen shows its chart. Y names only the values in the tooltip; All and Stacked list
		/// every series at the X under the mouse with their sum.
		/// </summary>
		public enum ShowTypes
		{
			Default,
			Normal,
			All,
			Both,
			Chart,
			ExtendedMarks,
			LineSymbol2D,
			OnMouseHover,
			ShowForm,
			Stacked,
			Traffic,
			Y
		}

		private ToolTip toolTip = new ToolTip();
		private string toolTipText = "";

		public ShowTypes ShowType { get; set; }

		/// <summary>
		/// When set the tooltip lists every series at the X under the mouse with their sum.
		/// </summary>
		public bool ShowStackedTooltip { get; set; }

		private string propBag;

		/// <summary>
		/// The chart layout the designer saved with the form: each ChartGroup element in it gets as
		/// many empty series as its Series attribute names.
		/// </summary>
		public string PropBag
		{
			get { return propBag; }
			set
			{
				propBag = value;
				if (string.IsNullOrEmpty(value))
					return;
				XmlDocument layout = new XmlDocument();
				layout.LoadXml(value);
				foreach (XmlElement group in layout.GetElementsByTagName("ChartGroup"))
					for (int i = int.Parse(group.GetAttribute("Series")); i > 0; i--)
						(group.GetAttribute("Name") == "Group1" ? ChartGroups.Group1 : ChartGroups.Group0).ChartData.SeriesList.AddNewSeries();
			}
		}

		/// <summary>
		/// The X position under the mouse rounded to a whole number, -1 outside the plot.
		/// </summary>
		public int GetDataIndexFromMousePos()
		{
			Point p = PointToClient(Control.MousePosition);
			double x = 0, y = 0;
			return ChartGroups.Group0.CoordToDataCoord(p.X, p.Y, ref x, ref y) ? (int)Math.Round(x) : -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			string text = TooltipText(e.X, e.Y);
			if (text != toolTipText)
			{
				toolTipText = text;
				toolTip.SetToolTip(this, text);
			}
		}

		/// <summary>
		/// The series at the data X nearest the mouse: the one whose value lies nearest the mouse,
		/// or all of them with their sum.
		/// </summary>
		private string TooltipText(int mouseX, int mouseY)
		{
			double x = 0, y = 0;
			if (!ChartGroups.Group0.CoordToDataCoord(mouseX, mouseY, ref x, ref y))
				return "";
			double nearestX = double.NaN;
			for (int g = 0; g < 2; g++)
				foreach (ChartDataSeries s in ChartGroups[g].ChartData.SeriesList)
					for (int i = 0; i < s.X.Length; i++)
						if (double.IsNaN(nearestX) || Math.Abs((double)s.X[i] - x) < Math.Abs(nearestX - x))
							nearestX = (double)s.X[i];
			bool all = ShowStackedTooltip || ShowType == ShowTypes.All || ShowType == ShowTypes.Stacked;
			StringBuilder list = new StringBuilder();
			string nearest = "";
			double sum = 0, nearestDistance = double.MaxValue;
			for (int g = 0; g < 2; g++)
			{
				ChartGroup group = ChartGroups[g];
				double dataY = 0, top = 0;
				group.CoordToDataCoord(mouseX, mouseY, ref x, ref dataY);
				foreach (ChartDataSeries s in group.ChartData.SeriesList)
				{
					int i = 0;
					while (i < s.X.Length && (double)s.X[i] != nearestX)
						i++;
					if (!group.Visible || s.Display != SeriesDisplayEnum.Show || i >= s.X.Length || i >= s.Y.Length || double.IsNaN((double)s.Y[i]))
						continue;
					double value = (double)s.Y[i];
					top = group.Stacked ? top + value : value;
					string line = ShowType == ShowTypes.Y ? value.ToString("0.##") : string.Format("{0}: {1:0.##}", s.Label, value);
					list.AppendLine(line);
					sum += value;
					if (Math.Abs(top - dataY) < nearestDistance)
					{
						nearestDistance = Math.Abs(top - dataY);
						nearest = line;
					}
				}
			}
			if (!all)
				return nearest;
			return list.Length == 0 ? "" : list.Append(string.Format("Sum: {0:0.##}", sum)).ToString();
		}
	}
}
