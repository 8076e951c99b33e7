using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// A view of the scene graph: projects the model onto the panel (rotation, zoom and pan about a
	/// view centre), picks and selects elements under the mouse, and hands mouse and key events on
	/// to its listeners. Window positions of GetWinPosition, Project, Unproject and the Select
	/// methods count y from the bottom, as OpenGL does.
	/// </summary>
	public class ViewPanel : UserControl
	{
		public enum DebugLevel { NONE, LOW, HIGH }

		public delegate bool GetIntersectionPropertyDelegate(Guid vertexID);

		public static DebugLevel DebugLevelStatus = DebugLevel.NONE;
		public static GraphicsLibrary libType = GraphicsLibrary.OpenGL;
		public static float[] White = { 1f, 1f, 1f, 1f };
		public static float[] Black = { 0f, 0f, 0f, 1f };
		public static int SelectedLineWidth = 2;
		public static double TexFactor = 1.0;
		public static bool ShowIntersections;
		public static bool PickFlag;
		public static bool IntersectionModeOn;
		public static int BackgroundInt;
		public static double[] GlobalViewOrigin = { 0, 0, 0 };
		private static GraphicProfile[] profileGraphics = new GraphicProfile[0];
		private static GraphicProfile[] objectGraphics = new GraphicProfile[0];
		private static GraphicProfile[] vehicleGraphics = new GraphicProfile[0];

		public event GetIntersectionPropertyDelegate GetIntersection;

		public bool ShowSegmentStates;
		public bool ShowSectionInterior;
		public bool DrawUsingTexture;
		public bool DrawUsingSectionColour;
		public float Translucence = 1f;
		public double XAngleSaved;
		public double YAngleSaved;
		/// <summary>
		/// Half width and height in pixels of the pick box.
		/// </summary>
		public float[] PickRadius = { 4f, 4f };
		/// <summary>
		/// Set on the view that takes the mouse and keys.
		/// </summary>
		public bool Active;

		private SceneGraph drawingModel;
		private Projection projection;
		private bool fixedProjection = true;
		// Rows are the screen x, y and depth axes in model coordinates.
		private double[] rot = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
		private double[] centre = { 0, 0, 0 };
		private double[] rotCentre = { 0, 0, 0 };
		private double zoom = 1.0;
		// The pan of the drag under way, in window pixels, until EndTranslateScene moves the centre by it.
		private int[] pan = new int[2];
		private Stack<double[]> matrices = new Stack<double[]>();
		private ViewGraphics[] features = new ViewGraphics[0];
		private ViewMenu menu;

		public ViewPanel()
			: this(null, Projection.Top)
		{
		}

		public ViewPanel(SceneGraph drawingModel, Projection projection)
		{
			this.drawingModel = drawingModel;
			BackColor = Color.Black;
			DoubleBuffered = true;
			SetProjection(projection);
		}

		public SceneGraph DrawingModel
		{
			get { return drawingModel; }
			set { drawingModel = value; }
		}

		public SceneGraph GetGraph()
		{
			return drawingModel;
		}

		public GraphicsLibrary LibType
		{
			get { return libType; }
			set { libType = value; }
		}

		public Size WinSize
		{
			get { return ClientSize; }
		}

		public float ZoomValue
		{
			get { return (float)zoom; }
			set { ZoomTo(value); }
		}

		public double AspectRatio
		{
			get { return ClientSize.Height == 0 ? 1.0 : (double)ClientSize.Width / ClientSize.Height; }
		}

		public float GetAspectRatio()
		{
			return (float)AspectRatio;
		}

		/// <summary>
		/// The ProjectionEnum form of the projection, for the overlays that use it.
		/// </summary>
		public ProjectionEnum AbsoluteProjection
		{
			get
			{
				switch (projection)
				{
					case Projection.Front: return ProjectionEnum.FRONT;
					case Projection.Right: return ProjectionEnum.RIGHT;
					case Projection.Top: return ProjectionEnum.TOP;
					case Projection.Back: return ProjectionEnum.BACK;
					case Projection.Left: return ProjectionEnum.LEFT;
					case Projection.Bottom: return ProjectionEnum.BOTTOM;
					case Projection.Perspective: return ProjectionEnum.PERSPECTIVE;
				}
				return ProjectionEnum.MODIFIED;
			}
		}

		#region Projection
		public Projection GetProjection()
		{
			return projection;
		}

		/// <summary>
		/// Turns the view to look at the model from a fixed side, which makes it a fixed view, or
		/// in perspective, which does not; Modified and NotFixed keep the current rotation.
		/// </summary>
		public void SetProjection(Projection projection)
		{
			double[] x = null, y = null;
			switch (projection)
			{
				case Projection.Top: x = new double[] { 1, 0, 0 }; y = new double[] { 0, 1, 0 }; break;
				case Projection.Bottom: x = new double[] { 1, 0, 0 }; y = new double[] { 0, -1, 0 }; break;
				case Projection.Front: x = new double[] { 1, 0, 0 }; y = new double[] { 0, 0, 1 }; break;
				case Projection.Back: x = new double[] { -1, 0, 0 }; y = new double[] { 0, 0, 1 }; break;
				case Projection.Right: x = new double[] { 0, 1, 0 }; y = new double[] { 0, 0, 1 }; break;
				case Projection.Left: x = new double[] { 0, -1, 0 }; y = new double[] { 0, 0, 1 }; break;
				case Projection.YX: x = new double[] { 0, 1, 0 }; y = new double[] { 1, 0, 0 }; break;
				case Projection.ZY: x = new double[] { 0, 0, 1 }; y = new double[] { 0, 1, 0 }; break;
				case Projection.ZX: x = new double[] { 0, 0, 1 }; y = new double[] { 1, 0, 0 }; break;
				case Projection.YZFlipZ: x = new double[] { 0, 1, 0 }; y = new double[] { 0, 0, -1 }; break;
				case Projection.ZXFlipX: x = new double[] { 0, 0, 1 }; y = new double[] { -1, 0, 0 }; break;
				case Projection.Isometric:
				case Projection.Perspective:
					double s = Math.Sqrt(0.5), t = Math.Sqrt(1.0 / 6.0);
					x = new double[] { s, s, 0 }; y = new double[] { -t, t, 2 * t }; break;
			}
			if (x != null)
			{
				double[] z = { x[1] * y[2] - x[2] * y[1], x[2] * y[0] - x[0] * y[2], x[0] * y[1] - x[1] * y[0] };
				rot = new double[] { x[0], x[1], x[2], y[0], y[1], y[2], z[0], z[1], z[2] };
				fixedProjection = projection != Projection.Isometric && projection != Projection.Perspective;
			}
			this.projection = projection;
			Invalidate();
		}

		public void SetProjection(Projection projection, bool fixedProjection)
		{
			SetProjection(projection);
			this.fixedProjection = fixedProjection;
		}

		public void SetFixedProjection(Projection projection, bool fixedProjection)
		{
			SetProjection(projection, fixedProjection);
		}

		/// <summary>
		/// Sets the projection from the view menu's ProjectionEnum, whose members share the numbers.
		/// </summary>
		public void SetProjection(ProjectionEnum projection)
		{
			SetProjection((Projection)projection);
		}

		/// <summary>
		/// Window position (y from the bottom) of a model point.
		/// </summary>
		public int[] Project(double x, double y, double z)
		{
			double[] d = { x - centre[0], y - centre[1], z - centre[2] };
			double sx = (rot[0] * d[0] + rot[1] * d[1] + rot[2] * d[2]) * zoom;
			double sy = (rot[3] * d[0] + rot[4] * d[1] + rot[5] * d[2]) * zoom;
			return new int[] { (int)Math.Round(ClientSize.Width / 2.0 + sx) + pan[0], (int)Math.Round(ClientSize.Height / 2.0 + sy) + pan[1] };
		}

		/// <summary>
		/// Window rectangle (top-left origin) round the projected corners of a model box given as
		/// {minX, minY, minZ, maxX, maxY, maxZ}.
		/// </summary>
		public Rectangle Project(double[] bounds)
		{
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			for (int i = 0; i < 8; i++)
			{
				int[] p = Project(bounds[(i & 1) * 3], bounds[((i >> 1) & 1) * 3 + 1], bounds[((i >> 2) & 1) * 3 + 2]);
				int wy = ClientSize.Height - p[1];
				left = Math.Min(left, p[0]); right = Math.Max(right, p[0]);
				top = Math.Min(top, wy); bottom = Math.Max(bottom, wy);
			}
			return Rectangle.FromLTRB(left, top, right, bottom);
		}

		public Rectangle Project(Cube bounds)
		{
			return Project(bounds.ToArray());
		}

		/// <summary>
		/// Model point at a window position (y from the bottom), in the plane through the view centre.
		/// </summary>
		public double[] Unproject(int x, int y)
		{
			double sx = (x - pan[0] - ClientSize.Width / 2.0) / zoom;
			double sy = (y - pan[1] - ClientSize.Height / 2.0) / zoom;
			return new double[] {
				centre[0] + rot[0] * sx + rot[3] * sy,
				centre[1] + rot[1] * sx + rot[4] * sy,
				centre[2] + rot[2] * sx + rot[5] * sy };
		}

		/// <summary>
		/// Window position of a mouse position (y from the top).
		/// </summary>
		public int[] GetWinPosition(int x, int y)
		{
			return new int[] { x, ClientSize.Height - y };
		}

		public Coordinate ToOgl(int winX, int winY)
		{
			return new Coordinate(Unproject(winX, ClientSize.Height - winY));
		}

		/// <summary>
		/// Model length of a window distance along the screen axes.
		/// </summary>
		public double[] ToOglDistance(int winX, int winY)
		{
			return new double[] { winX / zoom, -winY / zoom, 0 };
		}

		/// <summary>
		/// Angle in degrees of a window position about the panel centre.
		/// </summary>
		public double AngleOf(int x, int y)
		{
			return Math.Atan2(y - ClientSize.Height / 2.0, x - ClientSize.Width / 2.0) * 180.0 / Math.PI;
		}
		#endregion

		#region Zoom, pan and rotate
		public void ZoomBy(double factor)
		{
			if (factor > 0)
			{
				zoom *= factor;
				Invalidate();
			}
		}

		/// <summary>
		/// Sets the zoom; zero or less fits the whole model into the panel.
		/// </summary>
		public void ZoomTo(float value)
		{
			if (value > 0)
				zoom = value;
			else
				FitModel(drawingModel);
			Invalidate();
		}

		private void FitModel(SceneGraph drawingModel)
		{
			if (drawingModel == null)
				return;
			double[] min = { double.MaxValue, double.MaxValue, double.MaxValue };
			double[] max = { double.MinValue, double.MinValue, double.MinValue };
			foreach (KeyValuePair<Guid, Graph> o in drawingModel.GetGraph())
			{
				Vertex v = o.Value as Vertex;
				if (v == null) continue;
				for (int i = 0; i < 3; i++)
				{
					min[i] = Math.Min(min[i], v.coord[i]);
					max[i] = Math.Max(max[i], v.coord[i]);
				}
			}
			if (min[0] > max[0])
				return;
			double size = 0;
			for (int i = 0; i < 3; i++)
			{
				centre[i] = (min[i] + max[i]) / 2;
				size = Math.Max(size, max[i] - min[i]);
			}
			zoom = size > 0 ? 0.9 * Math.Min(ClientSize.Width, ClientSize.Height) / size : 1.0;
		}

		/// <summary>
		/// Fits the graph into the panel, keeping the view centre unless centreModel, and returns the
		/// zoom and centre it gives.
		/// </summary>
		public ModelView Scale(SceneGraph graph, bool centreModel)
		{
			double[] kept = (double[])centre.Clone();
			FitModel(graph);
			if (!centreModel)
				centre = kept;
			return new ModelView(zoom, centre);
		}

		public void Scale(ModelView modelView)
		{
			zoom = modelView.Zoom;
			centre = (double[])modelView.Centre.Clone();
			Invalidate();
		}

		/// <summary>
		/// Fraction of the panel's smaller side that one model unit takes at the current zoom.
		/// </summary>
		public double getViewFactor()
		{
			return zoom / Math.Max(1, Math.Min(ClientSize.Width, ClientSize.Height));
		}

		public void ResetTransMatrix()
		{
			zoom = 1.0;
			centre = new double[3];
		}

		public double[] GetViewOrigin()
		{
			return (double[])centre.Clone();
		}

		/// <summary>
		/// Shows the scene moved by a window distance (y up) from where the drag began; the drag's
		/// follows each give the whole distance, and EndTranslateScene keeps the last.
		/// </summary>
		public void TranslateScene(int dx, int dy)
		{
			pan = new int[] { dx, dy };
			Invalidate();
		}

		/// <summary>
		/// Moves the scene by a window distance (y up).
		/// </summary>
		public void TranslateSceneDelta(int dx, int dy)
		{
			double sx = dx / zoom, sy = dy / zoom;
			for (int i = 0; i < 3; i++)
				centre[i] -= rot[i] * sx + rot[3 + i] * sy;
			Invalidate();
		}

		public void EndTranslateScene()
		{
			TranslateSceneDelta(pan[0], pan[1]);
			pan = new int[2];
		}

		/// <summary>
		/// Moves the view centre along the depth axis by the vertical drag.
		/// </summary>
		public void TranslateDepth(int dx, int dy)
		{
			for (int i = 0; i < 3; i++)
				centre[i] -= rot[6 + i] * dy / zoom;
			Invalidate();
		}

		public double[] GetRotCentre()
		{
			return (double[])rotCentre.Clone();
		}

		public void SetRotCenter(double x, double y, double z)
		{
			rotCentre = new double[] { x, y, z };
		}

		/// <summary>
		/// Turns the scene by a mouse drag: horizontal about the model's vertical axis, vertical
		/// about the screen's x axis, both through the rotation centre.
		/// </summary>
		public void RotateScene(int dx, int dy)
		{
			Rotate(dx * 0.5, new double[] { 0, 0, 1 });
			Rotate(dy * 0.5, new double[] { rot[0], rot[1], rot[2] });
			YAngleSaved += dx * 0.5;
			XAngleSaved += dy * 0.5;
		}

		/// <summary>
		/// Turns the scene by angle degrees about a model axis through the rotation centre.
		/// </summary>
		public void Rotate(double angle, double[] axis)
		{
			double n = Math.Sqrt(axis[0] * axis[0] + axis[1] * axis[1] + axis[2] * axis[2]);
			if (n == 0) return;
			double a = -angle * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
			double x = axis[0] / n, y = axis[1] / n, z = axis[2] / n;
			double[] m = {
				c + x * x * (1 - c), x * y * (1 - c) - z * s, x * z * (1 - c) + y * s,
				y * x * (1 - c) + z * s, c + y * y * (1 - c), y * z * (1 - c) - x * s,
				z * x * (1 - c) - y * s, z * y * (1 - c) + x * s, c + z * z * (1 - c) };
			double[] r = new double[9];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					r[i * 3 + j] = rot[i * 3] * m[j] + rot[i * 3 + 1] * m[3 + j] + rot[i * 3 + 2] * m[6 + j];
			// The rotation centre keeps its place on the screen.
			double[] d = new double[3];
			for (int i = 0; i < 3; i++) d[i] = centre[i] - rotCentre[i];
			for (int i = 0; i < 3; i++)
				centre[i] = rotCentre[i] + m[i] * d[0] + m[3 + i] * d[1] + m[6 + i] * d[2];
			rot = r;
			if (!fixedProjection || projection != Projection.NotFixed) projection = Projection.Modified;
			Invalidate();
		}

		/// <summary>
		/// Turns the view to angleX degrees about the vertical axis and angleY degrees of tilt,
		/// from the plan view.
		/// </summary>
		public void Rotate3DOrbit(double angleX, double angleY)
		{
			rot = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
			Rotate(angleX, new double[] { 0, 0, 1 });
			Rotate(angleY, new double[] { rot[0], rot[1], rot[2] });
			YAngleSaved = angleX;
			XAngleSaved = angleY;
		}

		/// <summary>
		/// Sizes and centres the grid overlay on the drawing of the scene graph.
		/// </summary>
		public void ScaleGrid(SceneGraph scene)
		{
			Grid grid = GetGraphics(ViewFeatures.Grid) as Grid;
			List<Vertex> points = scene.Points;
			if (grid == null || points.Count == 0) return;
			double[] min = { double.MaxValue, double.MaxValue, double.MaxValue };
			double[] max = { double.MinValue, double.MinValue, double.MinValue };
			foreach (Vertex v in points)
				for (int i = 0; i < 3; i++)
				{
					min[i] = Math.Min(min[i], v.coord[i]);
					max[i] = Math.Max(max[i], v.coord[i]);
				}
			grid.SetGridPlane(Math.Max(max[0] - min[0], Math.Max(max[1] - min[1], max[2] - min[2])),
				new double[] { (min[0] + max[0]) / 2, (min[1] + max[1]) / 2, (min[2] + max[2]) / 2 });
			Invalidate();
		}

		public void PushMatrix()
		{
			matrices.Push(new double[] { zoom, centre[0], centre[1], centre[2] });
			matrices.Push((double[])rot.Clone());
		}

		/// <summary>
		/// Back to the view last pushed, which stays pushed: each follow of a drag starts again from
		/// the view the drag began with.
		/// </summary>
		public void PopMatrix()
		{
			double[] r = matrices.Pop(), z = matrices.Peek();
			matrices.Push(r);
			rot = (double[])r.Clone();
			zoom = z[0];
			centre = new double[] { z[1], z[2], z[3] };
		}

		/// <summary>
		/// The current view as a View: the rotation as an OpenGL column-major matrix.
		/// </summary>
		public View GetView()
		{
			double[] m = {
				rot[0], rot[3], rot[6], 0,
				rot[1], rot[4], rot[7], 0,
				rot[2], rot[5], rot[8], 0,
				0, 0, 0, 1 };
			return new View(AbsoluteProjection, null, m, zoom, projection == Projection.Perspective);
		}

		/// <summary>
		/// Takes the projection, rotation and zoom of a view made by GetView.
		/// </summary>
		public void SetView(View view)
		{
			projection = (Projection)view.GetProjection();
			double[] m = view.GetRotation();
			for (int r = 0; r < 3; r++)
				for (int c = 0; c < 3; c++)
					rot[r * 3 + c] = m[c * 4 + r];
			zoom = view.GetZoom();
			Invalidate();
		}

		/// <summary>
		/// How this panel draws: the optimisation level and whether it shows an animation.
		/// </summary>
		public DrawingPrimitives GLDrawingMethods = new DrawingPrimitives();

		/// <summary>
		/// The renderer's vendor, version and buffer use.
		/// </summary>
		public string[] GLInfo()
		{
			System.Reflection.AssemblyName gl = typeof(OpenGL.GL).Assembly.GetName();
			return new string[] { gl.Name, gl.Version.ToString(), "VBO: " + GLDrawingMethods.Optimized };
		}

		/// <summary>
		/// The view as GetView's column-major matrix, scaled by the zoom.
		/// </summary>
		public float[] GetMatrix()
		{
			double[] m = GetView().GetRotation();
			float[] result = new float[16];
			for (int i = 0; i < 16; i++)
				result[i] = (float)(i < 12 && i % 4 < 3 ? m[i] * zoom : m[i]);
			return result;
		}

		/// <summary>
		/// Takes the rotation and zoom from a matrix made by GetMatrix.
		/// </summary>
		public void SetMatrix(float[] matrix)
		{
			zoom = Math.Sqrt(matrix[0] * matrix[0] + matrix[1] * matrix[1] + matrix[2] * matrix[2]);
			for (int r = 0; r < 3; r++)
				for (int c = 0; c < 3; c++)
					rot[r * 3 + c] = matrix[c * 4 + r] / zoom;
			Invalidate();
		}

		public double GetScale()
		{
			return zoom;
		}

		public void ZoomAll()
		{
			FitModel(drawingModel);
		}

		/// <summary>
		/// Back to the unrotated view of the whole model.
		/// </summary>
		public void ReInit()
		{
			rot = new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
			FitModel(drawingModel);
			Invalidate();
		}

		public bool IsFixedProjection()
		{
			return fixedProjection;
		}

		/// <summary>
		/// Sets the rotation centre at the model point under a window position (y from the bottom):
		/// the nearest vertex picked there, else the point in the plane through the view centre.
		/// </summary>
		public void SetRotCenter(double x, double y)
		{
			rotCentre = Unproject((int)x, (int)y);
			foreach (Guid id in SelectGraphElements((int)x, (int)y, true))
				if (drawingModel.GetGraph()[id] is Vertex)
				{
					rotCentre = (double[])((Vertex)drawingModel.GetGraph()[id]).coord.Clone();
					break;
				}
		}

		public void ApplyZoom()
		{
			GL.glScaled(zoom, zoom, zoom);
		}

		public void Load2DSurface()
		{
			GL.glPushMatrix();
			GL.glLoadIdentity();
		}

		public void Load3DWorld()
		{
			GL.glPopMatrix();
		}

		public Color GetBackground()
		{
			return BackColor;
		}
		#endregion

		#region Pick and select
		/// <summary>
		/// Elements of the model within the pick box round a window position, nearest first;
		/// with keyPoints the vertices come before the edges.
		/// </summary>
		public Guid[] SelectGraphElements(int x, int y, bool keyPoints)
		{
			SortedList<double, Guid> hits = new SortedList<double, Guid>(new DuplicateKeys());
			if (drawingModel != null)
			{
				foreach (KeyValuePair<Guid, Graph> o in drawingModel.GetGraph())
				{
					double d = Distance(o.Value, x, y, keyPoints);
					if (d >= 0) hits.Add(d, o.Key);
				}
			}
			Guid[] result = new Guid[hits.Count];
			hits.Values.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Elements of a list hit at a window position, nearest first.
		/// </summary>
		public SceneElement[] SelectSceneElements(int x, int y, IEnumerable elements)
		{
			SortedList<double, SceneElement> hits = new SortedList<double, SceneElement>(new DuplicateKeys());
			foreach (object o in elements)
			{
				double best = -1;
				// A section without a graph (a vehicle's placeholder shape) has nothing to hit.
				if (o is Section && ((Section)o).GetGraph() != null)
				{
					foreach (object g in ((Section)o).GetGraph())
					{
						double d = Distance(g as Graph, x, y, false);
						if (d >= 0 && (best < 0 || d < best)) best = d;
					}
				}
				else if (o is MovingObject)
					best = Distance(((MovingObject)o).GetSpace().GetPosition(), x, y, true);
				if (best >= 0) hits.Add(best, (SceneElement)o);
			}
			SceneElement[] result = new SceneElement[hits.Count];
			hits.Values.CopyTo(result, 0);
			return result;
		}

		// Window distance of an element from (x, y), or -1 outside the pick box.
		private double Distance(Graph g, int x, int y, bool keyPoints)
		{
			if (g is Vertex)
			{
				int[] p = Project(((Vertex)g).coord[0], ((Vertex)g).coord[1], ((Vertex)g).coord[2]);
				double dx = p[0] - x, dy = p[1] - y;
				return (Math.Abs(dx) <= PickRadius[0] && Math.Abs(dy) <= PickRadius[1]) ? Math.Sqrt(dx * dx + dy * dy) : -1;
			}
			Edge e = g as Edge;
			if (e == null)
				return -1;
			int[] a = Project(e.begin.coord[0], e.begin.coord[1], e.begin.coord[2]);
			int[] b = Project(e.end.coord[0], e.end.coord[1], e.end.coord[2]);
			double vx = b[0] - a[0], vy = b[1] - a[1], l = vx * vx + vy * vy;
			double t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - a[0]) * vx + (y - a[1]) * vy) / l));
			double ex = a[0] + t * vx - x, ey = a[1] + t * vy - y;
			double dist = Math.Sqrt(ex * ex + ey * ey);
			return dist <= Math.Max(PickRadius[0], PickRadius[1]) ? dist + (keyPoints ? PickRadius[0] + PickRadius[1] : 0) : -1;
		}

		private class DuplicateKeys : IComparer<double>
		{
			public int Compare(double a, double b)
			{
				return a < b ? -1 : 1;
			}
		}
		#endregion

		#region Overlays, listeners and menu
		public ViewGraphics GetGraphics(ViewFeatures feature)
		{
			return Array.FindLast(features, g => g.ID == feature);
		}

		public ViewGraphics GetGraphics(int index)
		{
			return GetGraphics()[index];
		}

		/// <summary>
		/// Position of an overlay in GetGraphics(), or -1.
		/// </summary>
		public int GetGraphicsIndex(ViewFeatures feature)
		{
			return Array.IndexOf(GetGraphics(), GetGraphics(feature));
		}

		/// <summary>
		/// The overlays in the order they were set; the editor addresses some by position.
		/// </summary>
		public ViewGraphics[] GetGraphics()
		{
			return features;
		}

		public void SetGraphics(ViewGraphics[] graphics)
		{
			features = graphics;
		}

		public void AddMouseListener(MouseListener listener)
		{
			MouseEnter += listener.MouseEntered;
			MouseLeave += listener.MouseExited;
			MouseDown += listener.MousePressed;
			MouseUp += listener.MouseReleased;
			MouseMove += listener.MouseMoved;
			Click += listener.MouseClicked;
			MouseWheel += listener.MouseWheel;
		}

		public void AddKeyListener(KeyListener listener)
		{
			KeyDown += listener.KeyPressed;
			KeyPress += listener.KeyPressed;
			KeyUp += listener.KeyReleased;
		}

		public void SetMenu(ViewMenu menu)
		{
			this.menu = menu;
		}

		public void Repaint()
		{
			// The simulation's update thread repaints too: the view is invalidated on its own thread.
			if (InvokeRequired)
			{
				if (IsHandleCreated)
					BeginInvoke(new MethodInvoker(Invalidate));
			}
			else
				Invalidate();
		}

		/// <summary>
		/// Draws the visible edges of the model in their section colour.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (drawingModel == null)
				return;
			int h = ClientSize.Height;
			foreach (KeyValuePair<Guid, Graph> o in drawingModel.GetGraph())
			{
				Edge edge = o.Value as Edge;
				if (edge == null || !edge.IsVisible() || !edge.IsEnabled()) continue;
				Color colour = Color.White;
				if (edge.section != null && edge.section.GetDrawingGraphics() is SectionGraphics)
					colour = getColour(((SectionGraphics)edge.section.GetDrawingGraphics()).GetColour());
				int[] a = Project(edge.begin.coord[0], edge.begin.coord[1], edge.begin.coord[2]);
				int[] b = Project(edge.end.coord[0], edge.end.coord[1], edge.end.coord[2]);
				using (Pen pen = new Pen(colour, SelectedLineWidth))
					e.Graphics.DrawLine(pen, a[0], h - a[1], b[0], h - b[1]);
			}
		}
		#endregion

		#region Statics
		public static Color getColour(float[] colour)
		{
			int a = colour.Length > 3 ? (int)(colour[3] * 255) : 255;
			return Color.FromArgb(a, (int)(colour[0] * 255), (int)(colour[1] * 255), (int)(colour[2] * 255));
		}

		public static float[] getColour(Color colour)
		{
			return Colour.ToRGBA(colour);
		}

		public static GraphicProfile[] GetProfileGraphics()
		{
			return profileGraphics;
		}

		public static void SetProfileGraphics(GraphicProfile[] profiles)
		{
			profileGraphics = profiles;
		}

		public static void SetObjectGraphics(GraphicProfile[] profiles)
		{
			objectGraphics = profiles;
		}

		public static void SetVehicleGraphics(GraphicProfile[] profiles)
		{
			vehicleGraphics = profiles;
		}

		/// <summary>
		/// The section profile of an id, or null when there is none.
		/// </summary>
		public static DisplayGraphics GetGraphicsByIdFromProfiles(int id)
		{
			GraphicProfile profile = Array.Find(profileGraphics, p => p.id == id);
			return profile != null && profile.graphics is SectionGraphics ? ((SectionGraphics)profile.graphics).GetGraphics() : null;
		}

		/// <summary>
		/// Scales a graph about its first vertex so that its largest extent is size; centre moves
		/// that vertex to the origin first.
		/// </summary>
		public static void NormaliseGraph(IList graph, double size, bool centre)
		{
			List<Vertex> vertices = new List<Vertex>();
			foreach (object o in graph)
				if (o is Vertex) vertices.Add((Vertex)o);
			if (vertices.Count == 0) return;
			double[] min = (double[])vertices[0].coord.Clone(), max = (double[])vertices[0].coord.Clone();
			foreach (Vertex v in vertices)
				for (int i = 0; i < 3; i++) { min[i] = Math.Min(min[i], v.coord[i]); max[i] = Math.Max(max[i], v.coord[i]); }
			double extent = Math.Max(max[0] - min[0], Math.Max(max[1] - min[1], max[2] - min[2]));
			double scale = extent > 0 ? size / extent : 1.0;
			double[] origin = centre ? (double[])vertices[0].coord.Clone() : new double[3];
			foreach (Vertex v in vertices)
				for (int i = 0; i < 3; i++) v.coord[i] = (v.coord[i] - origin[i]) * scale;
		}

		public static void LogGLData()
		{
			Logging.WriteLine("Graphics library: " + libType + ", profiles: " + profileGraphics.Length);
		}
		#endregion
	}
}
