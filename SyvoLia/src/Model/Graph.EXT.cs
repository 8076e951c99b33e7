namespace SyvoLia.Baseclasses
{
	public partial class Graph
	{
		/// <summary>
		/// False for an edge without two distinct ends or a vertex without a coordinate.
		/// </summary>
		public bool IsValid
		{
			get
			{
				Edge e = this as Edge;
				if (e != null)
					return e.begin != null && e.end != null && e.begin != e.end;
				Vertex v = this as Vertex;
				return v == null || v.coord != null;
			}
		}
	}
}
