using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A face profile as a combo box item: shows the profile name.
    /// </summary>
    public class FaceProfileInfoForGui
    {
        public FaceProfile Face;

        public FaceProfileInfoForGui(FaceProfile fp)
        {
            Face = fp;
        }

        public Guid GUID { get { return Face.GUID; } }

        public override string ToString()
        {
            return Face.Name;
        }
    }
}
