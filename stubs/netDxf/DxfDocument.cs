// Stand-in for the netDxf library: a point type, line entities and a document that writes them
// as LINE entities of an ASCII DXF file, with only the members the program uses.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using netDxf.Entities;

namespace netDxf
{
	/// <summary>
	/// A point in three dimensions.
	/// </summary>
	public struct Vector3
	{
		public Vector3(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double X { get; }

		public double Y { get; }

		public double Z { get; }
	}

	/// <summary>
	/// A drawing of entities, saved as an ASCII DXF file.
	/// </summary>
	public class DxfDocument
	{
		private readonly List<EntityObject> entities = new List<EntityObject>();

		public void AddEntity(IEnumerable<EntityObject> entities)
		{
			this.entities.AddRange(entities);
		}

		/// <summary>
		/// Writes the entities to the file; IO errors are thrown to the caller.
		/// </summary>
		public void Save(string file)
		{
			using (StreamWriter writer = new StreamWriter(file))
			{
				writer.Write("0\nSECTION\n2\nENTITIES\n");
				foreach (EntityObject entity in entities)
					entity.Write(writer);
				writer.Write("0\nENDSEC\n0\nEOF\n");
			}
		}
	}
}

namespace netDxf.Entities
{
	/// <summary>
	/// An entity of a drawing, on layer 0.
	/// </summary>
	public abstract class EntityObject
	{
		internal abstract void Write(TextWriter writer);

		/// <summary>
		/// Writes a point as the group codes 10+n, 20+n and 30+n.
		/// </summary>
		internal static void WritePoint(TextWriter writer, int code, Vector3 point)
		{
			writer.Write(string.Format(CultureInfo.InvariantCulture, "{0}\n{1:R}\n{2}\n{3:R}\n{4}\n{5:R}\n", code, point.X, code + 10, point.Y, code + 20, point.Z));
		}
	}

	/// <summary>
	/// A straight line between two points.
	/// </summary>
	public class Line : EntityObject
	{
		public Line(Vector3 startPoint, Vector3 endPoint)
		{
			StartPoint = startPoint;
			EndPoint = endPoint;
		}

		public Vector3 StartPoint { get; }

		public Vector3 EndPoint { get; }

		internal override void Write(TextWriter writer)
		{
			writer.Write("0\nLINE\n8\n0\n");
			WritePoint(writer, 10, StartPoint);
			WritePoint(writer, 11, EndPoint);
		}
	}
}
