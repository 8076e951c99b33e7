/*
 * Computes an axis-aligned bounding box: CreateFromCoordinates widens Min and Max axis by axis
 * over every point, and Centerpoint and ToArray read those two corners.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// An axis-aligned box round a set of points.
	/// </summary>
	public class Cube
	{
		public Coordinate Min;
		public Coordinate Max;

		public static Cube CreateFromCoordinates(List<Coordinate> coordinates)
		{
			Cube cube = new Cube();
			// Min starts at double.MaxValue and Max at double.MinValue so the first point sets
			// both; an empty list returns these extremes unchanged.
			cube.Min = new Coordinate(double.MaxValue, double.MaxValue, double.MaxValue);
			cube.Max = new Coordinate(double.MinValue, double.MinValue, double.MinValue);
			foreach (Coordinate c in coordinates)
			{
				cube.Min = new Coordinate(Math.Min(cube.Min.X, c.X), Math.Min(cube.Min.Y, c.Y), Math.Min(cube.Min.Z, c.Z));
				cube.Max = new Coordinate(Math.Max(cube.Max.X, c.X), Math.Max(cube.Max.Y, c.Y), Math.Max(cube.Max.Z, c.Z));
			}
			return cube;
		}

		public Coordinate Centerpoint
		{
			// Midpoint per axis; Min (0,2,4) and Max (2,6,8) give (1,4,6).
			get { return new Coordinate((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2); }
		}

		/// <summary>
		/// {minX, minY, minZ, maxX, maxY, maxZ}
		/// </summary>
		public double[] ToArray()
		{
			return new double[] { Min.X, Min.Y, Min.Z, Max.X, Max.Y, Max.Z };
		}
	}
}
