using SyvoLia.Baseclasses;
using Xunit;

namespace PelviNor.Tests
{
	public class LayoutTests
	{
		// A T-crossing at b: s2 and s3 run straight through b (north-south), s1 comes in from the west.
		[Fact]
		public void CrossingShortensTheSectionOffTheThroughRoute()
		{
			LayoutData layout = new LayoutData();
			Vertex a = new Vertex(0, 0, 0), b = new Vertex(10, 0, 0), c = new Vertex(10, 10, 0), e = new Vertex(10, -10, 0);
			Edge ab = new Edge(a, b), bc = new Edge(b, c), be = new Edge(b, e);
			a.Connections.Add(ab); b.Connections.Add(ab); b.Connections.Add(bc); c.Connections.Add(bc); b.Connections.Add(be); e.Connections.Add(be);
			layout.AddGraph(new Graph[] { a, b, c, e, ab, bc, be });
			foreach (Edge edge in new[] { ab, bc, be })
			{
				SectionData section = new SectionData();
				section.SetGraph(new GraphList());
				section.AddGraphElement(edge);
				layout.AddSection(section);
			}
			LoadingBayLocationData bay = new LoadingBayLocationData { Name = "Bay" };
			bay.SetGraph(new GraphList());
			bay.GetSpace().SetPosition(a);
			layout.AddObject(bay);

			layout.CalculateProductionDistances(null);
			// No face profiles: all are 5.5 wide, so s1 loses half of that.
			Assert.Equal(new[] { -2.75, 0, 0 }, layout.Sections.ConvertAll(s => s.ProductionDistanceDiff));
			Assert.Equal(3, layout.GetAllEndpoints().Count);

			LayoutData copy = layout.Clone();
			Assert.Equal(3, copy.Sections.Count);
			Assert.Equal("Bay", copy.Locations[0].Name);
			Assert.Same(copy.FindVector(a.ID), copy.Locations[0].GetSpace().GetPosition());
			Assert.NotEqual(bay.ID, ((LocationData)bay.InstanceOf()).ID);
		}
	}
}
