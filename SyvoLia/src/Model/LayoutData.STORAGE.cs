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
        /// Serializes the part saveInfo names: the layout without its sections and locations (All, Settings),
        /// or the sections or locations LowerIndex to HighIndex back to back.
        /// </summary>
        public new byte[] Save(SaveInfo saveInfo, ref long dataLength)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                switch (saveInfo.SaveType)
                {
                    case SaveInfo.SaveTypeEnum.Sections:
                        for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            formatter.Serialize(stream, sections[i]);
                        break;
                    case SaveInfo.SaveTypeEnum.Locations:
                        for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            formatter.Serialize(stream, stations[i]);
                        break;
                    default:
                        ArrayList allSections = sections;
                        ArrayList locations = stations;
                        sections = new ArrayList();
                        stations = new ArrayList();
                        try
                        {
                            formatter.Serialize(stream, this);
                        }
                        finally
                        {
                            sections = allSections;
                            stations = locations;
                        }
                        break;
                }
                dataLength = stream.Length;
                return stream.ToArray();
            }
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
