/*
 * Draws the run outputs held in results as lines in a box, with a legend on the right and a Save
 * button docked below. Callers set results, errors and ModelName, then call FillForm, which stores
 * the two display flags and repaints. OnPaint walks the outputs plus one extra pass for the
 * formula line, and DrawLine scales each line to its own range. The Save button and the ReportName
 * setter only raise events carrying this control, leaving saving and reacting to the handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ReportSpace {
	/// <summary>
	/// Draws the outputs of the runs of a configuration, one line each, over the run number.
	/// Every line is scaled to its own range; runs in errors are marked red.
	/// </summary>
	public class ReportControl : UserControl
	{
		public OutDataList results;
		/// <summary>
		/// Step indexes to mark with a red dot; DrawLine tests each point index against this list,
		/// so an index marks that step on every drawn line.
		/// </summary>
		public List<int> errors;
		public string ModelName = "";
		public event EventHandler ReportChanged;
		public event GraphEventHandler SaveGraph;
		private string reportName = "";
		private bool showOutputs;
		private bool showFormula;

		public ReportControl()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			Button bnSave = new Button();
			bnSave.Text = "Save";
			bnSave.Dock = DockStyle.Bottom;
			bnSave.Click += delegate { if (SaveGraph != null) SaveGraph(this, new GraphEventArgs(this)); };
			Controls.Add(bnSave);
		}

		public string ReportName
		{
			get{ return reportName; }
			set
			{
				reportName = value;
				if (ReportChanged != null) ReportChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// outputs draws each output, formula the weighted result of OutDataList.CalcFormula.
		/// </summary>
		public void FillForm(bool outputs, bool formula)
		{
			showOutputs = outputs;
			showFormula = formula;
			Invalidate();
		}

		private void DrawLine(Graphics g, Pen pen, List<double> values, Rectangle r)
		{
			if (values.Count == 0) return;
			double min = values[0], max = values[0];
			foreach (double v in values)
			{
				min = Math.Min(min, v);
				max = Math.Max(max, v);
			}
			PointF[] pts = new PointF[values.Count];
			for (int i = 0; i < values.Count; i++)
			{
				// The points spread over the full width: 5 values in a box 200 wide fall at 0, 50,
				// 100, 150 and 200 from its left edge. A single value is placed in the middle.
				float x = r.Left + (values.Count == 1 ? r.Width / 2f : r.Width * i / (float)(values.Count - 1));
				// The line's minimum lies on the bottom edge and its maximum on the top. A flat
				// line is drawn at mid height, which also avoids dividing by zero.
				float y = r.Bottom - (max == min ? r.Height / 2f : (float)((values[i] - min) / (max - min) * r.Height));
				pts[i] = new PointF(x, y);
				if (errors != null && errors.Contains(i))
					g.FillEllipse(Brushes.Red, x - 3, y - 3, 6, 6);
			}
			if (pts.Length > 1)
				g.DrawLines(pen, pts);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The plot box leaves 40 pixels on the left, 30 on top, 120 on the right for the
			// legend and 60 below for the Save button.
			Rectangle r = new Rectangle(40, 30, Width - 160, Height - 90);
			e.Graphics.DrawString(ModelName + " " + ReportName, Font, Brushes.Black, 4, 4);
			if (results == null || r.Width <= 0 || r.Height <= 0) return;
			e.Graphics.DrawRectangle(Pens.Gray, r);
			Color[] colors = { Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal };
			int line = 0;
			// The loop runs one pass past the last output; that extra pass draws the formula
			// result over the step count of the first output.
			for (int i = 0; i <= results.Count; i++)
			{
				List<double> values = new List<double>();
				string name = "Result";
				if (i < results.Count)
				{
					if (!showOutputs) continue;
					name = results[i].name;
					for (int j = 0; j < results[i].steps.Count; j++)
						values.Add(Convert.ToDouble(results[i].steps[j]));
				}
				else if (showFormula && results.Count > 0)
				{
					for (int j = 0; j < results[0].steps.Count; j++)
						values.Add(results.CalcFormula(j));
				}
				// The line counter grows only when a line is drawn, so colors and legend rows stay
				// consecutive when outputs are hidden; a seventh line reuses the first color.
				using (Pen pen = new Pen(colors[line % colors.Length], 2))
				{
					DrawLine(e.Graphics, pen, values, r);
					if (values.Count > 0)
						e.Graphics.DrawString(name, Font, pen.Brush, r.Right + 8, r.Top + 16 * line++);
				}
			}
		}
	}
}
