using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A point in the model, and the tolerances within which two points are taken as one.
	/// </summary>
	[Serializable()]
	public class Coordinate
	{
		/// <summary>
		/// Horizontal distance within which points are the same; negative turns matching off.
		/// </summary>
		public static double Tolerance = 0.01;
		public static double VerticalTolerance = 0.01;

		public double X;
		public double Y;
		public double Z;

		public Coordinate(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public Coordinate(double[] coord)
			: this(coord[0], coord[1], coord[2])
		{
		}

		public Coordinate()
		{
		}

		/// <summary>
		/// True when the points are the same; with tolerance, within Tolerance horizontally and VerticalTolerance vertically.
		/// </summary>
		public bool Equals(Coordinate other, bool useTolerance)
		{
			if (!useTolerance)
				return X == other.X && Y == other.Y && Z == other.Z;
			return Math.Abs(X - other.X) <= Tolerance && Math.Abs(Y - other.Y) <= Tolerance && Math.Abs(Z - other.Z) <= VerticalTolerance;
		}

		public double[] ToArray()
		{
			return new double[] { X, Y, Z };
		}

		/// <summary>
		/// The positions of the vertices of a graph.
		/// </summary>
		public static List<Coordinate> ExtractCoordinates(GraphList graph)
		{
			List<Coordinate> coordinates = new List<Coordinate>();
			foreach (Graph g in graph)
			{
				if (g is Vertex)
					coordinates.Add(new Coordinate(((Vertex)g).coord));
			}
			return coordinates;
		}
	}
}
