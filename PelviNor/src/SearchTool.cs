using System.Collections.Generic;
using SyvoLia.Baseclasses;
using DriveDevelopment;

namespace PelviNor
{
	/// <summary>
	/// This class contains the methods for doing searches.
	/// </summary>

	public class SearchTool
	{
		private SceneGraph modelContent;

		public SearchTool(SceneGraph modelContent)
		{
			this.modelContent = modelContent;
		}

		/// <summary>
		/// Selects all the key points in the collection meeting the criteria.
		/// </summary>
        public int SelectAllKeyPoints(bool endpoints, bool intersections, bool sectionBoundary, bool developmentStart, bool unreal)
		{
			// i gets reused as a loop bound later on, so this first count is never used.
			ElementList elements = modelContent.GetGraph();
			int i = elements.Count;

			// Now get all points
            List<Vertex> vertices = modelContent.Points;
			// Each enabled flag narrows the result left by the previous ones, so the criteria
			// combine with AND. With every flag false, all points are selected.
			if (endpoints)
			{
                List<Vertex> temp = new List<Vertex>();
				i = vertices.Count;
				for (int j = 0; j < i; j++)
				{
					if (vertices[j].IsEndpoint())
					{
						temp.Add(vertices[j]);
					}
				}
				vertices = temp;
			}
			if (intersections)
			{
                List<Vertex> temp = new List<Vertex>();
				i = vertices.Count;
				for (int j = 0; j < i; j++)
				{
					// Only add if is intersection
					if (vertices[j].IsIntersection())
					{
						temp.Add(vertices[j]);
					}
				}
				vertices = temp;
			}
			if (sectionBoundary)
			{
                List<Vertex> temp = new List<Vertex>();
				i = vertices.Count;
				for (int j = 0; j < i; j++)
				{
					// Only add if is in a boundary section
					if (vertices[j].IsSectionBoundary())
					{
						temp.Add(vertices[j]);
					}
				}
				vertices = temp;
			}
			if (developmentStart)
			{
                List<Vertex> temp = new List<Vertex>();
				i = vertices.Count;
				// Search through all the vertices to find senarios to add
				//  1) The vertex is an end and is connected to a development section
				//  2) The vertex is a section end point and also has development
				for (int j = 0; j < i; j++)
				{
					List<Section> sections = vertices[j].Sections;
					// Only endpoints and points shared by more than one section are considered.
					if (vertices[j].IsEndpoint() || sections.Count > 1)
					{
						bool added = false;
						for (int k = 0; k < sections.Count && !added; k++)
						{
							if (sections[k] is DevelopmentSection)
							{
								DevelopmentSection ds = (DevelopmentSection)sections[k];
								// A directed section counts only at its start point, or at the
								// other end when it is reversed. An undirected development section
								// always counts.
								if (ds.IsDirected())
								{
									if (ds.IsReversed())
									{
										if (!ReferenceEquals(vertices[j], ds.GetStartpoint()))
										{
											added = true;
										}
									}
									else
									{
										if (ReferenceEquals(vertices[j], ds.GetStartpoint()))
										{
											added = true;
										}
									}
								}
								else
								{
									added = true;
								}
							}
						}
						if (added)
						{
							temp.Add(vertices[j]);
						}
					}
				}
				vertices = temp;
			}
			if (unreal)
			{
                List<Vertex> temp = new List<Vertex>();
				i = vertices.Count;
				for (int j = 0; j < i; j++)
				{
					// This cast throws if a vertex is not a Graph.
					if (!((Graph)vertices[j]).IsVisible())
					{
						temp.Add(vertices[j]);
					}
				}
				vertices = temp;
			}

            SceneGraph sl = modelContent.GetSelection();

            // Now clear the selection
            sl.Clear();
            i = vertices.Count;

            // Now append this selection
            for (int j = 0; j < i; j++)
                sl.AddGraph(vertices[j]);

			return vertices.Count;
		}
	}
}
