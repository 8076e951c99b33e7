/*
 * Holds a polygon as an array of corner vertices, either the vertices passed in or new ones made
 * from coordinate arrays. Owned-data serialization writes the corner count, each corner's
 * coordinates and then the colour, and reading must follow that same order to rebuild the corners.
 */
using System;
using System.Collections;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A plane polygon given by its corner vertices, eg. one face of a solid model.
	/// </summary>
	[Serializable()]
	public class Face : Graph, IOwnedDataSerializableAndRecreatable
	{
		private Vertex[] corners;
		public float[] Colour;

		public Face()
		{
			// An empty array lets CornerCount and serialization work on a face made with no
			// corners.
			corners = new Vertex[0];
		}

		public Face(Vertex[] corners)
		{
			this.corners = corners;
		}

		public Face(Coordinate[] corners)
		{
			this.corners = new Vertex[corners.Length];
			for (int i = 0; i < corners.Length; i++)
				this.corners[i] = new Vertex(corners[i].ToArray());
		}

		public static Face CreateFromCoordinates(double[][] coordinates)
		{
			Vertex[] corners = new Vertex[coordinates.Length];
			for (int i = 0; i < coordinates.Length; i++)
				corners[i] = new Vertex(coordinates[i]);
			return new Face(corners);
		}

		public int CornerCount
		{
			get { return corners.Length; }
		}

		public int GetVertexCount()
		{
			return corners.Length;
		}

		public Coordinate GetCorner(int index)
		{
			return new Coordinate(corners[index].coord);
		}

		/// <summary>
		/// The returned arrays are the corners' own coord arrays, so changing an entry moves that
		/// corner.
		/// </summary>
		public double[][] GetCoordinates()
		{
			double[][] coordinates = new double[corners.Length][];
			for (int i = 0; i < corners.Length; i++)
				coordinates[i] = corners[i].coord;
			return coordinates;
		}

		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			writer.WriteOptimized(corners.Length);
			foreach (Vertex v in corners)
				writer.Write(v.coord);
			writer.Write(Colour);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			// The count written first sizes the array, and each corner is rebuilt as a new vertex
			// from its coordinates alone.
			corners = new Vertex[reader.ReadOptimizedInt32()];
			for (int i = 0; i < corners.Length; i++)
				corners[i] = new Vertex(reader.ReadDoubleArray());
			Colour = reader.ReadSingleArray();
		}
	}
}
