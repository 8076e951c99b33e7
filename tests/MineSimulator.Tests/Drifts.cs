using PelviNor;
using SyvoLia.Baseclasses;

namespace MineSimulator.Tests
{
    internal static class Drifts
    {
        /// <summary>
        /// A drift from one vertex to the other put in the layout as a section, as the editor leaves it.
        /// </summary>
        public static SectionData Add(LayoutData layout, Vertex from, Vertex to)
        {
            Edge edge = new Edge(from, to);
            from.Connections.Add(edge);
            to.Connections.Add(edge);
            layout.AddGraphElement(edge);
            SectionData section = new SectionData();
            section.SetGraph(new GraphList());
            section.AddGraphElement(edge);
            layout.AddSection(section);
            return section;
        }
    }
}
