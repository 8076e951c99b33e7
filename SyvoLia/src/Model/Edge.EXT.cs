namespace SyvoLia.Baseclasses
{
	public partial class Edge
	{
		/// <summary>
		/// A new edge between two new vertices at the given coordinates.
		/// </summary>
		public static Edge CreateEdge(double[] begin, double[] end)
		{
			return new Edge(new Vertex(begin), new Vertex(end));
		}
	}
}
