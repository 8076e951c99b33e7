using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// The part the next save of the whole layout covers.
        /// </summary>
        public SaveInfo.SaveTypeEnum SaveType = SaveInfo.SaveTypeEnum.All;

        public int ObjectCount
        {
            get { return Locations.Count; }
        }

        public void ResetBeforeSave()
        {
            foreach (SectionData sec in Sections)
                sec.ResetBeforeSave();
        }

        /// <summary>
        /// Serializes the part saveInfo names: the layout without its sections and locations (All, Settings),
        /// or the sections or locations LowerIndex to HighIndex back to back.
        /// </summary>
        public byte[] Save(SaveInfo saveInfo, ref long dataLength)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                switch (saveInfo.SaveType)
                {
                    case SaveInfo.SaveTypeEnum.Sections:
                        for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            formatter.Serialize(stream, Sections[i]);
                        break;
                    case SaveInfo.SaveTypeEnum.Locations:
                        for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            formatter.Serialize(stream, Locations[i]);
                        break;
                    default:
                        List<SectionData> sections = Sections;
                        List<LocationData> locations = Locations;
                        Sections = new List<SectionData>();
                        Locations = new List<LocationData>();
                        try
                        {
                            formatter.Serialize(stream, this);
                        }
                        finally
                        {
                            Sections = sections;
                            Locations = locations;
                        }
                        break;
                }
                dataLength = stream.Length;
                return stream.ToArray();
            }
        }

        public void SetSections(List<Section> sections)
        {
            Sections = sections.Cast<SectionData>().ToList();
        }

        public void SetObjects(ArrayList objects)
        {
            Locations = objects.Cast<LocationData>().ToList();
        }

        public void SetReferences(bool validateContent)
        {
            SetReferences(validateContent, null, null);
        }

        /// <summary>
        /// Rebuilds the graphs of the sections from elements, when given.
        /// </summary>
        public void SetReferences(bool validateContent, IList sectionList, ElementList elements)
        {
            if (elements == null)
                return;
            foreach (Section sec in sectionList ?? Sections)
                sec.SetReferences(elements);
        }

        /// <summary>
        /// Sections keep their face profile by id, so none is re-pointed here.
        /// </summary>
        public void ActiveFaceProfilesChanged(FaceProfileList active)
        {
        }

        /// <summary>
        /// Sections keep their materials by id, so none is re-pointed here.
        /// </summary>
        public void UpdateMaterials(MaterialList materials)
        {
        }
    }
}
