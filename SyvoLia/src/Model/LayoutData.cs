using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The layout of a model as edited: the scene, whose sections are SectionData and whose objects are LocationData.
    /// </summary>
    [Serializable]
    public partial class LayoutData : SceneGraph
    {
        /// <summary>
        /// Whether a saved layout carries the results of the last run.
        /// </summary>
        public static bool SaveOutputData = true;

        public LayoutData()
        {
        }

        protected LayoutData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            SerializedFields.Read(info, this, typeof(SceneGraph));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            SerializedFields.Write(info, this, typeof(SceneGraph));
        }

        public List<LocationData> Locations
        {
            get { return GetObjects().OfType<LocationData>().ToList(); }
        }

        public List<SectionData> Sections
        {
            get { return GetSections().OfType<SectionData>().ToList(); }
        }

        public List<SectionData> GetSectionList()
        {
            return Sections;
        }

        public List<LocationData> GetLocations()
        {
            return Locations;
        }

        public LocationData FindLocation(Guid id)
        {
            return Locations.Find(l => l.ID == id);
        }
    }
}
