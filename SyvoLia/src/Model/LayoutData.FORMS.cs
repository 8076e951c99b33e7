using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// Intersection properties by vertex id; vertices missing here use DefaultIntersection.
        /// </summary>
        public Dictionary<Guid, IntersectionProperty> IntersectionProperties = new Dictionary<Guid, IntersectionProperty>();
        public IntersectionProperty DefaultIntersection = new IntersectionProperty();

        /// <summary>
        /// The properties of the given vertices, one per vertex: its own, else a new one to edit.
        /// </summary>
        public List<IntersectionProperty> GetSelectedIntersections(List<Guid> vertexIDs)
        {
            List<IntersectionProperty> list = new List<IntersectionProperty>();
            foreach (Guid id in vertexIDs)
            {
                IntersectionProperty prop;
                list.Add(IntersectionProperties.TryGetValue(id, out prop) && prop != DefaultIntersection ? prop : new IntersectionProperty());
            }
            return list;
        }

        /// <summary>
        /// Gives each vertex the property at the same position of the list.
        /// </summary>
        public void SetSelectedIntersections(List<Guid> vertexIDs, List<IntersectionProperty> properties)
        {
            for (int i = 0; i < vertexIDs.Count && i < properties.Count; i++)
                IntersectionProperties[vertexIDs[i]] = properties[i];
        }
    }
}
