using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public partial class LookupTable
    {
        private Dictionary<Guid, Guid> locationAtVertex = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Records the locations of the layout at their position vertices.
        /// </summary>
        public void AddLocations(LayoutData layout)
        {
            foreach (LocationData location in layout.Locations)
                if (location.GetSpace().GetPosition() != null)
                    locationAtVertex[location.GetSpace().GetPosition().ID] = location.ID;
        }

        /// <summary>
        /// The location at the vertex; Guid.Empty when no location sits there.
        /// </summary>
        public Guid GetLocIDFromVertexID(Guid vertexID)
        {
            Guid locationID;
            return locationAtVertex.TryGetValue(vertexID, out locationID) ? locationID : Guid.Empty;
        }
    }
}
